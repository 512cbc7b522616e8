// Stand-in for the ex2D sprite plug-in (exSprite, exSpriteFont, exSpriteBorder, exAtlas): components that keep
// the text, colours and sprite index the game sets; nothing is drawn.
using UnityEngine;

public class exAtlas : Object
{
}

public class exPlane : MonoBehaviour
{
    public Camera renderCamera;
    public Color color = Color.white;
}

public class exSprite : exPlane
{
    public exAtlas atlas;
    public int index;

    public void SetSprite(exAtlas atlas, int index, bool useTextureOffset)
    {
        this.atlas = atlas;
        this.index = index;
    }
}

public class exSpriteFont : exPlane
{
    public string text = "";
    public Color topColor = Color.white;
    public Color botColor = Color.white;
    public Color outlineColor = Color.black;
}

public class exSpriteBorder : exPlane
{
}

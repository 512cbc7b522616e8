/*
 * Start sets this object's material render queue to 3004, changing the order in which it is drawn.
 */
using UnityEngine; 

[System.Serializable]
public class ShaderControl3004 : MonoBehaviour 
{
 	public ShaderControl3004() {}
 	public virtual void Start()
    {
        this.renderer.material.renderQueue = 3004;
    }
}

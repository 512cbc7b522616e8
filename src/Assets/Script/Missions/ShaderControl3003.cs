/*
 * Start sets this object's material render queue to 3003, changing the order in which it is drawn.
 */
using UnityEngine; 

[System.Serializable]
public class ShaderControl3003 : MonoBehaviour 
{
 	public ShaderControl3003() {}
 	public virtual void Start()
    {
        this.renderer.material.renderQueue = 3003;
    }
}

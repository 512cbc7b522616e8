/*
 * Start sets this object's material render queue to 3002, changing the order in which it is drawn.
 */
using UnityEngine; 

[System.Serializable]
public class ShaderControl3002 : MonoBehaviour 
{
 	public ShaderControl3002() {}
 	public virtual void Start()
    {
        this.renderer.material.renderQueue = 3002;
    }
}

/*
 * Start sets this object's material render queue to 3001, changing the order in which it is drawn.
 */
using UnityEngine; 

[System.Serializable]
public class ShaderControl3001 : MonoBehaviour 
{
 	public ShaderControl3001() {}
 	public virtual void Start()
    {
        this.renderer.material.renderQueue = 3001;
    }
}

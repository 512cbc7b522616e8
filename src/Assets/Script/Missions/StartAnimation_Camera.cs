/*
 * Start turns on the bloom and desaturate effects when PlayerInformation.bloomEffect is 0, and
 * otherwise leaves them as set in the scene.
 */
using UnityEngine; 

[System.Serializable]
public class StartAnimation_Camera : MonoBehaviour 
{
    public BloomAndLensFlares bloomAndLensFlares;
    public DesaturateEffect desaturateEffect;
 	public StartAnimation_Camera() {}
 	public virtual void Start()
    {
        if (PlayerInformation.bloomEffect == 0)
        {
            bloomAndLensFlares.enabled = true;
            desaturateEffect.enabled = true;
        }
    }
}

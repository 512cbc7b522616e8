/*
 * Holds the intro setup of one route: a plane model per aircraft, the camera, the length of the
 * intro, and an optional BlackWall and light. SceneManager activates the intro, then stops it
 * after startAnimationLength seconds.
 */
using UnityEngine; 

[System.Serializable]
public class StartAnimation : MonoBehaviour 
{
    public GameObject f18;
    public GameObject f86;
    public GameObject f22;
    public GameObject su35;
    public GameObject mig29;
    public GameObject wingsuitflying;
    public GameObject cam;

    public float startAnimationLength;
    public bool cameraDontSeparate = true;
    public BlackWall blackWall;
    public Light needClose_light;

 	public virtual void ActiveStartAnimation()
 	{	
 		// With the camera unparented, it keeps its world place instead of following this object.
 		if(cameraDontSeparate)
 			cam.transform.parent = null;
 		this.gameObject.SetActive(true);
 	}

 	public virtual void StopStartAnimation()
    {
        if(cameraDontSeparate)
 			cam.transform.parent = this.transform;
        if (needClose_light)
            needClose_light.gameObject.SetActive(false);
        this.gameObject.SetActive(false);
    }
}

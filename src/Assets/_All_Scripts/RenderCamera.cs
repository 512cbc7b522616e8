/*
 * Points this object's exSprite at the warplane camera, reached through the SceneManager on the
 * object tagged UICamera.
 */
using UnityEngine;

public class RenderCamera : MonoBehaviour
{
	public void Start ()
	{
		GetComponent<exSprite>().renderCamera = GameObject.FindWithTag("UICamera").GetComponent<SceneManager>().warPlane.cameraControl.cam;
		GetComponent<exSprite>().enabled = false;
		GetComponent<exSprite>().enabled = true;//没有这个就显示不了
	}
}

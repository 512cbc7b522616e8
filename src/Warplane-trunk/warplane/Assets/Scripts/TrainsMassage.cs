/*
 * Keeps this object pinned over objRoot on screen. Each LateUpdate projects objRoot to screen
 * space, places this object 300 units in front of the main camera at that point and turns it to
 * face the camera. Start detaches it from its parent so parent motion does not offset it. Show and
 * Hide toggle the object together with isActive.
 */
using System;
using UnityEngine;

[Serializable]
public class TrainsMassage : MonoBehaviour
{
	public Transform objRoot;
	private Camera cam;
	private Transform player;
	private Vector3 screenPos;
	public exSprite targetLockUI;
	public exSpriteFont distanceUI;
	public Transform hpNode;
	public exSprite hpUI;
	public float distance;
	public int lockSTATE;
	public bool isActive;

	public virtual void Start ()
	{
		cam = Camera.main;
		player = cam.transform.root;
		transform.parent = null;
	}

	public virtual void Show ()
	{
		gameObject.SetActive(true);
		isActive = true;
	}

	public virtual void Hide ()
	{
		gameObject.SetActive(false);
		isActive = false;
	}

	public virtual void LateUpdate ()
	{
		screenPos = cam.WorldToScreenPoint(objRoot.position);
		transform.position = cam.ScreenToWorldPoint(new Vector3(screenPos.x, screenPos.y, 300));
		transform.LookAt(cam.transform);
	}
} 

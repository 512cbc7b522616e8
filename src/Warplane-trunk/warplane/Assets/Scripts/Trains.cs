/*
 * Drives a train along a Path's nodes once StartMove is called, with its TrainsNode cars sharing
 * its speed. Update moves the train forward and turns it toward the current node, advancing the
 * index within 10 units. Eleven nodes before the end, a non-autoStart train begins a repeating
 * SpeedDown and stops at the last node; an autoStart train just stops turning. Start records the
 * initial pose for Reset, which only acts once StartMove has run.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Trains : MonoBehaviour
{
	public AudioSource trainHornSound;
	public AudioSource trainMetalScrapSound;
	public Hashtable args = new Hashtable();
	public Path path;
	public float speed = 69;
	public int pathLength;
	public int pathIndex;
	public bool start;
	public bool isSpeedDown;
	public TrainsNode[] trainsNodes;
	public bool autoStart;
	private bool isRotate = true;
	private bool beActivated;
	public GameObject trainsLight;
	public TrainsMassage trainsMassage;
	public virtual void Reset ()
	{
		// Reset does nothing until StartMove has set beActivated.
		if (beActivated) {
			start = false;
			transform.position = resetPosition;
			transform.eulerAngles = resetEulerAngles;
			pathIndex = resetpathIndex;
			speed = resetSpeed;
			isRotate = true;
			CancelInvoke("SpeedDown");
			trainsLight.SetActive(false);
			if (trainsMassage) {
				trainsMassage.Hide();
			}
			for (int i = 0, n = trainsNodes.Length; i < n; i ++) {
				trainsNodes [i].Reset();
			}
		}
	}

	public Vector3 resetPosition;
	public Vector3 resetEulerAngles;
	public int resetpathIndex;
	public float resetSpeed;
	public virtual void Start ()
	{
		pathLength = path.pathNode.Length;
		resetPosition = transform.position;
		resetEulerAngles = transform.eulerAngles;
		resetpathIndex = pathIndex;
		resetSpeed = speed;
	}

	public virtual void StartMove ()
	{
		trainsLight.SetActive(true);
		if (trainsMassage) {
			trainsMassage.Show();
		}
		beActivated = true;
		for (int i = 0, n = trainsNodes.Length; i < n; i ++) {
			trainsNodes [i].start = true;
		}
		start = true;
	}
	public float distance;
	public float speedRatio;
	public virtual void Update ()
	{
		if (start) {
			transform.Translate(new Vector3(0, 0, speed * Time.deltaTime));
				if (isRotate) {
				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(path.pathNode [pathIndex].position - transform.position), Time.deltaTime * 5);
				// sqrMagnitude 100 means within 10 units of the node.
				if ((path.pathNode [pathIndex].position - transform.position).sqrMagnitude <= 100) {
					pathIndex ++;
					if (pathIndex == pathLength - 11) {
						if (!autoStart) {
							isSpeedDown = true;
							// The ratio is fixed here so that speed = distance * ratio falls
							// linearly to zero at the last node; e.g. speed 69 at distance 690
							// gives ratio 0.1, so speed is 34.5 with 345 left.
							speedRatio = speed / Vector3.Distance(transform.position, path.pathNode [pathLength - 1].position);
							if (!IsInvoking("SpeedDown")) {
								InvokeRepeating("SpeedDown", 0.1f, 0.1f);
							}
						}
					}
					// An autoStart train keeps running straight, and with isRotate off no node is
					// looked up past the end.
					if (pathIndex == pathLength) {
						if (!autoStart) {
							start = false;
							CancelInvoke("SpeedDown");
							speed = 0;
							for (int i = 0, n = trainsNodes.Length; i < n; i ++) {
								trainsNodes [i].speed = 0;
							}
						} else {
							isRotate = false;
						}
					}
				}
			}
		}
	}
	
	public virtual void SpeedDown ()
	{
		distance = Vector3.Distance(transform.position, path.pathNode [pathLength - 1].position);
		speed = distance * speedRatio;

		for (int i = 0, n = trainsNodes.Length; i < n; i ++) {
			trainsNodes [i].speed = speed;
		}
	}

	public Trains ()
	{}
} 

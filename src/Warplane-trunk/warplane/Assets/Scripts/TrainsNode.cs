/*
 * A train car that chases target while start is set. It turns toward the target and moves forward
 * at speed only when farther than 32 units away, which keeps a gap. Start records the pose and
 * speed that Reset restores.
 */
using System;
using UnityEngine;

[Serializable]
public class TrainsNode : MonoBehaviour
{
	public Transform target;
	public float speed = 69;
	public bool start;
	public Vector3 resetPosition;
	public Vector3 resetEulerAngles;
	public int resetSpeed;
	
	public virtual void Reset ()
	{
		start = false;
		transform.position = resetPosition;
		transform.eulerAngles = resetEulerAngles;
		speed = resetSpeed;
	}

	public virtual void Start ()
	{
		resetPosition = transform.position;
		resetEulerAngles = transform.eulerAngles;
		resetSpeed = (int)speed;
	}

	public virtual void LateUpdate ()
	{
		if (start) {
			// Comparing against 32 * 32 keeps the check in squared units and avoids a square root.
			if ((target.position - transform.position).sqrMagnitude >= 32 * 32) {
				transform.LookAt(target.position);
				transform.Translate(new Vector3(0, 0, speed * Time.deltaTime));
			}
		}
	}
} 

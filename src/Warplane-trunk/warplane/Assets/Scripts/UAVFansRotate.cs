/*
 * Spins this transform around its local Y axis at speed degrees per second.
 */
using System;
using UnityEngine;

[Serializable]
public class UAVFansRotate : MonoBehaviour
{
	public int speed;

	public virtual void Update ()
	{
		transform.Rotate(new Vector3(0, speed * Time.deltaTime, 0));
	}

	public UAVFansRotate ()
	{}
} 

/*
 * Calls StartMove on every listed train whenever any collider enters this trigger; repeated
 * entries call it again.
 */
using System;
using UnityEngine;

[Serializable]
public class TrainsCheckPlayerTrigger : MonoBehaviour
{
	public Trains[] trains;

	public virtual void OnTriggerEnter ()
	{
		for (int i = 0, n = trains.Length; i < n; i ++) {
			trains [i].StartMove();
		}
	}

	public TrainsCheckPlayerTrigger ()
	{}
} 

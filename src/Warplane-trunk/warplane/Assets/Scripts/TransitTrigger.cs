/*
 * Plays the referenced train's horn sound whenever any collider enters this trigger.
 */
using System;
using UnityEngine;

[Serializable]
public class TransitTrigger : MonoBehaviour
{
	public Trains trains;

	public virtual void OnTriggerEnter ()
	{
		PlayTrainsHorn();
	}

	public virtual void PlayTrainsHorn ()
	{
		trains.trainHornSound.Play();
	}

	public TransitTrigger ()
	{}
} 

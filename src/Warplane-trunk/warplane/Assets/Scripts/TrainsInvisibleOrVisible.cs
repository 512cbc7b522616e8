/*
 * Shows a train's TargetLock only while the train is on screen and the Player-tagged transform is
 * within 1000 units. Becoming visible detaches the lock and runs CheckDistance, which polls every
 * half second until the player is in range. Becoming invisible hides the lock, clears
 * discoverEnemy on gam (or else on aag) and stops polling.
 */
using System;
using UnityEngine;

[Serializable]
public class TrainsInvisibleOrVisible : MonoBehaviour
{
	public Transform player;
	public GAM gam;
	public AAG aag;
	public TargetLock targetLock;
	
	public virtual void Start ()
	{
		player = GameObject.FindWithTag("Player").transform;
	}
	
	public virtual void OnBecameInvisible ()
	{
		targetLock.gameObject.SetActive(false);
		if (gam) {
			gam.discoverEnemy = false;
		} else if (aag) {
			aag.discoverEnemy = false;
		}
		CancelInvoke("CheckDistance");
	}

	public virtual void OnBecameVisible ()
	{
		targetLock.transform.parent = null;
		// This check keeps a second repeating poll from starting.
		if (!IsInvoking("CheckDistance")) {
			CheckDistance();
		}
	}

	public virtual void CheckDistance ()
	{
		if (Vector3.Distance(player.position, transform.position) <= 1000) {
			targetLock.gameObject.SetActive(true);
			CancelInvoke("CheckDistance");
		} else {
			if (!IsInvoking("CheckDistance")) {
				InvokeRepeating("CheckDistance", 0.5f, 0.5f);
			}
		}
	}

	public TrainsInvisibleOrVisible ()
	{}
} 

/*
 * When a collider tagged Warplane enters, toggles each listed drone. A drone whose discoverEnemy
 * is false gets its Active coroutine started, and the rest get Stop; both run on this trigger's
 * MonoBehaviour.
 */
using System;
using UnityEngine;

[Serializable]
public class UAVTrigger : MonoBehaviour
{
	public bool isEndTrigger;
	public UAV[] uavs;

	public virtual void OnTriggerEnter (Collider other)
	{
		if (other.CompareTag("Warplane")) {
			for (int i = 0, n = uavs.Length; i < n; i ++) {
				// Unassigned or destroyed drones test false and are skipped.
				if (uavs [i]) {
					if (!uavs [i].discoverEnemy) {
						StartCoroutine_Auto(uavs [i].Active());
					} else {
						StartCoroutine_Auto(uavs [i].Stop());
					}
				}
			}
		}
	}

	public UAVTrigger ()
	{}
} 

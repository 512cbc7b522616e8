/*
 * Plays radarLockedTarget twice at this object's position when the component starts, with a 0.1
 * second gap between the two plays.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class AudioManager : MonoBehaviour
{
	public AudioClip radarLockedTarget;

	public virtual void Start()
	{
		// The coroutine lets the 0.1 second wait pass without blocking Start.
		StartCoroutine_Auto(PlayRadarLockedTarget());
	}

	public virtual IEnumerator PlayRadarLockedTarget()
	{
		AudioSource.PlayClipAtPoint(radarLockedTarget, transform.position);
		yield return new WaitForSeconds(0.1f);
		AudioSource.PlayClipAtPoint(radarLockedTarget, transform.position);
	}

	public virtual void Main()
	{
	}
}

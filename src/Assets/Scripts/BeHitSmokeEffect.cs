/*
 * Fades a particle system's start colour alpha over time. When modeNum is 1, Start runs the
 * variant that finishes and removes the object.
 */
using System;
using UnityEngine;

[Serializable]
public class BeHitSmokeEffect : MonoBehaviour
{
	public int modeNum;

	public virtual void Start()
	{
		if (modeNum == 1) StartSmoke1();
	}

	public virtual void StartSmoke()
	{
		// startColor is a struct, so it is copied, changed and assigned back.
		var particleSystem = base.particleSystem;
		var startColor = base.particleSystem.startColor;
		startColor.a = 1;
		particleSystem.startColor = startColor;
		// The guard keeps repeated hits from stacking several fades.
		if (IsInvoking("PlaySmoke") == false)
		{
			base.particleSystem.Play();
			InvokeRepeating("PlaySmoke", 0.02f, 0.02f);
		}
	}

	public virtual void PlaySmoke()
	{
		// The alpha falls by 0.1 per second but never goes below 0.1, and this fade never cancels
		// itself.
		float alpha = Mathf.Clamp(base.particleSystem.startColor.a - 0.1f * Time.deltaTime, 0.1f, 1f);
		var particleSystem = base.particleSystem;
		var startColor = base.particleSystem.startColor;
		startColor.a = alpha;
		particleSystem.startColor = startColor;
	}

	public virtual void StartSmoke1()
	{
		var particleSystem = base.particleSystem;
		var startColor = base.particleSystem.startColor;
		startColor.a = 1;
		particleSystem.startColor = startColor;
		if (IsInvoking("PlaySmoke1") == false)
		{
			base.particleSystem.Play();
			InvokeRepeating("PlaySmoke1", 0.02f, 0.02f);
		}
	}

	public virtual void PlaySmoke1()
	{
		// This variant has no floor, so the alpha keeps falling until the check below ends it.
		float alpha = base.particleSystem.startColor.a - 0.1f * Time.deltaTime;
		var particleSystem = base.particleSystem;
		var startColor = base.particleSystem.startColor;
		startColor.a = alpha;
		particleSystem.startColor = startColor;
		// Starting from 1, the alpha reaches 0.01 after about 9.9 seconds of fading. The object is
		// then destroyed 3 seconds later, which leaves time for the existing particles to fade
		// out.
		if (base.particleSystem.startColor.a <= 0.01f)
		{
			base.particleSystem.Stop();
			Destroy(base.gameObject, 3f);
			CancelInvoke("PlaySmoke1");
		}
	}

	public virtual void Main()
	{
	}
}

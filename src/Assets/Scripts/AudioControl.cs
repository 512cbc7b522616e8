/*
 * Turns off this object's AudioSource on wake when PlayerInformation.effectSound equals 1.
 */
using System;
using UnityEngine;

[Serializable]
public class AudioControl : MonoBehaviour
{
	public virtual void Awake()
	{
		if (PlayerInformation.effectSound == 1) audio.enabled = false;
	}

	public virtual void Main()
	{
	}
}

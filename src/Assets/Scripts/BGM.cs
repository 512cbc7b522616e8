/*
 * Plays background music in a random, self-rescheduling loop and fades its volume down to 0 or up
 * to 0.2 on request.
 */
using System;
using UnityEngine;

[Serializable]
public class BGM : MonoBehaviour
{
	public AudioClip[] bossBGMs;
	public AudioClip[] normalBGMs;
	public int bgmLength;

	public virtual void Start()
	{
		if (PlayerInformation.bgm == 0) Play();
	}

	public virtual void Play()
	{
		// The boss list is used only when sceneIndex is 4, and every other scene gets a normal
		// track.
		if (PlayerInformation.sceneIndex != 4)
		{
			var audioClip = normalBGMs[UnityEngine.Random.Range(0, normalBGMs.Length)];
			bgmLength =  (int) audioClip.length;
			audio.clip = audioClip;
			audio.Play();
		}
		else
		{
			var audioClip = bossBGMs[UnityEngine.Random.Range(0, bossBGMs.Length)];
			bgmLength =  (int) audioClip.length;
			audio.clip = audioClip;
			audio.Play();
		}
		// The clip length is truncated to whole seconds before the 2 second pause is added, so a
		// 95.7 second clip schedules the next pick 97 seconds later.
		Invoke("Play", bgmLength + 2);
	}

	public virtual void VolumeTurnDown()
	{
		InvokeRepeating("VolumeTurnDown2", 0.03f, 0.03f);
	}

	public virtual void VolumeTurnDown2()
	{
		// Clamp01 pins the result at exactly 0, which lets the equality test below end the
		// repeating fade.
		audio.volume = Mathf.Clamp01(audio.volume - Time.deltaTime);
		if (audio.volume == 0)
		{
			CancelInvoke("VolumeTurnDown2");
			audio.volume = 0;
		}
	}

	public virtual void VolumeTurnUp()
	{
		InvokeRepeating("VolumeTurnUp2", 0.03f, 0.03f);
	}

	public virtual void VolumeTurnUp2()
	{
		// The clamp caps the volume at exactly 0.2, so the check below can stop the repeating
		// call.
		audio.volume = Mathf.Clamp(audio.volume + Time.deltaTime, 0f, 0.2f);
		if (audio.volume == 0.2f)
		{
			CancelInvoke("VolumeTurnUp2");
			audio.volume = 0.2f;
		}
	}

	public virtual void Main()
	{
	}
}

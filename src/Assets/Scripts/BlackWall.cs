/*
 * Shows a full-screen black sprite that fades in and holds, then fades out and deactivates itself.
 * When it is fully black, it calls an optional callback.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class BlackWall : MonoBehaviour
{
	public float closeSpeed;
	public float openSpeed;
	public float delayOpen;
	public exSprite blackWallBG;
	/// <summary>
	/// This callback runs once per cycle, at the start of the fade-out. The parameterless
	/// ActiveBlackWall keeps any callback stored by an earlier call.
	/// </summary>
	public ICallable func;
	/// <summary>
	/// A value of 0 means the sprite is fading in, and 1 means it is fading out.
	/// </summary>
	public int state;

	public BlackWall()
	{
		closeSpeed = 2;
		openSpeed = 2;
	}

	public virtual void ActiveBlackWall()
	{
		state = 0;
		var color = blackWallBG.color;
		color.a = 0;
		blackWallBG.color = color;
		base.gameObject.SetActive(true);
	}

	public virtual void ActiveBlackWall(ICallable func)
	{
		this.func = func;
		state = 0;
		var color = blackWallBG.color;
		color.a = 0;
		blackWallBG.color = color;
		base.gameObject.SetActive(true);
	}

	public virtual void Update()
	{
		float alpha;
		Color color;
		if (state == 0)
		{
			// With closeSpeed 2, the alpha goes from 0 to 1 in half a second.
			alpha = blackWallBG.color.a + Time.deltaTime * closeSpeed;
			color = blackWallBG.color;
			color.a = alpha;
			blackWallBG.color = color;
			if (!(blackWallBG.color.a < 1f))
			{
				color = blackWallBG.color;
				color.a = 1;
				blackWallBG.color = color;
				// Without the IsInvoking check, every frame at full black would schedule another
				// Open.
				if (!IsInvoking("Open")) Invoke("Open", delayOpen);
			}
		}
		else
		{
			alpha = blackWallBG.color.a - Time.deltaTime * openSpeed;
			color = blackWallBG.color;
			color.a = alpha;
			blackWallBG.color = color;
			if (!(blackWallBG.color.a > 0f))
			{
				// The state is reset so that the next activation starts by fading in.
				state = 0;
				color = blackWallBG.color;
				color.a = 0;
				blackWallBG.color = color;
				base.gameObject.SetActive(false);
			}
		}
	}

	public virtual void Open()
	{
		state = 1;
		if (func != null) func.Call(new object[0]);
	}

	public virtual void StopBlackWall()
	{
		// Disabling the component stops Update, which freezes the fade at its current alpha.
		enabled = false;
	}

	public virtual void Main()
	{
	}
}

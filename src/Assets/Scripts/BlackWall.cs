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
	public ICallable func;
	public int state;

	public BlackWall()
	{
		closeSpeed = 2;
		openSpeed = 2;
	}

	public virtual void ActiveBlackWall()
	{
		state = 0;
		var a = 0;
		var color = blackWallBG.color;
		float a2;
		color.a = a2 = a;
		Color color3;
		blackWallBG.color = color3 = color;
		base.gameObject.SetActive(true);
	}

	public virtual void ActiveBlackWall(ICallable func)
	{
		this.func = func;
		state = 0;
		var a = 0;
		var color = blackWallBG.color;
		float a2;
		color.a = a2 = a;
		Color color3;
		blackWallBG.color = color3 = color;
		base.gameObject.SetActive(true);
	}

	public virtual void Update()
	{
		float a2;
		Color color;
		if (state == 0)
		{
			a2 = blackWallBG.color.a + Time.deltaTime * closeSpeed;
			color = blackWallBG.color;
			float a4;
			color.a = a4 = a2;
			Color color3;
			blackWallBG.color = color3 = color;
			if (!(blackWallBG.color.a < 1f))
			{
				const int a = 1;
				var color4 = blackWallBG.color;
				float a3;
				color4.a = a3 = a;
				Color color6;
				blackWallBG.color = color6 = color4;
				if (!IsInvoking("Open")) Invoke("Open", delayOpen);
			}
		}
		else
		{
			var a5 = blackWallBG.color.a - Time.deltaTime * openSpeed;
			var color7 = blackWallBG.color;
			float a6;
			color7.a = a6 = a5;
			Color color8;
			blackWallBG.color = color8 = color7;
			if (!(blackWallBG.color.a > 0f))
			{
				state = 0;
				const int a = 0;
				var color9 = blackWallBG.color;
				float a7;
				color9.a = a7 = a;
				Color color11;
				blackWallBG.color = color11 = color9;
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
		enabled = false;
	}

	public virtual void Main()
	{
	}
}

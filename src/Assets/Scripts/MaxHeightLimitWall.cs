/*
 * Fades this wall's material in while the warplane is at or above warningHeight and out while
 * below it. It steps _AlphaValue by Time.deltaTime, so a full fade takes one second.
 */
using UnityEngine;

[System.Serializable]
public class MaxHeightLimitWall : MonoBehaviour
{
	public SceneManager sceneManager;
	public int warningHeight;
	Transform warplane;

	float alphaValue = 0.0f;

	public void Start()
	{
		warplane = sceneManager.warPlane.transform;
	}

	/// <summary>
	/// LateUpdate reads the plane's height after this frame's Update movement.
	/// </summary>
	public void LateUpdate()
	{
		CheckHeight();
	}

	/// <summary>
	/// 检测高度方法
	/// </summary>
	public void CheckHeight()
	{
		if(warplane.position.y < warningHeight)
		{
			ToZero();
		}
		else
		{
			ToOne();
		}
	}

	/// <summary>
	/// Alpha值到1方法
	/// </summary>
	public void ToOne()
	{
		//渐增Alpha值
		alphaValue = Mathf.Clamp01(alphaValue + Time.deltaTime);
		//赋值材质Alpha值
		renderer.material.SetFloat("_AlphaValue", alphaValue);
	}

	/// <summary>
	/// Alpha值到0方法
	/// </summary>
	public void ToZero()
	{
		//渐减Alpha值
		alphaValue = Mathf.Clamp01(alphaValue - Time.deltaTime);
		//赋值材质Alpha值
		renderer.material.SetFloat("_AlphaValue", alphaValue);
	}
}

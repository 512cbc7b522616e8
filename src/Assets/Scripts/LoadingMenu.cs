/*
 * Runs a loading screen sequence: PlayLoadingMenu calls func0, shows the gravity sensor image and
 * a random tip, waits for the animated loading text to finish, then calls func1. It must run as a
 * coroutine, since func1 runs only after ShowLoading's waits end.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LoadingMenu : MonoBehaviour
{
	public exSprite gravitySensorTexture;
	public exSpriteFont loadingFont;
	public exSpriteFont tipsFont;

	/// <summary>
	/// Random.Range with ints excludes the upper bound, so ShowTipsFont picks an index from 0 to
	/// Length-1, and the array needs at least one entry.
	/// </summary>
	public string[] tipsText;


	/// <summary>
	/// 播放LoadingMenu界面方法
	/// </summary>
	public IEnumerator PlayLoadingMenu(Boo.Lang.ICallable func0, Boo.Lang.ICallable func1)
	{
		//执行方法0
		func0.Call(new object[0]);
		//显示重力感应图
		ShowGravitySensorTexture();
		//显示小贴士文本
		ShowTipsFont();
		//显示正在加载文本
		yield return StartCoroutine(ShowLoading());
		//执行方法1
		func1.Call(new object[0]);
	}

	/// <summary>
	/// 显示重力感应图方法
	/// </summary>
	public void ShowGravitySensorTexture()
	{
		//显示重力感应图
		gravitySensorTexture.gameObject.SetActive(true);
	}

	/// <summary>
	/// 显示正在加载文本方法
	/// </summary>
	public IEnumerator ShowLoading()
	{
		//显示正在加载文本
		loadingFont.gameObject.SetActive(true);
		//赋值正在加载文本内容
		loadingFont.text = "L";

		// Each step appends one character; the nine waits, eight of 0.1 seconds and one of 0.2
		// seconds before I, bring the text to LOADING... after about 1.0 second.
		yield return new WaitForSeconds(0.1f);
		loadingFont.text += "O";
		yield return new WaitForSeconds(0.1f);
		loadingFont.text += "A";
		yield return new WaitForSeconds(0.1f);
		loadingFont.text += "D";
		yield return new WaitForSeconds(0.2f);
		loadingFont.text += "I";
		yield return new WaitForSeconds(0.1f);
		loadingFont.text += "N";
		yield return new WaitForSeconds(0.1f);
		loadingFont.text += "G";
		yield return new WaitForSeconds(0.1f);
		loadingFont.text += ".";
		yield return new WaitForSeconds(0.1f);
		loadingFont.text += ".";
		yield return new WaitForSeconds(0.1f);
		loadingFont.text += ".";
	}

	/// <summary>
	/// 显示小贴士文本
	/// </summary>
	public void ShowTipsFont()
	{
		//随机赋值小贴士文本内容
		tipsFont.text = tipsText[UnityEngine.Random.Range(0, tipsText.Length)];
		//显示小贴士文本
		tipsFont.gameObject.SetActive(true);
	}
}

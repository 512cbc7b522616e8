/*
 * Drives a two-state button graphic: each action switches clickOnUI and clickOutUI on or off and
 * may play a clip through PlaySound. ClickOn, ClickCancel and ClickOut act as press, cancel and
 * release handlers. ClickTrue, ClickFalse and the two ClickTrueFalse overloads keep a boolean
 * setting in isTrue and show it as the on or off graphic. PlayButtonEffect starts a short blink
 * coroutine chosen by buttonEffect.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class ButtonUIState : MonoBehaviour
{
	public bool isTureFalseButton;
	public bool isTrue;
	/// <summary>
	/// When true, the next PlaySound call plays nothing and clears this flag, so only that one call
	/// is silent, such as a state set at scene start.
	/// </summary>
	public bool dontPlaySoundInTheFrist;

	public GameObject clickOnUI;
	public GameObject clickOutUI;

	private int buttonState;

	public ButtonEffect buttonEffect = ButtonEffect.None;

	public AudioClipSound clickOnSound = AudioClipSound.None;
	public AudioClipSound clickOutSound = AudioClipSound.None;


	/// <summary>
	/// 播放音效
	/// </summary>
	public void PlaySound(AudioClipSound audioClipSound)
	{
		//第一次不播放音效
		if(! dontPlaySoundInTheFrist)
		{
			//用户数据中音效设置为0
			if(PlayerInformation.effectSound == 0)
			{
				// Sound plays only when the stored effectSound setting is 0; each clip plays at
				// the main camera's position at half volume, and None plays nothing.
				switch(audioClipSound)
				{
	                case AudioClipSound.None:
	                	break;
	                case AudioClipSound.BackORClose:
	                	AudioSource.PlayClipAtPoint(StaticAudioManager.backORClose_static, Camera.main.transform.position, 0.5f);
	                	break;
	                case AudioClipSound.Button:
	                	AudioSource.PlayClipAtPoint(StaticAudioManager.button_static, Camera.main.transform.position, 0.5f);
	                	break;
	                case AudioClipSound.HightLightMapButton:
	                	AudioSource.PlayClipAtPoint(StaticAudioManager.hightLightMapButton_static, Camera.main.transform.position, 0.5f);
	                	break;
	                case AudioClipSound.MainmenuButton:
	                	AudioSource.PlayClipAtPoint(StaticAudioManager.mainmenuButton_static, Camera.main.transform.position, 0.5f);
	                	break;
	                case AudioClipSound.MmenuFlyin:
	                	AudioSource.PlayClipAtPoint(StaticAudioManager.menuFlyin_static, Camera.main.transform.position, 0.5f);
	                	break;
	                case AudioClipSound.OpenGarage:
	                	AudioSource.PlayClipAtPoint(StaticAudioManager.openGarage_static, Camera.main.transform.position, 0.5f);
	                	break;
	           	}
			}
		}
		else
		{
			dontPlaySoundInTheFrist = false;
		}
	}

	/// <summary>
	/// 点击时回调方法
	/// </summary>
	public void ClickOn()
	{
		buttonState = 0;
		
		if(clickOnUI)
		{
			clickOnUI.SetActive(true);
		}
		
		if(clickOutUI)
		{
			clickOutUI.SetActive(false);
		}
		
		PlaySound(clickOnSound);
	}

	/// <summary>
	/// 点击取消时回调方法
	/// </summary>
	public void ClickCancel()
	{
		if(clickOnUI)
		{
			clickOnUI.SetActive(false);
		}
		
		if(clickOutUI)
		{
			clickOutUI.SetActive(true);
		}
		
		buttonState = 0;
	}

	/// <summary>
	/// 点击移出时回调方法
	/// </summary>
	public void ClickOut()
	{
		buttonState = 2;
		
		// With both graphics assigned, the button reverts to the out graphic; with only clickOnUI
		// assigned, that graphic is left active instead.
		if(clickOutUI != null && clickOnUI != null)
		{
			clickOnUI.SetActive(false);
			clickOutUI.SetActive(true);
		}
		else if(clickOnUI != null)
		{
			clickOnUI.SetActive(true);
		}
		PlaySound(clickOutSound);
	}

	/// <summary>
	/// 点击为真方法
	/// </summary>
	public int ClickTrue()
	{
		isTrue = true;
		clickOnUI.SetActive(true);
		clickOutUI.SetActive(false);
		
		return 0;
	}

	/// <summary>
	/// 点击为假方法
	/// </summary>
	public int ClickFalse()
	{
		isTrue = false;
		clickOnUI.SetActive(false);
		clickOutUI.SetActive(true);
		
		return 1;
	}

	/// <summary>
	/// 点击真假方法(无参数)
	/// </summary>
	public int ClickTrueFalse()
	{
		// Toggles isTrue and returns the new setting as 0 for true and 1 for false; e.g. isTrue
		// false leads to ClickTrue, which returns 0. The clickOutSound plays in both directions.
		int setting = 0;

		if(isTrue)
		{
			PlaySound(clickOutSound);
			setting = ClickFalse();
		}
		else
		{
			PlaySound(clickOutSound);
			setting = ClickTrue();
		}
		
		return setting;
	}

	/// <summary>
	/// 点击真假方法(有一个布尔参数)
	/// </summary>
	public void ClickTrueFalse(bool @bool)
	{
		// Sets the state directly instead of toggling, so calling it with the current value still
		// replays the sound and reapplies the graphics.
		if(@bool)
		{
			PlaySound(clickOutSound);
			ClickTrue();
		}
		else
		{
			PlaySound(clickOutSound);
			ClickFalse();
		}
	}

	/// <summary>
	/// 播放按钮效果方法
	/// </summary>
	public void PlayButtonEffect()
	{
		switch(buttonEffect) 
		{
	        case ButtonEffect.None:
	        	break;
	        case ButtonEffect.OutOn:
				StartCoroutine(ButtonBlink_OutOn());
	        	break;
	        case ButtonEffect.OnOut:
				StartCoroutine(ButtonBlink_OnOut());
	        	break;
	    }
	}

	/// <summary>
	/// Out到On按钮闪烁方法
	/// </summary>
	public IEnumerator ButtonBlink_OutOn()
	{
		// Over about 0.1 seconds, shows the on graphic for one 0.05 second step, then settles on
		// the out graphic.
		yield return new WaitForSeconds (0.05f);
		
		clickOnUI.SetActive(true);
		
		yield return new WaitForSeconds (0.05f);
		
		clickOnUI.SetActive(false);
		clickOutUI.SetActive(true);
		
	}

	/// <summary>
	/// On到Out按钮闪烁方法
	/// </summary>
	public IEnumerator ButtonBlink_OnOut()
	{
		// Hides the on graphic for 0.05 seconds, then shows it again, so it ends active whatever
		// the out graphic shows.
		yield return new WaitForSeconds (0.05f);
		
		clickOnUI.SetActive(false);
		
		yield return new WaitForSeconds (0.05f);
		
		clickOnUI.SetActive(true);
	}
}

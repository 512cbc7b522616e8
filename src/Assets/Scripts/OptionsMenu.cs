/*
 * Matches the options screen to the stored settings when it starts. Each setting equal to 1 puts
 * both its Android and iOS buttons in the unclicked state, and then only the panel for the running
 * platform is shown.
 */
using System;
using UnityEngine;

[Serializable]
public class OptionsMenu : MonoBehaviour
{
	public GameObject setting_Android;
	public GameObject setting_Apple;
	public ButtonUIState bgmButton_Android;
	public ButtonUIState effectSound_Android;
	public ButtonUIState bloomEffect_Android;
	public ButtonUIState bgmButton_IOS;
	public ButtonUIState effectSound_IOS;
	public ButtonUIState bloomEffect_IOS;

	public virtual void Start()
	{
		if (PlayerInformation.bgm == 1)
		{
			bgmButton_Android.ClickFalse();
			bgmButton_IOS.ClickFalse();
		}
		if (PlayerInformation.effectSound == 1)
		{
			effectSound_Android.ClickFalse();
			effectSound_IOS.ClickFalse();
		}
		if (PlayerInformation.bloomEffect == 1)
		{
			bloomEffect_Android.ClickFalse();
			bloomEffect_IOS.ClickFalse();
		}
		// Every platform other than iPhone gets the Android panel.
		if (Application.platform == RuntimePlatform.IPhonePlayer) setting_Apple.SetActive(true);
		else setting_Android.SetActive(true);
	}

	public virtual void Main()
	{
	}
}

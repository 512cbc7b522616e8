/*
 * Copies the UI sound clips assigned in the Inspector into static fields on Awake, so other
 * scripts can play them without holding a reference to this component. The static fields stay null
 * until an instance has woken. Any later instance's Awake replaces them with its own clips.
 */
using UnityEngine;

[System.Serializable]
public class StaticAudioManager : MonoBehaviour {
	public AudioClip backORClose;
	public AudioClip button;
	public AudioClip hightLightMapButton;
	public AudioClip mainmenuButton;
	public AudioClip menuFlyin;
	public AudioClip openGarage;
	public AudioClip finishFlyIn;
	public AudioClip fontFlyIn;

	[System.NonSerialized]
	public static  AudioClip backORClose_static;
	[System.NonSerialized]
	public static  AudioClip button_static;
	[System.NonSerialized]
	public static  AudioClip hightLightMapButton_static;
	[System.NonSerialized]
	public static  AudioClip mainmenuButton_static;
	[System.NonSerialized]
	public static  AudioClip menuFlyin_static;
	[System.NonSerialized]
	public static  AudioClip openGarage_static;
	[System.NonSerialized]
	public static  AudioClip finishFlyIn_staitc;
	[System.NonSerialized]
	public static  AudioClip fontFlyIn_staitc;
	
	public void Awake (){
		backORClose_static= backORClose;
		button_static = button;
		hightLightMapButton_static = hightLightMapButton;
		mainmenuButton_static = mainmenuButton;
		menuFlyin_static = menuFlyin;
		openGarage_static = openGarage;
		finishFlyIn_staitc = finishFlyIn;
		fontFlyIn_staitc = fontFlyIn;
	}
}

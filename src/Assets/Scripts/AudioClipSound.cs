/// <summary>
/// Lists the sound clips by name; None is the default, value zero.
/// </summary>
public enum AudioClipSound
{
	None,
	BackORClose,
	Button,
	HightLightMapButton,
	MainmenuButton,
	MmenuFlyin,
	OpenGarage
}

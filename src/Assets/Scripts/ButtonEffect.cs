/// <summary>
/// Lists the button effects by name; None is the default, value zero.
/// </summary>
public enum ButtonEffect
{
	None,
	OutOn,
	OnOut
}

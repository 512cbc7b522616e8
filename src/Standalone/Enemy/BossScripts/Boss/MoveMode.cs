/// <summary>
/// Lists four movement kinds as plain constants, with no behaviour attached.
/// </summary>
public enum MoveMode
{
	LineMove,
	RandomMove,
	Fixed,
	PathMove
}

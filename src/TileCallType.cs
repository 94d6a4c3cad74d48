/// <summary>
/// A player's answer to a discard, held in TileCall's callType: mahjongg, a set or a pass.
/// </summary>
public enum TileCallType
{
	MahJongg,
	Set,
	Pass
}

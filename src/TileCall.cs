/// <summary>
/// One player's answer to a discard: mahjongg, a set of nTilesInSet tiles, or a pass. turnOrder is
/// the caller's distance in seats after the discarding player and breaks ties.
/// </summary>
public class TileCall
{
	public TileCallType callType;
	public Player playerCalling;
	public int nTilesInSet;
	public SetType setType;
	public int turnOrder;
}

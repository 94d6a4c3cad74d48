// Stand-in for RoomInfo (Photon PUN classic): a room's name and custom properties.
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class RoomInfo
{
	public string Name { get; protected set; }
	public Hashtable CustomProperties { get; } = new Hashtable();
}

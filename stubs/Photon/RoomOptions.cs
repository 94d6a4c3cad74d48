// Stand-in for RoomOptions (Photon PUN classic): the settings CreateRoom gives a new room.
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class RoomOptions
{
	public bool IsVisible { get; set; } = true;
	public byte MaxPlayers;
	public Hashtable CustomRoomProperties;
	public string[] CustomRoomPropertiesForLobby = new string[0];
}

// Stand-in for Room (Photon PUN classic): a room in this process, with its players in join order
// (the first is the master client).
using System.Collections.Generic;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class Room : RoomInfo
{
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal readonly string[] lobbyProperties;
	internal int lastActorId;

	internal Room(string name, RoomOptions options)
	{
		Name = name;
		IsVisible = options.IsVisible;
		MaxPlayers = options.MaxPlayers;
		lobbyProperties = options.CustomRoomPropertiesForLobby ?? new string[0];
		if (options.CustomRoomProperties != null)
			foreach (var p in options.CustomRoomProperties) CustomProperties[p.Key] = p.Value;
	}

	public int PlayerCount { get { return players.Count; } }
	public int MaxPlayers { get; set; }
	public bool IsVisible { get; set; }
	public bool IsOpen { get; set; } = true;
	internal bool IsFull { get { return MaxPlayers > 0 && players.Count >= MaxPlayers; } }

	public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
	{
		foreach (var p in new List<KeyValuePair<object, object>>(propertiesToSet)) CustomProperties[p.Key] = p.Value;
	}
}

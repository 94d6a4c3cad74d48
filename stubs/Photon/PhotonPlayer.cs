// Stand-in for PhotonPlayer (Photon PUN classic): a client in a room; ID is its actor number there.
using System;

public class PhotonPlayer
{
	public int ID { get; internal set; } = -1;
	public string NickName { get; set; } = "";
	public string UserId { get; } = Guid.NewGuid().ToString();

	public bool IsMasterClient
	{
		get
		{
			var room = PhotonNetwork.room;
			return room != null && room.players.Count > 0 && room.players[0] == this;
		}
	}

	public override string ToString() { return "#" + ID.ToString("00") + " '" + NickName + "'"; }
}

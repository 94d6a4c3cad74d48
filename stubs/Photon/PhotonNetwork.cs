// Stand-in for PhotonNetwork (Photon PUN classic): one client in this process; rooms live in the
// process and the server's answers arrive on the next frame as callbacks to every active MonoBehaviour.
// It follows the device's network connectivity: offline, connecting fails and a connection is lost.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using VoxelBusters.NativePlugins;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public static class PhotonNetwork
{
	static readonly List<Room> rooms = new List<Room>();
	static bool busy;
	static int session;

	static PhotonNetwork() { Engine.resetHooks.Add(Clear); }

	public static bool autoJoinLobby { get; set; } = true;
	public static bool automaticallySyncScene { get; set; }
	public static bool connected { get; private set; }
	public static bool connectedAndReady { get { return connected && !busy; } }
	public static Room room { get; private set; }
	public static PhotonPlayer player { get; private set; } = new PhotonPlayer();
	public static PhotonPlayer[] playerList { get { return room != null ? room.players.ToArray() : new PhotonPlayer[0]; } }
	public static bool isMasterClient { get { return player.IsMasterClient; } }

	/// <summary>
	/// gameVersion is ignored here; in PUN it keeps clients of different versions apart.
	/// </summary>
	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (connected || busy)
		{
			Debug.LogWarning("ConnectUsingSettings() failed: already connected or connecting.");
			return false;
		}
		busy = true;
		Later(() =>
		{
			busy = false;
			if (!NPBinding.NetworkConnectivity.IsConnected)
			{
				Engine.SendToAll("OnFailedToConnectToPhoton", DisconnectCause.ExceptionOnConnect);
				return;
			}
			connected = true;
			NetworkConnectivity.NetworkConnectivityChangedEvent -= NetworkChanged;
			NetworkConnectivity.NetworkConnectivityChangedEvent += NetworkChanged;
			// OnConnectedToPhoton is never sent here, unlike PUN, which sends it when the
			// connection is first made.
			Engine.SendToAll(autoJoinLobby ? "OnJoinedLobby" : "OnConnectedToMaster");
		});
		return true;
	}

	/// <summary>The network lost while connected drops the connection; the room is left after
	/// OnConnectionFail, so its handlers still know whether this client was the master.</summary>
	static void NetworkChanged(bool isConnected)
	{
		if (isConnected || !connected) return;
		session++;
		busy = connected = false;
		Engine.RunNextFrame(() =>
		{
			Engine.SendToAll("OnConnectionFail", DisconnectCause.DisconnectByClientTimeout);
			Leave();
			Engine.SendToAll("OnDisconnectedFromPhoton");
		});
	}

	public static void Disconnect()
	{
		if (!connected && !busy) return;
		session++;
		busy = false;
		connected = false;
		Leave();
		Engine.RunNextFrame(() => Engine.SendToAll("OnDisconnectedFromPhoton"));
	}

	/// <summary>
	/// typedLobby is ignored here; in PUN it chooses the lobby the room is listed in.
	/// </summary>
	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (!ReadyForMatchmaking("CreateRoom")) return false;
		Later(() =>
		{
			busy = false;
			string name = roomName ?? Guid.NewGuid().ToString();
			if (rooms.Any(r => r.Name == name))
			{
				Engine.SendToAll("OnPhotonCreateRoomFailed", new object[] { new object[] { (short)32766, "A game with the specified id already exist." } });
				return;
			}
			var created = new Room(name, roomOptions ?? new RoomOptions());
			rooms.Add(created);
			Enter(created);
			Engine.SendToAll("OnCreatedRoom");
			Engine.SendToAll("OnJoinedRoom");
		});
		return true;
	}

	public static bool JoinRoom(string roomName)
	{
		if (!ReadyForMatchmaking("JoinRoom")) return false;
		Later(() =>
		{
			busy = false;
			var found = rooms.FirstOrDefault(r => r.Name == roomName);
			if (found == null || !found.IsOpen || found.IsFull)
			{
				object[] codeAndMsg = found == null ? new object[] { (short)32758, "Game does not exist" }
					: new object[] { (short)(found.IsOpen ? 32765 : 32764), found.IsOpen ? "Game full" : "Game closed" };
				Engine.SendToAll("OnPhotonJoinRoomFailed", new object[] { codeAndMsg });
				return;
			}
			Enter(found);
			Engine.SendToAll("OnJoinedRoom");
		});
		return true;
	}

	public static bool JoinRandomRoom(Hashtable expectedCustomRoomProperties, byte expectedMaxPlayers)
	{
		if (!ReadyForMatchmaking("JoinRandomRoom")) return false;
		Later(() =>
		{
			busy = false;
			var found = rooms.FirstOrDefault(r => r.IsOpen && r.IsVisible && !r.IsFull
				&& (expectedMaxPlayers == 0 || r.MaxPlayers == expectedMaxPlayers)
				&& (expectedCustomRoomProperties == null || expectedCustomRoomProperties.All(p =>
					r.lobbyProperties.Contains(p.Key as string) && Equals(r.CustomProperties[p.Key], p.Value))));
			if (found == null)
			{
				Engine.SendToAll("OnPhotonRandomJoinFailed", new object[] { new object[] { (short)32760, "No match found" } });
				return;
			}
			Enter(found);
			Engine.SendToAll("OnJoinedRoom");
		});
		return true;
	}

	/// <summary>
	/// group is ignored and the object is created only in this process, unlike PUN, which also
	/// creates it on the other clients in the room.
	/// </summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group)
	{
		if (room == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room.");
			return null;
		}
		var prefab = Resources.Load(prefabName) as GameObject;
		if (prefab == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder.");
			return null;
		}
		var go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
		foreach (var mb in go.GetComponents<MonoBehaviour>())
			Engine.Send(mb, "OnPhotonInstantiate", new PhotonMessageInfo());
		return go;
	}

	static bool ReadyForMatchmaking(string operation)
	{
		if (connectedAndReady && room == null)
		{
			busy = true;
			return true;
		}
		Debug.LogError(operation + " failed: the client is not connected to the master server, or is busy or in a room.");
		return false;
	}

	static void Later(Action action)
	{
		int sessionAtCall = session;
		Engine.RunNextFrame(() => { if (sessionAtCall == session) action(); });
	}

	static void Enter(Room r)
	{
		r.players.Add(player);
		player.ID = ++r.lastActorId;
		room = r;
	}

	static void Leave()
	{
		if (room == null) return;
		room.players.Remove(player);
		if (room.players.Count == 0) rooms.Remove(room);
		room = null;
		player.ID = -1;
	}

	static void Clear()
	{
		rooms.Clear();
		busy = connected = automaticallySyncScene = false;
		autoJoinLobby = true;
		session++;
		room = null;
		player = new PhotonPlayer();
	}
}

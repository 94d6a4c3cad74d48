/*
 * Keeps every client of a four-seat online game in step over Photon: it connects, creates or joins
 * rooms, seats online and computer players, and relays each game action as an RPC that forwards to
 * the game managers. Most RPC handlers return early while reconnectingToRoom is set, so a client
 * that dropped out ignores live moves until it has been resynced. Rejoining runs Connect,
 * OnConnectedToMaster, JoinSpecificRoom and OnJoinedRoom. The master then flags the returning
 * player as awaitingSync and, at the next PUNStartNextTurn, sends the full table state;
 * PUNSyncReconnectedPlayer rebuilds it and PUNPlayerSynced lets every client start that turn.
 * Votes and turn replies are counted against the number of human players who are still connected.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Photon;
using DG.Tweening;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class MultiplayerManager : PunBehaviour
{
	#region Variables
	/// <summary>
	/// Set in Awake to the latest instance; other code reaches this manager through it.
	/// </summary>
	[Header("Main")]
	public static MultiplayerManager Instance;
	/// <summary>
	/// Passed to ConnectUsingSettings; Photon only puts clients that connect with the same version
	/// string together.
	/// </summary>
	[SerializeField] private string gameVersion = "1";
	/// <summary>
	/// Tag for the current request round. The master sets it randomly in
	/// BroadcastNpcPlayerAssignment, other clients copy it from PUNAssignNpcPlayers or
	/// PUNStartNextTurn, and PUNRespondingToTurn only counts replies that carry the same value.
	/// </summary>
	[HideInInspector] public int turnId = 0;
	/// <summary>
	/// Stored in OnJoinedRoom after a successful join; OnConnectedToMaster uses it to rejoin the
	/// same room after a drop.
	/// </summary>
	private string lastJoinedRoom;
	/// <summary>
	/// True from ReconnectToRoom until PUNPlayerSynced. While it is set, most RPC handlers ignore
	/// incoming moves and the connect and join callbacks take their rejoin path.
	/// </summary>
	private bool reconnectingToRoom;
	/// <summary>
	/// Replies counted on the master by PUNRespondingToTurn; reset at the start of
	/// WaitForResponsesBeforeAction.
	/// </summary>
	private int nResponsesInTurn = 0;
	/// <summary>
	/// Votes per target state, filled by PUNVoteToChangeState; the master moves everyone to a state
	/// once its count reaches the active player count.
	/// </summary>
	private Dictionary<GameState, int> nGameStateChangeResponses;
	private System.Action afterPlayerSyncAction;
	private bool syncStarted = false; // To keep track if there is in progress of being synced
	private int resyncNextPlayersTurn = 0; // If the state is at start next turn - where should the turn start?
	/// <summary>
	/// Together with resyncNextPlayersTurn, these hold the pending turn recorded by
	/// PUNStartNextTurn, so SendGameDataForSync can tell a returning player which turn to start.
	/// </summary>
	private bool resyncShouldPickupTileFromWall = true;
	private ResyncCompleteActionType resyncCompleteActionType;
	/// <summary>
	/// User ids captured by CloseRoom when the table is locked.
	/// </summary>
	private string[] playerIdsInRoom;
	/// <summary>
	/// Host at the time of joining, saved by SaveMasterClientReference; OnPhotonPlayerDisconnected
	/// compares against it to detect that the host left.
	/// </summary>
	private PhotonPlayer masterClient;
	#endregion
	#region Main
	/// <summary>
	/// Registers the singleton and resets per-scene flags. On a play-again run the static Photon
	/// settings are left as the earlier session set them. joinedANewGame is cleared here and set
	/// only in OnJoinedRoom, which lets PUNCheckIfOtherPlayersJoinedBeforeMaster tell whether this
	/// client has run its join logic in this scene.
	/// </summary>
	private void Awake ()
	{
		Instance = this;
		nGameStateChangeResponses = new Dictionary<GameState, int>();

		if (!GlobalSettings.playAgain)
		{
			// Rooms are created or joined straight from the master server without entering the
			// lobby, and scene loads on the master client are followed by the others.
			PhotonNetwork.autoJoinLobby = false;
			PhotonNetwork.automaticallySyncScene = true;
		}
		
		GlobalSettings.joinedANewGame = false;
    }
    
	/// <summary>
	/// Singleplayer skips networking entirely, and a fresh online game connects. On play again
	/// every client is still in the room. The host reopens it and runs its own join logic directly,
	/// since no new join takes place, then asks the others whether they joined before it. Guests
	/// only show progress until that request arrives.
	/// </summary>
	private void Start ()
	{
        if (!GlobalSettings.isSingleplayer)
        {
            if (!GlobalSettings.playAgain)
            {
                Connect();
            }
            else if (PhotonNetwork.isMasterClient)
            {
                OpenRoom();
                OnJoinedRoom();
                PhotonView pView = PhotonView.Get(this);
                pView.RPC("PUNCheckIfOtherPlayersJoinedBeforeMaster", PhotonTargets.Others);
            }
            else
            {
                UIManagerMain.Instance.panelFullScreenProgress.ShowProgress("Connecting");
            }
        }
	}

	/// <summary>
	/// Starts the connection flow. When already connected it calls OnConnectedToMaster itself, so
	/// the caller always ends up on the same path as a fresh connection; otherwise Photon raises
	/// that callback, or OnFailedToConnectToPhoton, later.
	/// </summary>
	public void Connect ()
	{
        print("Connect() / PhotonNetwork.connected = " + PhotonNetwork.connected);
		if (!PhotonNetwork.connected) {
			if (reconnectingToRoom) {
				UIManagerMain.Instance.panelFullScreenProgress.ShowProgress("Attempting to reconnect");
			} else {
				UIManagerMain.Instance.panelFullScreenProgress.ShowProgress("Connecting");
			}
			PhotonNetwork.ConnectUsingSettings(gameVersion);
		} else {
			OnConnectedToMaster ();
		}
	}

	/// <summary>
	/// Creates a room for an invited game. It is hidden, so random matchmaking never picks it and
	/// it is joined by name. Game speed is stored as "gs", and "open" is set to "true" so
	/// CheckIfCanJoinRoom admits joiners. A null name lets the server choose one.
	/// </summary>
	public void CreateSpecificRoom ()
	{
		UIManagerMain.Instance.panelFullScreenProgress.ShowProgress("Creating game");
		RoomOptions roomOptions = new RoomOptions();
        Hashtable roomProps = new Hashtable();
        roomProps.Add("gs", (int) GlobalSettings.gameSpeed);
        roomProps.Add("open", "true");
        roomOptions.CustomRoomProperties = roomProps;
		roomOptions.IsVisible = false;
		roomOptions.MaxPlayers = 4;
		PhotonNetwork.CreateRoom(null, roomOptions, null);
	}

	/// <summary>
	/// Joins by name; Photon answers with OnJoinedRoom or OnPhotonJoinRoomFailed. Used for invites
	/// and, with lastJoinedRoom, for rejoining.
	/// </summary>
	public void JoinSpecificRoom (string _roomName)
	{
        print("JoinSpecificRoom / _roomName = " + _roomName);
		PhotonNetwork.JoinRoom (_roomName);
		if (reconnectingToRoom) {
			UIManagerMain.Instance.panelFullScreenProgress.ShowProgress("Attempting to reconnect to game");
		} else {
			UIManagerMain.Instance.panelFullScreenProgress.ShowProgress("Connecting to game");
		}
	}

	/// <summary>
	/// Clears any invite id so OnJoinedRoom has no invite to delete, then asks for any visible room
	/// whose "gs" equals this client's speed, with no filter on room size (0). When none exists,
	/// OnPhotonRandomJoinFailed creates one.
	/// </summary>
	public void JoinRandomRoom ()
	{
        GlobalSettings.gameIdFromInviteJoined = string.Empty;
         Hashtable gameProperties = new Hashtable();
        gameProperties.Add("gs", (int) GlobalSettings.gameSpeed);
        PhotonNetwork.JoinRandomRoom(gameProperties, 0);
	}
    
	/// <summary>
	/// Creates a visible four-seat room. Listing "gs" in CustomRoomPropertiesForLobby lets the
	/// JoinRandomRoom filter of other clients match on game speed.
	/// </summary>
	public void CreateRandomRoom ()
	{
        RoomOptions roomOptions = new RoomOptions();
        roomOptions.CustomRoomPropertiesForLobby = new string[] {"gs"};
        Hashtable roomProps = new Hashtable();
        roomProps.Add("gs", (int) GlobalSettings.gameSpeed);
        roomOptions.CustomRoomProperties = roomProps;
		roomOptions.IsVisible = true;
		roomOptions.MaxPlayers = 4;
		PhotonNetwork.CreateRoom(null, roomOptions, null);
	}

	/// <summary>
	/// Starts a rejoin after the connection dropped mid-game. All tweens and the coroutines on the
	/// game managers are stopped first, so animations, timers and waits from before the drop cannot
	/// act on the table while it is rebuilt from the sync data. Setting reconnectingToRoom before
	/// Connect makes OnConnectedToMaster rejoin lastJoinedRoom and makes the RPC handlers ignore
	/// moves until PUNPlayerSynced.
	/// </summary>
	public void ReconnectToRoom ()
	{
		// false: tweens are killed without jumping to their end values.
		DOTween.KillAll (false);

		// Stop all coroutines
		StopAllCoroutines ();
		DeckManager.Instance.StopAllCoroutines ();
		GameManager.Instance.StopAllCoroutines ();
		UIPanelGameplay.Instance.StopAllCoroutines ();
		PlayerManager.Instance.localPlayer.StopAllCoroutines();
		CharlestonManager.Instance.StopAllCoroutines();
		PlayerManager.Instance.StopAllCoroutines ();

		PlayerManager.Instance.localPlayer.DisconnectedFromMultiplayer ();
		reconnectingToRoom = true;
		Connect ();
	}

	/// <summary>
	/// Used when joining is refused or rejoining is not possible; the local player is marked
	/// disconnected before the error panel opens.
	/// </summary>
	public void ShowErrorWithQuit (string _title, string _error)
	{
		PlayerManager.Instance.localPlayer.DisconnectedFromMultiplayer();
		UIManagerMain.Instance.panelMultiplayerError.Show(_title, _error, true, false, 0.4f);
	}

	/// <summary>
	/// These lookups return the first matching player, or null when none matches. Seat lookups
	/// compare against the int value of SeatPosition, which is how seats travel in the RPCs.
	/// </summary>
	private Player GetPlayerFromId (int _playerId)
	{
		return PlayerManager.Instance.players.FirstOrDefault (p => p.playerId == _playerId);
	}

	private Player GetPlayerFromSeat (int _seatPosition)
	{
		return PlayerManager.Instance.players.FirstOrDefault (p => (int) p.seat.seatPosition == _seatPosition);
	}

	private Player GetPlayerFromName (string _name)
	{
		return PlayerManager.Instance.players.FirstOrDefault(p => p.playerName == _name);
	}

	/// <summary>
	/// Master-only start of a game with computer players. A fresh random turnId tags this round.
	/// The waiting coroutine is started before the RPC goes out; StartCoroutine runs it up to its
	/// first yield, so nResponsesInTurn is already zero when the first reply can arrive. Once every
	/// other human has replied, or after 10 seconds, the master moves all clients into seat
	/// positioning: with a dice roll for a new game, without one on play again.
	/// </summary>
	public void BroadcastNpcPlayerAssignment (int[] playerIds)
	{
		turnId = Random.Range(int.MinValue, int.MaxValue);
		if (GlobalSettings.playAgain)
        {
		    StartCoroutine(WaitForResponsesBeforeAction(() => {
			    GameManager.Instance.SetGameState(GameState.SeatPositioningNoDiceRoll, true);
		    }, 10, false));
        }
        else
        {
		    StartCoroutine(WaitForResponsesBeforeAction(() => {
			    GameManager.Instance.SetGameState(GameState.DiceRollSeatPositioning, true);
		    }, 10, false));
        }
		PhotonView pView = PhotonView.Get(this);
		pView.RPC("PUNAssignNpcPlayers", PhotonTargets.Others, playerIds, turnId);
	}

	/// <summary>
	/// Polls each frame until nResponsesInTurn reaches the active player count minus one, because
	/// the master does not reply to itself, or until the time runs out. The count is read again
	/// each frame, so a player dropping mid-wait lowers the target. The action runs in both cases;
	/// a shortfall is only logged. Example: three humans and one computer player give a target of
	/// 2; if one guest disconnects, the target falls to 1.
	/// </summary>
	private IEnumerator WaitForResponsesBeforeAction (System.Action _action, float _timeToWait, bool _shouldShowTimer)
	{
		nResponsesInTurn = 0;

		float timer = _timeToWait;
		int activePlayerCount = GetActivePlayerCount();
		while (nResponsesInTurn < activePlayerCount-1 && timer > 0) {
			yield return new WaitForEndOfFrame ();
			timer -= Time.deltaTime;
			activePlayerCount = GetActivePlayerCount();
		}

		if (nResponsesInTurn < activePlayerCount-1) {
			Debug.Log ("Only received " + nResponsesInTurn + " for turn: " + turnId);
		} else {
			Debug.Log ("Got all responses");
		}
		_action.Invoke ();
	}

	/// <summary>
	/// Counts humans who are still connected. Computer players and disconnected players are left
	/// out of every vote and reply target.
	/// </summary>
	private int GetActivePlayerCount ()
	{
		return PlayerManager.Instance.players.Where(p => !p.isNpc && !p.disconnectedFromMultiplayer).Count();
	}

	/// <summary>
	/// Master-only. Gathers the ids of seats already initiated and tells every client, the master
	/// included, to assign the newcomer. The list goes along so that a client which has not yet
	/// seen the earlier players can assign them first.
	/// </summary>
	private void AssignPlayer (PhotonPlayer _photonPlayer)
	{
		print ("AssignPlayer / _photonPlayer = " + _photonPlayer);
		int seatNr = 0;
		List<int> playerIdsCurrentlyInRoom = new List<int>();
		for (seatNr = 0; seatNr < PlayerManager.Instance.players.Length; seatNr++) {
			if (PlayerManager.Instance.players [seatNr].isInitiated) {
				playerIdsCurrentlyInRoom.Add (PlayerManager.Instance.players [seatNr].playerId);
			}
		}

		PhotonView pView = PhotonView.Get(this);
		pView.RPC("PUNAssignOnlinePlayer", PhotonTargets.All, _photonPlayer, playerIdsCurrentlyInRoom.ToArray());
	}

	/// <summary>
	/// Frees a seat taken before the game started. It marks the seat not initiated, resets its
	/// button and overwrites its id and name, so later lookups by the leaving player's id or
	/// nickname no longer find it.
	/// </summary>
	private void DeassignPlayer (Player player)
	{
		Debug.Log("DeassignPlayer() " + player.playerName);
		player.isInitiated = false;
        if (player.playerButton)
        {
            player.playerButton.InitButton();
        }
		player.playerId = int.MaxValue;
		player.playerName = string.Empty;
		UIManagerMain.Instance.panelGameplay.PlayerLeft();
	}

	public void Disconnect ()
	{
		PhotonNetwork.Disconnect();
	}
	#endregion
	#region Sync methods
	/// <summary>
	/// Runs on every client when a turn starts. Each frame it looks for a player flagged
	/// awaitingSync. While one exists, the master sends the table state once; syncStarted guards
	/// this until PUNPlayerSynced clears it. When no flagged player remains, the action runs, one
	/// second later if a sync took place, which gives the returning client time to finish
	/// rebuilding.
	/// </summary>
	private IEnumerator WaitForPlayerToSync (System.Action _actionAfterSync)
	{
		bool playerNeedsSync = true;
		bool syncedPlayer = false;
		while (playerNeedsSync) {
			Player playerNeedingSync = PlayerManager.Instance.players.FirstOrDefault (player => player.awaitingSync == true);
			if (playerNeedingSync == null) {
				playerNeedsSync = false;
			} else {
				if (PhotonNetwork.isMasterClient && !syncStarted) {
					Debug.Log("playerNeedingSync != null - Starting sync");
					Debug.Log ("PhotonNetwork.isMasterClient && !syncStarted");
					SendGameDataForSync ();
				}
				syncedPlayer = true;
				yield return new WaitForEndOfFrame ();
			}
		}
		if (syncedPlayer) {
			yield return new WaitForSeconds(1);
		}
		_actionAfterSync.Invoke ();
	}

	/// <summary>
	/// Turns the master's table into strings. Each player is written as seat name, '^', the hand
	/// tile ids joined with '^', then '*' and the ids of called set tiles if there are any, and
	/// finally '?' to end the player. Example: hand tiles 3 and 7 with set tile 12 give the seat
	/// name followed by "^3^7*12?". Discards and the undealt wall are plain '^'-joined id lists.
	/// The pending turn recorded by PUNStartNextTurn goes along, so the returning player starts
	/// that same turn.
	/// </summary>
	private void SendGameDataForSync ()
	{
		// Set first so the per-frame loop in WaitForPlayerToSync does not send the data again on
		// the next frame.
		syncStarted = true;
		Debug.Log ("SendGameDataForSync called");
		string syncStatus = string.Empty;
		int nrPlayer = 0;
		foreach (Player player in PlayerManager.Instance.players)
		{
			// Send seat id
			syncStatus += player.seat.seatPosition.ToString() + "^";
			// Send hand tiles
			int nrTile = 0;
			foreach (Tile tile in player.rack.tiles)
			{
				syncStatus += tile.tileId;
				if (nrTile < player.rack.tiles.Count-1) {
					syncStatus += "^";
				}
				nrTile++;
			}
			// Send called tiles
			if (player.rack.setTiles.Count > 0) {
				syncStatus += "*";
				nrTile = 0;
				foreach (Tile tile in player.rack.setTiles)
				{
					syncStatus += tile.tileId;
					if (nrTile < player.rack.setTiles.Count-1) {
						syncStatus += "^";
					}
					nrTile++;
				}
			}

			// Player separator
			syncStatus += "?";
			nrPlayer++;
		}
		string discardedTiles = string.Empty;
		int nrTileDiscarded = 0;
		foreach (Tile tileDiscarded in DeckManager.Instance.discardedTiles)
		{
			discardedTiles += tileDiscarded.tileId;
			if (nrTileDiscarded < DeckManager.Instance.discardedTiles.Count-1) {
				discardedTiles += "^";
			}
			nrTileDiscarded++;
		}

		string restOfTiles = string.Empty;
		nrTileDiscarded = 0;
		foreach (Tile tileLeft in DeckManager.Instance.tilesToBeDealt)
		{
			restOfTiles += tileLeft.tileId;
			if (nrTileDiscarded < DeckManager.Instance.tilesToBeDealt.Count-1) {
				restOfTiles += "^";
			}
			nrTileDiscarded++;
		}

		Debug.Log("----SendGameDataForSync: " + resyncShouldPickupTileFromWall);

		PhotonView pView = PhotonView.Get(this);
		pView.RPC("PUNSyncReconnectedPlayer", PhotonTargets.Others, syncStatus, discardedTiles, restOfTiles, resyncCompleteActionType, resyncNextPlayersTurn, resyncShouldPickupTileFromWall);
	}
	#endregion
	#region Update & shortcuts
	private void Update ()
	{
		if (UIManagerMain.Instance.CanUseGameShortcutKeys())
        {
			if (Input.GetKeyDown(KeyCode.T)) {
				PlayerManager.Instance.players[0].winningHand = HandManager.Instance.hands[Random.Range(0, HandManager.Instance.hands.Count)];
				PlayerManager.Instance.localPlayer.CallMahJongg(PlayerManager.Instance.players[0], true);
			}
			if (Input.GetKeyDown(KeyCode.Y)) {
				PlayerManager.Instance.players[1].winningHand = HandManager.Instance.hands[Random.Range(0, HandManager.Instance.hands.Count)];
				PlayerManager.Instance.localPlayer.CallMahJongg(PlayerManager.Instance.players[1], true);
			}
			if (Input.GetKeyDown(KeyCode.U)) {
				PlayerManager.Instance.players[2].winningHand = HandManager.Instance.hands[Random.Range(0, HandManager.Instance.hands.Count)];
				PlayerManager.Instance.localPlayer.CallMahJongg(PlayerManager.Instance.players[2], true);
			}
			if (Input.GetKeyDown(KeyCode.I)) {
				PlayerManager.Instance.players[3].winningHand = HandManager.Instance.hands[Random.Range(0, HandManager.Instance.hands.Count)];
				PlayerManager.Instance.localPlayer.CallMahJongg(PlayerManager.Instance.players[3], true);
			}
			if (Input.GetKeyDown(KeyCode.D) && !GlobalSettings.isSingleplayer) {
				if (PhotonNetwork.connected) {
                    print("Disconnect()");
					Disconnect ();
				} else {
                    print("ReconnectToRoom()");
					// Rejoining only applies mid-game; in the lobby, during setup or seat
					// positioning, or after game over, the player is sent out instead. The same
					// state test guards OnConnectionFail and OnApplicationPause.
					if (GameManager.Instance.gameState != GameState.Default && GameManager.Instance.gameState != GameState.GameSetup && 
						GameManager.Instance.gameState != GameState.SeatPositioning && GameManager.Instance.gameState != GameState.SeatPositioningNoDiceRoll &&
                        GameManager.Instance.gameState != GameState.DiceRollSeatPositioning && GameManager.Instance.gameState != GameState.GameOver) {
						ReconnectToRoom ();
					} else {
						ShowErrorWithQuit ("Connection error", "Could not reconnect you to the current game.");
					}
				}
			}
			if (Input.GetKeyDown(KeyCode.S))
			{
				DeckManager.Instance.SortDiscardedTiles();
			}
		}
	}
	#endregion

	/// <summary>
	/// Runs after WaitForPlayerToSync on clients that were not rejoining. _nextPlayersTurn is a
	/// seat value, not a player id, and the turn is skipped once the game is over.
	/// </summary>
	public void StartNextTurnAfterSync (int _nextPlayersTurn, bool _shouldPickupFromWall)
	{
		if (GameManager.Instance.gameState == GameState.GameOver) {
			return;
		}
		Player nextPlayer = GetPlayerFromSeat(_nextPlayersTurn);
		nextPlayer.CheckIfShouldBeReplacedByBot ();
		PlayerManager.Instance.StartNextTurn (_nextPlayersTurn, _shouldPickupFromWall, false);
	}

    /// <summary>
    /// The room stores game speed as an int under "gs"; a joining client takes the room's value in
    /// place of its own setting.
    /// </summary>
    private void SetGameSpeedFromRoomOptions()
    {
        Hashtable roomProps = PhotonNetwork.room.CustomProperties;
        if (roomProps.ContainsKey("gs"))
        {
            GlobalSettings.gameSpeed = (GameSpeed) roomProps["gs"];
        }
    }

	#region Multiplayer RPCs
	#region Game State, room and assignments
	/// <summary>
	/// Applies a state chosen by the master. It is ignored while rejoining, because
	/// PUNSyncReconnectedPlayer sets the state itself.
	/// </summary>
	[PunRPC]
	public void PUNSetGameState (GameState _gameState)
	{
		if (reconnectingToRoom) {
			return;
		}
		GameManager.Instance.SetGameState(_gameState, false);
	}

	/// <summary>
	/// Counts one vote per call for the given state, and every client keeps the tally. Only the
	/// first vote for a state starts the master's wait. The coroutine is started by name so that
	/// the string form of StopCoroutine can first cancel an earlier wait for another state.
	/// </summary>
	[PunRPC]
	public void PUNVoteToChangeState (GameState _gameState)
	{
		if (nGameStateChangeResponses.ContainsKey(_gameState)) {
			nGameStateChangeResponses[_gameState]++;
		} else {
			nGameStateChangeResponses.Add(_gameState, 1);
			if (PhotonNetwork.isMasterClient) {
				StopCoroutine("WaitForAllStateChangeVotes");
				StartCoroutine("WaitForAllStateChangeVotes", _gameState);
			}
		}
	}

	/// <summary>
	/// Checks every 0.2 seconds until the votes for this state reach the active human count, which
	/// here includes the master, then sets the state on all clients. Example: with three humans
	/// connected the third vote releases it; if one leaves, two votes are enough.
	/// </summary>
	private IEnumerator WaitForAllStateChangeVotes (GameState _nextGameState)
	{
		int activePlayerCount = GetActivePlayerCount();
		while (nGameStateChangeResponses[_nextGameState] < activePlayerCount) {
			yield return new WaitForSeconds(0.2f);
			activePlayerCount = GetActivePlayerCount();
		}
		PhotonView pView = PhotonView.Get(this);
		pView.RPC("PUNSetGameState", PhotonTargets.All, _nextGameState);
	}
	
	/// <summary>
	/// Records who is in the room. On the master it then locks the room: hidden from matchmaking,
	/// capped at the current number of players, and "open" set to "false" so that
	/// CheckIfCanJoinRoom turns away anyone still arriving.
	/// </summary>
	public void CloseRoom ()
	{
		List<string> idsInRoom = new List<string>();
		foreach (PhotonPlayer player in PhotonNetwork.playerList)
		{
			idsInRoom.Add(player.UserId);
		}
		playerIdsInRoom = idsInRoom.ToArray();

		if (PhotonNetwork.isMasterClient) {
			PhotonNetwork.room.IsVisible = false;
			PhotonNetwork.room.MaxPlayers = (byte) PhotonNetwork.playerList.Length;
            Hashtable roomProps = PhotonNetwork.room.CustomProperties;
            if (roomProps.ContainsKey("open"))
            {
                roomProps["open"] = "false";
            }
            else
            {
              roomProps.Add("open", "false");  
            }
            PhotonNetwork.room.SetCustomProperties(roomProps, null, false);
        }
	}
    
    /// <summary>
    /// Master-only reopening on play again. Quick-match rooms become visible again and four seats
    /// are allowed.
    /// </summary>
    public void OpenRoom ()
	{
		if (PhotonNetwork.isMasterClient) {
            if (GlobalSettings.multiplayerGameType == MultiplayerGameType.QuickMatch)
            {
			    PhotonNetwork.room.IsVisible = true;
            }
			PhotonNetwork.room.MaxPlayers = 4;
            // Set open to false - even if we're opening it, this is to make sure we're starting with false
            Hashtable roomProps = PhotonNetwork.room.CustomProperties;
            if (roomProps.ContainsKey("open"))
            {
                roomProps["open"] = "false";
            }
            else
            {
              roomProps.Add("open", "false");  
            }
            PhotonNetwork.room.SetCustomProperties(roomProps, null, false);
		}
	}

	/// <summary>
	/// Forwards a seat-positioning dice result for the player with that id.
	/// </summary>
	[PunRPC]
	public void PUNRecievedRollResult (int _playerId, int _result)
	{
		if (reconnectingToRoom) {
			return;
		}
		Player player = GetPlayerFromId(_playerId);
		PlayerManager.Instance.ReceivedRollResult(player, _result, false);
	}

	[PunRPC]
	public void PUNAssignSeatPlayAgain (int _playerId, SeatPosition _seatPosition)
	{
		if (reconnectingToRoom) {
			return;
		}
        Player player = GetPlayerFromId(_playerId);
	}

	[PunRPC]
	public void PUNRollDiceForWallBreak (int _result)
	{
		if (reconnectingToRoom) {
			return;
		}
		DeckManager.Instance.ReceivedWallBreakRoll(_result, false);
	}

	[PunRPC]
	public void PUNSetShuffledTiles (int[] _shuffledTiles)
	{
		if (reconnectingToRoom) {
			return;
		}
		DeckManager.Instance.SetShuffledTiles(_shuffledTiles);
	}

	/// <summary>
	/// Runs on all clients. Any id in _otherPlayersInRoom that no local player holds yet is
	/// assigned as a remote player, using the Photon player with that ID, which brings late joiners
	/// up to date with earlier seats. The new player is assigned last, and counts as local only on
	/// its own client.
	/// </summary>
	[PunRPC]
	public void PUNAssignOnlinePlayer (PhotonPlayer _photonPlayer, int[] _otherPlayersInRoom)
	{
		bool assignLocal = _photonPlayer == PhotonNetwork.player;

		// First assign all the previously assigned players
		foreach (int photonPlayerId in _otherPlayersInRoom)
		{
			Debug.Log ("other player: " + photonPlayerId);
			var previouslyAssignedPlayer = PlayerManager.Instance.players.FirstOrDefault(p => p.playerId == photonPlayerId);
			if (previouslyAssignedPlayer == null) {
				Debug.Log ("previouslyAssignedPlayer == null " + photonPlayerId);
				var photonPlayer = PhotonNetwork.playerList.First(p => p.ID == photonPlayerId);
				PlayerManager.Instance.AssignPlayer(false, photonPlayer);
			}
		}

		print ("PUNAssignOnlinePlayer Howdy");
		// Now assign me!
		PlayerManager.Instance.AssignPlayer(assignLocal, _photonPlayer);
	}
	
	/// <summary>
	/// Assigns the computer players with display numbers counting from 1, takes over the master's
	/// turnId and replies with it. That reply counts toward WaitForResponsesBeforeAction on the
	/// master.
	/// </summary>
	[PunRPC]
	public void PUNAssignNpcPlayers (int[] _playerIds, int _turnId)
	{
		if (reconnectingToRoom) {
			return;
		}
		turnId = _turnId;
		int displayId = 0;
		foreach (int npcPlayerId in _playerIds)
		{
			displayId++;
			PlayerManager.Instance.AssignNpcMultiplayer(npcPlayerId, displayId);
		}

		PhotonView pView = PhotonView.Get(this);
		pView.RPC("PUNRespondingToTurn", PhotonTargets.MasterClient, _turnId);
	}

	/// <summary>
	/// Master side of the reply count. Replies tagged with another turnId are logged and not
	/// counted.
	/// </summary>
	[PunRPC]
	public void PUNRespondingToTurn (int _turnId)
	{
		if (_turnId == turnId) {
			nResponsesInTurn++;
		} else {
			Debug.LogError("Player out of sync");
		}
	}
	#endregion
	#region Charleston RPCs
	[PunRPC]
	public void PUNStartNextCharlestonRound (CharlestonState _charlestonState)
	{
		if (reconnectingToRoom) {
			return;
		}
		CharlestonManager.Instance.StartNextCharlestonRound(_charlestonState, false);
	}

	/// <summary>
	/// Turn start sent by the master. The turn's seat and wall-pickup choice are stored first, so
	/// that if a returning player is synced during the wait, SendGameDataForSync hands them the
	/// same turn. The turn itself starts only once no player is awaiting sync.
	/// </summary>
	[PunRPC]
	public void PUNStartNextTurn (int _forcedNextPlayer, bool _shouldPickupFromWall, int _turnId)
	{
		if (reconnectingToRoom) {
			return;
		}
		if (GameManager.Instance.gameState == GameState.GameOver) {
			return;
		}
		resyncCompleteActionType = ResyncCompleteActionType.StartNextTurn;
		resyncNextPlayersTurn = _forcedNextPlayer;
		resyncShouldPickupTileFromWall = _shouldPickupFromWall;
		turnId = _turnId;
		StartCoroutine ( WaitForPlayerToSync ( () => StartNextTurnAfterSync(_forcedNextPlayer, _shouldPickupFromWall) ));
	}

	[PunRPC]
	public void PUNRegisterCharlestonTurn (int _playerId, int[] _tilesPassed)
	{
		if (reconnectingToRoom) {
			return;
		}
		Player player = GetPlayerFromId(_playerId);
		player.SubmitTilesToPass (_tilesPassed, false);
	}

	/// <summary>
	/// Not gated by reconnectingToRoom, so it also runs on a client that is rejoining.
	/// </summary>
	[PunRPC]
	public void PUNPassCharlestonTiles ()
	{
		CharlestonManager.Instance.PassTiles ();
	}

	[PunRPC]
	public void PUNRegisterHandsReviewCompleteVote (int _playerId, bool _vote)
	{
		if (reconnectingToRoom) {
			return;
		}
		Player player = GetPlayerFromId(_playerId);
		CharlestonManager.Instance.SubmitHandsReviewCompleteVote (player, _vote, false);
	}

	[PunRPC]
	public void PUNRegisterSecondCharlestonVote (int _playerId, bool _vote)
	{
		if (reconnectingToRoom) {
			return;
		}
		Player player = GetPlayerFromId(_playerId);
		CharlestonManager.Instance.SubmitSecondCharlestonVote (player, _vote, false);
	}

	[PunRPC]
	public void PUNRegisterCourtesyPassTilesNumber (int _playerId, int _tilesToPass)
	{
		if (reconnectingToRoom) {
			return;
		}
		Player player = GetPlayerFromId(_playerId);
		CharlestonManager.Instance.SubmitCourtesyPassVote (player, _tilesToPass, false);
	}
	#endregion
	#region Gameplay RPCs
	/// <summary>
	/// Ignored while rejoining or after game over. The player and the tile are resolved from their
	/// ids on this client.
	/// </summary>
	[PunRPC]
	public void PUNDiscardTile (int _playerId, int _tileId)
	{
		if (reconnectingToRoom) {
			return;
		}
		if (GameManager.Instance.gameState == GameState.GameOver) {
			return;
		}
		Player player = GetPlayerFromId(_playerId);
		Tile tile = DeckManager.Instance.GetTileFromId(_tileId);
		player.rack.DiscardTile (tile, false);
	}

	[PunRPC]
	public void PUNRegisterTileCall (int _playerId, TileCallType _callType, SetType _setType, int _tilesForSet)
	{
		if (reconnectingToRoom) {
			return;
		}
		if (GameManager.Instance.gameState == GameState.GameOver) {
			return;
		}
		Player player = GetPlayerFromId(_playerId);
		player.MakeCall(_callType, _setType, _tilesForSet, false);
	}

	[PunRPC]
	public void PUNEndTileCallCountdown (int _calledPlayer)
	{
		if (reconnectingToRoom) {
			return;
		}
		if (GameManager.Instance.gameState == GameState.GameOver) {
			return;
		}
		DeckManager.Instance.EndTileCallCountdown(false, _calledPlayer);
	}

	/// <summary>
	/// _handIndex indexes HandManager.hands, so every client must hold the same hand list in the
	/// same order.
	/// </summary>
	[PunRPC]
	public void PUNCallMahJongg (int _playerId, int _handIndex, bool _finalTileFromCall)
	{
		Player player = GetPlayerFromId(_playerId);
		Debug.Log("PUNCallMahJongg: Player = " + _playerId + " -- Hand = " + _handIndex);
		player.winningHand = HandManager.Instance.hands[_handIndex];
        player.lastTileCameFromCall = _finalTileFromCall;
		player.CallMahJongg(player, false);
	}

	[PunRPC]
	public void PUNSubmitChat (string _message)
	{
		UIManagerMain.Instance.panelChat.RecieveMessage(_message);
	}

	[PunRPC]
	public void PUNReadyForNextTurn (int _calledPlayer, bool _shouldPickupFromWall)
	{
		if (reconnectingToRoom) {
			return;
		}
		PlayerManager.Instance.ReadyForNextTurn (_calledPlayer, _shouldPickupFromWall, false);
	}

	[PunRPC]
	public void PUNDefineJoker (int _tileBeingDefinedId, int _newTileId)
	{
		if (reconnectingToRoom) {
			return;
		}
		// If new tile is -1 it should revert to being a joker
		Tile tileBeingDefined = DeckManager.Instance.GetTileFromId(_tileBeingDefinedId);
		if (_newTileId == -1) {
			tileBeingDefined.UnDefineJoker();
		} else {
			Tile newTile = DeckManager.Instance.GetTileFromId(_newTileId);
			tileBeingDefined.DefineJoker(newTile);
		}
	}
	/// <summary>
	/// Defines a joker by value and suit rather than by another tile's id.
	/// </summary>
	[PunRPC]
	public void PUNDefineJoker (int _value, Suit _suit, int _tileBeingDefinedId)
	{
		if (reconnectingToRoom) {
			return;
		}
		Tile tileBeingDefined = DeckManager.Instance.GetTileFromId(_tileBeingDefinedId);
		tileBeingDefined.DefineJoker(_value, _suit);
	}
	
	/// <summary>
	/// Acts only on the client that is rejoining; other receivers ignore it. Parsing reverses
	/// SendGameDataForSync. It splits players on '?' and each player on '*' into a hand group and a
	/// called group. It then finds the seat whose name appears in the first group, strips the
	/// "name^" prefix, adds the hand ids to the rack and adds the called ids as a set. Example: a
	/// player segment ending in "^3^7*12" gives hand tiles 3 and 7 and called tile 12.
	/// </summary>
	[PunRPC]
	public void PUNSyncReconnectedPlayer (string _syncData, string _discardedTiles, string _deckTiles, ResyncCompleteActionType _resyncCompleteActionType, int _resyncNextPlayersTurn, bool _resyncShouldPickupTileFromWall)
	{
		Debug.Log ("PUNSyncReconnectedPlayer called");
		if (reconnectingToRoom) {
			GameManager.Instance.gameState = GameState.Playing;
			Debug.Log ("reconnectingToRoom");
			// Split player seats
			string[] playerTiles = _syncData.Split('?');
			// The text after the final '?' is an empty segment; it matches no seat and ends in the
			// warning branch.
			foreach (string playerData in playerTiles)
			{
				string[] tilesInSeat = playerData.Split('*');
				Player playerToAssignTo = null;
				// Get player seat from data
				foreach (SeatPosition seat in System.Enum.GetValues(typeof(SeatPosition)))
				{
					if (tilesInSeat[0].Contains(seat.ToString())) {
						playerToAssignTo = GetPlayerFromSeat((int)seat);
						Debug.Log (tilesInSeat[0]);
						tilesInSeat[0] = tilesInSeat[0].Replace(seat.ToString() + "^", string.Empty);
						Debug.Log (tilesInSeat[0]);
					}
				}
				if (playerToAssignTo != null)
				{
					// Clear tiles
					playerToAssignTo.seat.rack.tiles.Clear();
					playerToAssignTo.seat.rack.setTiles.Clear();

					// Assign in turns
					int groupIndex = 0;
					List<Tile> calledTiles = new List<Tile>();
					// groupIndex 0 is the hand. Called tiles from the later group are collected
					// and added as one set after the loop.
					foreach (string tilesData in tilesInSeat)
					{
						string[] tileIds = tilesData.Split('^');
						foreach (string tileId in tileIds)
						{
							if (groupIndex == 0) {
								playerToAssignTo.seat.rack.AddTileToRack(DeckManager.Instance.GetTileFromId(int.Parse(tileId)), false, false);
								// Hand tiles
							} else if (tilesInSeat.Length > 1 && tilesInSeat[1].Length > 0) {
								calledTiles.Add(DeckManager.Instance.GetTileFromId(int.Parse(tileId)));
							}
						}
						groupIndex++;
					}
					playerToAssignTo.AddTilesToSet(calledTiles);

				    // Sort and reposition tiles
				    playerToAssignTo.seat.rack.SortTiles(0.1f, false);
				} else {
					Debug.LogWarning("Couldn't find player to assign tiles to");
				}
			}
			// Handle discarded tiles and deal tiles
			string[] discardedTilesIds = _discardedTiles.Split ('^');
			DeckManager.Instance.discardedTiles.Clear();
			foreach (string tileId in discardedTilesIds)
			{
				if (tileId != null && tileId != string.Empty) {
					Tile tileToMove = DeckManager.Instance.GetTileFromId(int.Parse(tileId));
					tileToMove.transform.SetParent(DeckManager.Instance.discardedTilesContainer);
					tileToMove.transform.localPosition = Vector3.zero;
					DeckManager.Instance.discardedTiles.Add(tileToMove);
				}
			}
            DeckManager.Instance.SortDiscardedTiles();
			
			// Undealt tiles are moved under the post-deal deck position with their rotation reset,
			// and the remaining-tiles counter shows their count.
			string[] restOfTilesIds = _deckTiles.Split ('^');
			DeckManager.Instance.tilesToBeDealt.Clear();
			foreach (string tileId in restOfTilesIds)
			{
				if (tileId != null && tileId != string.Empty) {
					Tile tileToMove = DeckManager.Instance.GetTileFromId(int.Parse(tileId));
					tileToMove.transform.SetParent(DeckManager.Instance.positionForDeckPostDeal);
					tileToMove.transform.localPosition = Vector3.zero;
					tileToMove.transform.localRotation = Quaternion.Euler(Vector3.zero);
					DeckManager.Instance.tilesToBeDealt.Add(tileToMove);
				}
			}
			DeckManager.Instance.remainingTilesText.text = DeckManager.Instance.tilesToBeDealt.Count.ToString ();

			Debug.Log("Play has been synced");
			Debug.Log("----PUNSyncReconnectedPlayer: " + _resyncShouldPickupTileFromWall);
			PhotonView pView = PhotonView.Get (this);
			// Tells all clients this player is synced and echoes back the turn details it
			// received.
			pView.RPC("PUNPlayerSynced", PhotonTargets.All, PlayerManager.Instance.localPlayer.playerId, _resyncCompleteActionType, _resyncNextPlayersTurn, _resyncShouldPickupTileFromWall);
		}
	}

	/// <summary>
	/// Clears the sync state on every client: syncStarted, so the master can sync another returning
	/// player, reconnectingToRoom, and the player's disconnected mark. Only the rejoined client
	/// starts the turn itself, after a one-second delay; the others start it when their
	/// WaitForPlayerToSync loop ends.
	/// </summary>
	[PunRPC]
	public void PUNPlayerSynced (int _playerSynced, ResyncCompleteActionType actionType, int _nextPlayersTurn, bool _nextPlayerShouldPickupTile)
	{
		syncStarted = false;
		Player playerSynced = GetPlayerFromId(_playerSynced);
		playerSynced.ReconnectedToMultiplayer ();
		reconnectingToRoom = false;
		Debug.Log("PlayerSynced - whoop");
		UIManagerMain.Instance.panelFullScreenProgress.Hide();
		if (playerSynced == PlayerManager.Instance.localPlayer) {
			Debug.Log("Synced player is local");
			if (actionType == ResyncCompleteActionType.StartNextTurn) {
				Debug.Log("PUNPlayerSynced: " + _nextPlayerShouldPickupTile);
				StartCoroutine(StartTurnAfterDelay(_nextPlayersTurn, _nextPlayerShouldPickupTile));
			}
		}
    }
    
    /// <summary>
    /// Starts the turn only if the game has not ended during the delay.
    /// </summary>
    private IEnumerator StartTurnAfterDelay (int _nextPlayersTurn, bool _nextPlayerShouldPickupTile)
    {
			yield return new WaitForSeconds (1f);
			if (GameManager.Instance.gameState != GameState.GameOver) {
				Player nextPlayer = GetPlayerFromSeat(_nextPlayersTurn);
				nextPlayer.CheckIfShouldBeReplacedByBot ();
				PlayerManager.Instance.StartNextTurn (_nextPlayersTurn, _nextPlayerShouldPickupTile, false);
			}
    }
	#endregion // Gameplay RPCs
	#region Post game play RPCs
	/// <summary>
	/// Ignored while rejoining. The ids of thief, victim and both tiles are resolved locally before
	/// the steal panel replays the steal.
	/// </summary>
	[PunRPC]
	public void PUNStealJoker (int _playerTheifId, int _playerVictimId, int _tileStolen, int _tileReplacement)
	{
		if (reconnectingToRoom) {
			return;
		}
		UIManagerMain.Instance.panelStealJoker.StealFromRPC(GetPlayerFromId(_playerTheifId), GetPlayerFromId(_playerVictimId), DeckManager.Instance.GetTileFromId(_tileStolen), DeckManager.Instance.GetTileFromId(_tileReplacement));
	}

	[PunRPC]
	public void PUNPlayAgain (int _playerId, bool _shouldPlayAgain)
	{
		Player player = GetPlayerFromId(_playerId);
		GameManager.Instance.PlayAgain(player, _shouldPlayAgain, false);
	}

	/// <summary>
	/// Pairs ids and seats by index, so both arrays must have the same length; Dictionary.Add
	/// throws on a repeated player id.
	/// </summary>
	[PunRPC]
	public void PUNAssignSeatPositionsPlayAgain (int[] playerIds, SeatPosition[] _seatAssignments)
	{
		if (reconnectingToRoom) {
			return;
		}
		Debug.Log("PUNAssignSeatPositionsPlayAgain");
		Dictionary<int, SeatPosition> playerIdsWithSeat = new Dictionary<int, SeatPosition>();
		for (int i = 0; i < playerIds.Length; i++) {
			playerIdsWithSeat.Add(playerIds[i], _seatAssignments[i]);
		}

		PlayerManager.Instance.AssignSeatsPlayAgain (playerIdsWithSeat);
	}
	#endregion
	#region Problem solving
	/// <summary>
	/// Sent by the host on play again. A guest whose joinedANewGame is still false from Awake has
	/// not run OnJoinedRoom in this scene, so it asks the master to assign it and runs its own join
	/// logic now.
	/// </summary>
	[PunRPC]
	public void PUNCheckIfOtherPlayersJoinedBeforeMaster ()
	{
		if (!PhotonNetwork.isMasterClient) {
			// If still master, it means they joined before I arrived
			if (!GlobalSettings.joinedANewGame)
            {
                PhotonView pView = PhotonView.Get(this);
                pView.RPC("PUNAssignPlayerWhoConnectedBeforeMaster", PhotonTargets.MasterClient, PhotonNetwork.player);
			    OnJoinedRoom ();
            }
		}
	}

	/// <summary>
	/// Master side: treats the caller as if it had just connected.
	/// </summary>
	[PunRPC]
	public void PUNAssignPlayerWhoConnectedBeforeMaster (PhotonPlayer _photonPlayer)
	{
		OnPhotonPlayerConnected (_photonPlayer);
	}
	#endregion
	#endregion
	#region PhotonPunBehavior Override Methods
	/// <summary>
	/// Sets the nickname, which is how players are matched when they reconnect or leave. A normal
	/// connect shows the game menus or starts quick matchmaking. While rejoining, it goes straight
	/// back to lastJoinedRoom.
	/// </summary>
	public override void OnConnectedToMaster ()
	{
		Debug.Log("------ Connected to Master");
        PhotonNetwork.player.NickName = GlobalSettings.givenName;
		if (!reconnectingToRoom) {
			UIManagerMain.Instance.panelFullScreenProgress.Hide();
            if (GlobalSettings.multiplayerGameType != MultiplayerGameType.QuickMatch)
            {
                UIManagerMain.Instance.panelFromLeft.Show();
                UIManagerMain.Instance.panelMultiplayerNav.Show();
            }
            else
            {
                UIManagerMain.Instance.panelQuickMatchNav.JoinOrCreateRandomMatchGame();
            }
		} else {
            GlobalSettings.gameIdFromInviteJoined = string.Empty;
			JoinSpecificRoom(lastJoinedRoom);
		}
	}

	/// <summary>
	/// Create, connect and join failures all show feedback and return to the main menu after 3
	/// seconds.
	/// </summary>
	public override void OnPhotonCreateRoomFailed (object[] codeAndMsg)
	{
		UIManagerMain.Instance.panelFullScreenProgress.Hide();
		UIManagerMain.Instance.panelFeedback.ShowFeedback("Could not create new game. Returning to the main menu.");
		DOVirtual.DelayedCall(3f, () => GameManager.Instance.QuitGame());
	}

	public override void OnFailedToConnectToPhoton (DisconnectCause cause)
	{
		UIManagerMain.Instance.panelFullScreenProgress.Hide();
		UIManagerMain.Instance.panelFeedback.ShowFeedback("Could not connect to multiplayer. Returning to the main menu.");
		DOVirtual.DelayedCall(3f, () => GameManager.Instance.QuitGame());
	}

	public override void OnPhotonJoinRoomFailed (object[] codeAndMsg)
	{
		UIManagerMain.Instance.panelFullScreenProgress.Hide();
		UIManagerMain.Instance.panelFeedback.ShowFeedback("Failed to join game. Returning to the main menu.");
		DOVirtual.DelayedCall(3f, () => GameManager.Instance.QuitGame());
	}

	public override void OnDisconnectedFromPhoton ()
	{
		Debug.LogWarning("------ OnDisconnectedFromPhoton from Photon");
	}

	/// <summary>
	/// Guests try to rejoin when the drop happens mid-game. The host, and any guest outside play,
	/// return to the main menu.
	/// </summary>
	public override void OnConnectionFail (DisconnectCause cause)
	{
		Debug.LogWarning("------ OnConnectionFail from Photon: " + cause);
		if (!PhotonNetwork.isMasterClient) {
			if (GameManager.Instance.gameState != GameState.Default && GameManager.Instance.gameState != GameState.GameSetup &&
			    GameManager.Instance.gameState != GameState.SeatPositioning && GameManager.Instance.gameState != GameState.SeatPositioningNoDiceRoll &&
			    GameManager.Instance.gameState != GameState.DiceRollSeatPositioning && GameManager.Instance.gameState != GameState.GameOver) {
				ReconnectToRoom ();
			} else {
				UIManagerMain.Instance.panelFeedback.ShowFeedback("Connection failed. Returning to the main menu.");
				DOVirtual.DelayedCall(3f, () => GameManager.Instance.QuitGame());
			}
		} else {
			UIManagerMain.Instance.panelFeedback.ShowFeedback("Connection failed. Returning to the main menu.");
			DOVirtual.DelayedCall(3f, () => GameManager.Instance.QuitGame());
		}
	}
    
	/// <summary>
	/// Reached when JoinRandomRoom finds no room with the same speed; a new visible room is created
	/// for others to find.
	/// </summary>
	public override void OnPhotonRandomJoinFailed( object[] codeAndMsg)
	{
		UIManagerMain.Instance.panelFullScreenProgress.ShowProgress("No open tables found.\nCreating new game.");
		CreateRandomRoom();
	}

	/// <summary>
	/// Returns false only when the room's "open" property is the string "false", unless this is the
	/// master on play again. Rooms without the key, such as those from CreateRandomRoom, always
	/// admit.
	/// </summary>
	private bool CheckIfCanJoinRoom ()
	{
		bool shouldJoin = true;
		if (PhotonNetwork.isMasterClient && GlobalSettings.playAgain) {
			shouldJoin = true;
		} else {
            Hashtable roomProps = PhotonNetwork.room.CustomProperties;
            if (roomProps.ContainsKey("open"))
            {
                Debug.Log("contains key open");
                if ((roomProps["open"] as string) == "false")
                {
                    shouldJoin = false;
                    Debug.Log("open is false");
                }
            }
        }
		return shouldJoin;
	}

	/// <summary>
	/// Shared by new joins, the host's own play-again restart and the rejoin path. A first join
	/// checks that the room is open and remembers its name for rejoining. The master then assigns
	/// itself a seat; a guest clears the menus and plays the intro camera while the master's
	/// AssignPlayer RPC seats it. A rejoin only shows a waiting message, and the state arrives with
	/// the next turn.
	/// </summary>
	public override void OnJoinedRoom ()
	{
        Debug.Log("----Joined the room: " + PhotonNetwork.room.Name + "\nPlayers in room: " + PhotonNetwork.room.PlayerCount);
        GlobalSettings.joinedANewGame = true;
        SetGameSpeedFromRoomOptions();
		if (!reconnectingToRoom) {
			UIManagerMain.Instance.panelFullScreenProgress.Hide();
			if (CheckIfCanJoinRoom()) {
				UIManagerMain.Instance.panelGameplay.ConnectedToMasterServer ();
				lastJoinedRoom = PhotonNetwork.room.Name;
				if (PhotonNetwork.isMasterClient) {
                    AssignPlayer(PhotonNetwork.player);
				} else {
                    GlobalSettings.newGameSettingsCompleted = true;
                    UIManagerMain.Instance.panelGrayMenuBlocker.Hide();
					UIManagerMain.Instance.panelFromLeft.Hide();
                    UIManagerMain.Instance.panelInviteFriends.Hide();
					UIManagerMain.Instance.panelMultiplayerNav.Hide();
                    UIManagerMain.Instance.panelQuickMatchNav.Hide();
                    CameraManager.Instance.IntroCamera(() => MPGuestCamAnimComplete());
				}
                // A game joined from an invite removes that invite; the result of the call is not
                // used.
                if (!string.IsNullOrEmpty(GlobalSettings.gameIdFromInviteJoined))
                {
                    PlayFabManager.Instance.DeleteGameInvite(GlobalSettings.gameIdFromInviteJoined, (success) =>
                    {

                    });
                }
                // Saved after joining so that a later departure of this player can be recognised
                // as the host leaving.
                SaveMasterClientReference();
                if (GlobalSettings.playAgain) {
                    CameraManager.Instance.IntroCamera(() => GameManager.Instance.OnMPCameraIntroCompletEvent());
                }
			} else {
				ShowErrorWithQuit("Could not join", "Game already progress, please join another game");
			}
		} else {
			UIManagerMain.Instance.panelFullScreenProgress.ShowProgress("Connected<br><br>Waiting for the next turn before you can resume.");
			Debug.Log("Reconnected to room");
		}
	}

	/// <summary>
	/// Keeps the master present at join time; nothing here refreshes it if Photon later picks
	/// another master.
	/// </summary>
	private void SaveMasterClientReference ()
	{
		foreach (PhotonPlayer photonPlayer in PhotonNetwork.playerList)
		{
			if (photonPlayer.IsMasterClient) {
				masterClient = photonPlayer;
				Debug.Log("Master: " + masterClient.ID);
			}
		}
	}

	private void MPGuestCamAnimComplete ()
	{
		if (!GlobalSettings.isSingleplayer) {
			UIManagerMain.Instance.panelGameplay.AnimInPlayerButtons();
			UIManagerMain.Instance.panelGameplay.ShowMultiplayerUI();
		}
	}

	/// <summary>
	/// Players are matched by nickname. An unknown name is a new player, seated by the master while
	/// the room is open. A known name is a returning player, flagged awaitingSync so that the next
	/// turn start waits for the master to sync them.
	/// </summary>
	public override void OnPhotonPlayerConnected( PhotonPlayer other  )
	{
		Debug.Log("----Another player joined the room: " + PhotonNetwork.room.Name + "\nPlayers in room: " + PhotonNetwork.room.PlayerCount);

		Player player = GetPlayerFromName(other.NickName);
		if (player == null) {
			// It's a new player
            if (CheckIfCanJoinRoom() && PhotonNetwork.isMasterClient) {
				AssignPlayer(other);
			}
		} else {
			player.awaitingSync = true;
		}
	}

	/// <summary>
	/// If the host left, everyone quits. Otherwise the seat is freed when the game has not started.
	/// During play the player is only marked disconnected, which removes them from vote and reply
	/// counts and keeps their seat for a return.
	/// </summary>
	public override void OnPhotonPlayerDisconnected (PhotonPlayer otherPlayer)
	{
		// Debug log
        Debug.Log("OnPhotonPlayerDisconnected / Player: " + otherPlayer.NickName + " left the game");
		// First check if it was our master, if so, make everyone leave the game
		if (otherPlayer.UserId == masterClient.UserId) {
			UIManagerMain.Instance.panelFeedback.ShowFeedback("The host left the game. Returning to the main menu.");
			DOVirtual.DelayedCall(3f, () => GameManager.Instance.QuitGame());
		} else {
			// Find player who left
			Player playerWhoLeft = GetPlayerFromName(otherPlayer.NickName);
			if (playerWhoLeft != null)
            {
                if (GameManager.Instance.gameState == GameState.Default)
                {
                    DeassignPlayer(playerWhoLeft);
                    UIManagerMain.Instance.panelFeedback.ShowFeedback(otherPlayer.NickName + " left the game.");
                }
                else
                 {
				    playerWhoLeft.DisconnectedFromMultiplayer();
				    UIManagerMain.Instance.panelFeedback.ShowFeedback(otherPlayer.NickName + " left the game.<br><br>They have 30 seconds to return before being replaced by a Birdie Bot.");
                }
			} else {
				Debug.Log("Couldn't find player to show disconnect indicator");
			}
		}
	}

    /// <summary>
    /// Guests disconnect when the app pauses. On resume they rejoin if a game is in play, and quit
    /// otherwise. The host stays connected while paused and, on resume, quits only if the
    /// connection was lost.
    /// </summary>
    private void OnApplicationPause (bool _isPaused)
    {
		if (!GlobalSettings.isSingleplayer) {
			if (!PhotonNetwork.isMasterClient) {
				// This is a visitor, when app is closed, should quit
				if (_isPaused) {
					Disconnect();
				} else {
					if (GameManager.Instance.gameState != GameState.Default && GameManager.Instance.gameState != GameState.GameSetup &&
						GameManager.Instance.gameState != GameState.SeatPositioning && GameManager.Instance.gameState != GameState.SeatPositioningNoDiceRoll &&
						GameManager.Instance.gameState != GameState.DiceRollSeatPositioning && GameManager.Instance.gameState != GameState.GameOver) {
						ReconnectToRoom ();
					} else {
						UIManagerMain.Instance.panelFeedback.ShowFeedback("Connection error.<br>Could not reconnect you to the current game.");
						DOVirtual.DelayedCall(3f, () => GameManager.Instance.QuitGame());
					}
				}
			} else if (!PhotonNetwork.connectedAndReady) {
				UIManagerMain.Instance.panelFeedback.ShowFeedback("Connection error.<br>Could not reconnect you to the current game.");
				DOVirtual.DelayedCall(3f, () => GameManager.Instance.QuitGame());
			}
		}
	}
	#endregion
}

/*
 * Manages one seat's participant in a four-seat mah jongg table, whether a local human, a remote
 * network player or a bot, and drives its turn, Charleston passing, tile calls and mahjongg
 * checks. Game managers call public methods such as InitPlayer, SetSeatPosition, StartTurn,
 * StartChoosingTilesToPass and CheckIfCouldCallTile. The player then acts through its rack and UI
 * buttons, or through timed coroutines for bots and disconnected players. In multiplayer,
 * decisions go out as Photon RPCs on the MultiplayerManager view, and only the master client (or a
 * single-player game) drives bots and disconnected seats. The local player's own Update handles
 * mouse input for selecting, passing and reordering tiles, and re-checks for mahjongg about once
 * per second during its turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using DG.Tweening;

public class Player : MonoBehaviour {

    /// <summary>
    /// Starts at int.MaxValue until InitPlayer assigns a network ID or bot ID; RPCs such as
    /// PUNRegisterTileCall and PUNRegisterCharlestonTurn identify the player by this value.
    /// </summary>
    public int playerId = int.MaxValue;
    public string playFabId = string.Empty;
    public string playerName;
	public bool isNpc;
    public int npcBotIndex;
    public bool isInitiated;
    public UIButtonPlayer playerButton;
    public int diceRoll;
    public bool awaitingSync;

    /// <summary>
    /// Set by SetSeatPosition, which also sets rack to this seat's rack, so most methods below need
    /// SetSeatPosition to have run first.
    /// </summary>
    public Seat seat;
    public Rack rack;
    private int m_BotIndex;
    public int npcTargetHandIndex;
    public SimpleTile[] npcTargetHand;

    // Discard info
    public Hand winningHand;

    // Charleston info
    public int nCharlestonTilesToPass;
    public string secondCharlestonVote;
    public string courtesyPassVote;

    public PlayAgainStatus playAgainStatus;

    public bool disconnectedFromMultiplayer;

    /// <summary>
    /// Distance along the rack's local x axis that a pressed tile must move before the press counts
    /// as a drag rather than a tap.
    /// </summary>
    const float dragThreshold = 0.05f;
    /// <summary>
    /// Screen-space position of the touched tile at mouse down; only its z (depth) is reused so
    /// cursor positions map back to the tile's depth in the world.
    /// </summary>
    Vector3 screenPoint = Vector3.zero;
    /// <summary>
    /// World-space gap between the touched tile and the cursor at mouse down, added back while
    /// dragging so the tile does not jump to the cursor.
    /// </summary>
    Vector3 offset = Vector3.zero;
    public ScreenPosition screenPosition;

    public UIScoreOperation uiScoreOperationElement;
    private bool choosingTilesToPass = false;
    private bool dragStarted = false; 										// did the player drag a tile

    /// <summary>
    /// Local x position of the tile when pressed, compared against the dragged x to decide whether
    /// the drag threshold has been passed.
    /// </summary>
    private float mouseDownPosX; 											// Position of mouse x when clicking down
    private bool definingJoker = false;
    /// <summary>
    /// Size of the set the latest discard could complete, counting the discard itself; written by
    /// CheckIfCouldCallTile and reset to zero in EndTurn.
    /// </summary>
    private int nTilesInCalledSet;
    /// <summary>
    /// Sent with the mahjongg RPC; set true by AddTileFromCall and false when a tile is drawn from
    /// the wall.
    /// </summary>
    public bool lastTileCameFromCall;

    /// <summary>
    /// Time.time at disconnection; CheckIfShouldBeReplacedByBot measures the 30 second
    /// bot-replacement wait from here.
    /// </summary>
    private float disconnectionTime;

    public bool myTurn;

    // PlayFab Info
    public int playFabFeathers;
    public int playFabPointsWon;
    public int playFabPointsLost;
    public string playFabAvatarImageId;
    public Dictionary<string, string> playFabOtherAccountInfo;
    public bool pulledPlayFabInfo;

    /// <summary>
    /// Accumulates frame time in Update so the local player's mahjongg check runs about once per
    /// second instead of every frame.
    /// </summary>
    float checkMahjonggTimer;

    /// <summary>
    /// Sets name, ID and avatar for one of three cases: the local player (registered in
    /// PlayerManager first so the check further down matches), a bot, or a remote Photon player.
    /// _playerId of -1 makes a bot request its ID from PlayerManager; _displayId of -1 leaves the
    /// bot name plain and uses bot avatar 1. Remote players get their PlayFab details through an
    /// asynchronous callback, while the local player's are filled in right away. diceRoll is reset
    /// to -1 and isInitiated set last.
    /// </summary>
    public void InitPlayer(bool _isLocalPlayer, bool _isNpc, PhotonPlayer _photonPlayer, int _playerId = -1, int _displayId = -1) {
        if (_isLocalPlayer) {
            PlayerManager.Instance.localPlayer = this;
            if (GlobalSettings.isSingleplayer) {
                playerName = "You";
            } else {
                playerName = GlobalSettings.givenName;
                playerId = _photonPlayer.ID;
            }
        } else if (_isNpc) {
            isNpc = true;
            playerName = "Birdie Bot";
            if (_displayId != -1) {
                playerName = playerName + " " + _displayId;
            }
            if (_playerId == -1) {
                PlayerManager.Instance.GetUserIdForNpc(this);
            } else { 
                playerId = _playerId;
            }
        } else if (_photonPlayer != null) {
            playerName = _photonPlayer.NickName;
            playerId = _photonPlayer.ID;
            // The lambda runs when the account lookup returns, possibly after InitPlayer has
            // finished, so the remote player's avatar can change later than the rest of the setup.
            PlayFabManager.Instance.GetOtherPlayerAccountInfo(this, (success, player) => {
                PopulatePlayFabInfo(success, player);

            });
        }

        playAgainStatus = PlayAgainStatus.Default;
		UIManagerMain.Instance.panelGameplay.FindButtonForPlayer(this);


        if (_isNpc) {
            // For example, _displayId 3 gives the name "Birdie Bot 3" and avatar "bot3"; -1 gives
            // "Birdie Bot" and "bot1".
            int botImageIndex = _displayId;
            if (botImageIndex == -1) {
                botImageIndex = 1;
            }
            playerButton.SetAvatarImage("bot" + botImageIndex);
        }

        if (PlayerManager.Instance.localPlayer == this) {
            PopulatePlayFabInfo(true, PlayerManager.Instance.localPlayer);
        }
            
        diceRoll = -1;

        isInitiated = true;
    }

    /// <summary>
    /// For the local player, copies the cached PlayFab values from PlayFabManager; for anyone else,
    /// uses whatever playFabAvatarImageId already holds. A null or empty avatar ID, or a failed
    /// lookup, falls back to "panda".
    /// </summary>
    public void PopulatePlayFabInfo(bool _success, Player _player) {
        if (_success) {
            // If local player use the local account info
            if (PlayerManager.Instance.localPlayer == this) {
                playFabAvatarImageId = PlayFabManager.Instance.localAvatarId;
                playFabPointsWon = PlayFabManager.Instance.localPointsWon;
                playFabPointsLost = PlayFabManager.Instance.localPointsLost;
                playFabFeathers = PlayFabManager.Instance.localFeathers;
            }

            // Default to panda if no avatar image id found
            if (playFabAvatarImageId == string.Empty || playFabAvatarImageId == null) {
                playFabAvatarImageId = "panda";
            }

            playerButton.SetAvatarImage(playFabAvatarImageId);
        } else {
            playerButton.SetAvatarImage("panda");
        }
    }

    /// <summary>
    /// Stores the dice result and shows it on the player's button; diceRoll stays -1 from
    /// InitPlayer until this is called.
    /// </summary>
    public void ReceivedRollResult(int _result) {
        diceRoll = _result;
        playerButton.ShowRollResult(_result);
    }

    /// <summary>
    /// Links this player to the seat at the given position and makes itself the owner of that
    /// seat's rack, so rack-level code can reach back to its player. First throws if no seat in
    /// PlayerManager has that position. The local player's position is saved in GlobalSettings.
    /// </summary>
    public void SetSeatPosition(SeatPosition _seatPosition) {
        
        seat = PlayerManager.Instance.seats.First(s => s.seatPosition == _seatPosition);
        rack = seat.rack;
        rack.owner = this;
        if (PlayerManager.Instance.localPlayer == this) {
            GlobalSettings.lastSeatPosition = _seatPosition;
        }
        playerButton.SetSeatPosition(_seatPosition);

    }

    /// <summary>
    /// Begins this player's turn unless the game has ended. A wall tile is drawn only when
    /// _shouldPickFromWall is set and at least one tile has been discarded; otherwise the end tile
    /// of the rack is selected for discard instead. Bots and disconnected players are driven by a
    /// coroutine only on the single-player or master client, so each one acts on exactly one
    /// machine. The local player then gets mahjongg and joker-swap checks.
    /// </summary>
    public void StartTurn(bool _shouldPickFromWall) {
        if (GameManager.Instance.gameState == GameState.GameOver) {
            return;
        }

        myTurn = true;
		Debug.Log("Start next turn: " + seat.seatPosition);

        if (_shouldPickFromWall && DeckManager.Instance.discardedTiles.Count > 0) {
			PickupTileFromWall();
        } else {
            rack.SelectEndTileForDiscard(0.6f);
        }

        // Checked again because drawing from an empty wall calls GameOver, and no coroutine should
        // start after that.
        if (GameManager.Instance.gameState != GameState.GameOver) {
            if (isNpc) { 
                if (GlobalSettings.isSingleplayer || PhotonNetwork.isMasterClient) {
                    StartCoroutine(NPCTurn());
                }
            }
            else if(disconnectedFromMultiplayer && PhotonNetwork.isMasterClient)
            {
                StartCoroutine(DisconnectedPlayerTurn());
            }
        }

		// If local player check if player can make hand
		if (PlayerManager.Instance.localPlayer == this)
        {
			Debug.Log ("StartTurn - Local player - about to check if hand has mahjongg");

            CheckIfHandHasMahjongg();
            CheckIfShouldShowStealJokerButtons();
        }
        
    }

    /// <summary>
    /// For every other seated player, shows the steal-joker button on their player button when the
    /// panel finds at least one of their exposed jokers this player could take. Passing this player
    /// as both sides checks its own exposed jokers and toggles the swap button.
    /// </summary>
    public void CheckIfShouldShowStealJokerButtons()
    {
        foreach(Player seatPlayer in PlayerManager.Instance.players)
        {
            if(seatPlayer != this)
            {
                Tile[] possleJokers = UIManagerMain.Instance.panelStealJoker.GetPossibleJokersToSteal(this, seatPlayer);
                if(possleJokers != null && possleJokers.Length > 0)
                {
                    seatPlayer.playerButton.ShowStealJokerButton(true);
                }
                else
                {
                    seatPlayer.playerButton.ShowStealJokerButton(false);
                }
            }
        }

        Tile[] possleJokersToSteal = UIManagerMain.Instance.panelStealJoker.GetPossibleJokersToSteal(this, this);
        if (possleJokersToSteal != null && possleJokersToSteal.Length > 0)
        {
            UIPanelGameplay.Instance.ShowSwapJokerButton();
        }
        else
        {
            UIPanelGameplay.Instance.HideSwapJokerButton();
        }
    }

    /// <summary>
    /// Bot turn: after a fixed 1.5 s pause, asks NPCHandManager which tile best fits npcTargetHand,
    /// selects it only if it is not already the selected tile, waits npcTurnTime, then discards
    /// whatever is selected.
    /// </summary>
    IEnumerator NPCTurn () {
		Debug.Log ("NPC turn coroutine start");

        yield return new WaitForSeconds(1.5f);
		Debug.Log ("NPC turn wait completed");

        Tile tileToDiscard = NPCHandManager.Instance.GetTileToDiscard(rack.tiles.ToArray(), npcTargetHand);
        if (rack.selectedTileForDiscard != tileToDiscard) {
            rack.SelectTileForDiscard(tileToDiscard);
        }

        yield return new WaitForSeconds(GlobalSettings.npcTurnTime);
        rack.DiscardTile(null, true);
        
    }

    /// <summary>
    /// Draws the next wall tile into the rack, or ends the game with no winner (GameOver(null))
    /// when the wall is empty.
    /// </summary>
    void PickupTileFromWall() {
        if (DeckManager.Instance.WallContainsTiles()) {
            lastTileCameFromCall = false;
            AddTileToRack(DeckManager.Instance.GetNextTileInDeck(), true, false);
        } else {
            GameManager.Instance.GameOver(null);
        }
    }
	
    public void AddTileToRack(Tile _tile, bool _fromWall, bool _dealing = false) {
        rack.AddTileToRack(_tile, _fromWall, _dealing);
    }

    /// <summary>
    /// Marks that the last tile came from a call before handing it to the rack, so a mahjongg
    /// declared now reports it as a called win.
    /// </summary>
    public void AddTileFromCall(Tile _tile, TileCall _tileCall) {
        lastTileCameFromCall = true;
        rack.AddTileFromCall(_tile, _tileCall);
    }

    public void AddTilesToSet(List<Tile> _tiles) {
        rack.AddTilesToSet(_tiles, true);
    }

    public void AddReplacementForJokerTile(Tile _tile) {
        rack.AddReplacementForJokerTile(_tile);
    }

    /// <summary>
    /// Picks the bot's target hand through NPCHandManager and then gives every joker on the rack a
    /// definition chosen for that hand.
    /// </summary>
    public void NpcChooseHand() {
        NPCHandManager.Instance.FindClosestHand(this);
        foreach (Tile t in rack.tiles) {
            if (t.isJoker) {
                DefineJokerNpc(t);
            }
        }
    }

    /// <summary>
    /// Evaluates the concealed rack tiles together with the exposed set tiles against every known
    /// hand. When at least one fits, the highest scoring becomes winningHand. The local player sees
    /// the mahjongg button shown or hidden to match; a bot that fits a hand calls mahjongg for
    /// itself at once. Other players only have winningHand updated.
    /// </summary>
    public void CheckIfHandHasMahjongg() {
		Hand[] possibleHands = HandManager.Instance.EvaluateTilesAgainstAllHands(rack.tiles, rack.setTiles);
		
        if (PlayerManager.Instance.localPlayer == this) {
		    // Builds a debug listing of every concealed and exposed tile, marking jokers, for the
		    // local player only.
		    string log = string.Empty;
			foreach (Tile t in rack.tiles)
				if (t.isJoker)
			    	log += t.value + " " + t.suit + " - is joker:\n";
				else
				    log += t.value + " " + t.suit + "\n";
			foreach (Tile t in rack.setTiles)
				if (t.isJoker)
			    	log += t.value + " " + t.suit + " - is joker:\n";
				else
				    log += t.value + " " + t.suit + "\n";
			Debug.Log("CheckIfHandHasMahjongg - Checking if " + seat.seatPosition + " can make mahjongg: " + possibleHands.Length + "possible hands\n"+log);
		}
		
		if (possibleHands != null && possibleHands.Length > 0) {
 			Debug.Log("Player " + this.name + " can make " + possibleHands.Length + " possible hands");
			winningHand = GetHighestScoringHandFromArray(possibleHands);
		}
        
		if (PlayerManager.Instance.localPlayer == this) {
			if (possibleHands != null && possibleHands.Length > 0) {
                Debug.Log("CheckIfHandHasMahjongg - Hand has mahjongg and player is local - About to show mahjongg button");
                UIManagerMain.Instance.panelGameplay.ShowMahJonggButton();
			} else {
                Debug.Log("CheckIfHandHasMahjongg - Hand does not have mahjongg - about to hide mahjongg button");
                UIManagerMain.Instance.panelGameplay.HideMahJonggButton();
			}	
		}
			else if (isNpc && possibleHands != null && possibleHands.Length > 0) {
			Debug.Log("CheckIfHandHasMahjongg - Hand has mahjongg and player is NPC");
			CallMahJongg (this, true);
		}
	}

	/// <summary>
	/// Returns the hand with the largest points value. The comparison is strict and starts from 0,
	/// so on a tie the earlier hand wins, and if no hand scores above 0 the result is null.
	/// Example: points 25, 30, 30 return the first 30-point hand.
	/// </summary>
	Hand GetHighestScoringHandFromArray (Hand[] _possibleHands) {
		Hand highestPointHand = null;
		int highestPoints = 0;
		foreach (Hand h in _possibleHands) {
            
            if (h.points > highestPoints) {
				highestPoints = h.points;
				highestPointHand = h;
			}
            
        }

		return highestPointHand;
	}

    /// <summary>
    /// The local player gets the define-joker button whenever any concealed tile is a joker; a bot
    /// defines each of its jokers immediately. Remote human players are left alone.
    /// </summary>
    public void CheckIfHandHasJokers() {
        if (PlayerManager.Instance.localPlayer == this) {
            if (rack.tiles.FirstOrDefault(tile => tile.isJoker) != null) {
                UIManagerMain.Instance.panelGameplay.ShowDefineJokerButton();
            } else {
                UIManagerMain.Instance.panelGameplay.HideDefineJokerButton();
            }
        } else if (isNpc) {
            Tile[] jokerTiles = rack.tiles.Where(tile => tile.isJoker).ToArray();
            if (jokerTiles != null) {
                for (int i = 0; i < jokerTiles.Length; i++) {
                    DefineJokerNpc(jokerTiles[i]);
                }
            }
        }
    }

    /// <summary>
    /// Signals PlayerManager that the turn is over, clears the called-set size and hides every
    /// steal-joker button, since they only apply to the player whose turn it was.
    /// </summary>
    public void EndTurn() {
        PlayerManager.Instance.turnComplete = true;
        nTilesInCalledSet = 0;
        foreach (Player player in PlayerManager.Instance.players) {
            player.playerButton.ShowStealJokerButton(false);
        }

        myTurn = false;
    }

    /// <summary>
    /// In single player, ends the game with _winner directly. In multiplayer, re-evaluates the
    /// winner's tiles to refresh winningHand and sends an RPC to every client carrying the caller's
    /// ID, the winning hand's index and whether the last tile came from a call. myTurn is cleared
    /// in both paths.
    /// </summary>
    public void CallMahJongg(Player _winner, bool shouldCallMultiplayer = true) {
        
        if (GlobalSettings.isSingleplayer) {
            shouldCallMultiplayer = false;
        }
        myTurn = false;
        if (shouldCallMultiplayer) {
			Hand[] possibleHands = HandManager.Instance.EvaluateTilesAgainstAllHands(_winner.rack.tiles, _winner.rack.setTiles);
			
			if (possibleHands != null && possibleHands.Length > 0) {
				_winner.winningHand = GetHighestScoringHandFromArray(possibleHands);
			}

            Debug.Log("About to call multiplayer mahjongg: Player = " + this.playerId + " -- Winning hand = " + _winner.winningHand.handIndex);
            PhotonView PV = PhotonView.Get(MultiplayerManager.Instance);
            PV.RPC("PUNCallMahJongg", PhotonTargets.All, this.playerId, _winner.winningHand.handIndex, _winner.lastTileCameFromCall);
        } else {
            GameManager.Instance.GameOver(_winner);
        }
    }

    /// <summary>
    /// If NPCHandManager returns no tile to stand for the joker, the joker is left as it is.
    /// </summary>
    void DefineJokerNpc(Tile _tile) {
        Tile tileToDefine = NPCHandManager.Instance.GetTileForJokerDefine(this);
        if (tileToDefine != null) {
            _tile.DefineJoker(tileToDefine, true);
        }
    }
    
    /// <summary>
    /// Passing -1 keeps the count already stored in nCharlestonTilesToPass. With a positive count,
    /// a bot chooses its tiles by coroutine and a disconnected player has tiles picked at once.
    /// With a zero count, the single-player or master client submits an empty pass after five
    /// seconds. In the FirstPassingLeft and SecondPassingRight states a bot decides its own count,
    /// and the local player gets the submit button straight away.
    /// </summary>
    public void StartChoosingTilesToPass(int _nTilesToPass = -1) {
        if (_nTilesToPass != -1) {
            nCharlestonTilesToPass = _nTilesToPass;
        }
        if (nCharlestonTilesToPass > 0) {
            choosingTilesToPass = true;
            if (isNpc) {
                if (CharlestonManager.Instance.charlestonState == CharlestonState.FirstPassingLeft || CharlestonManager.Instance.charlestonState == CharlestonState.SecondPassingRight) {
                    StartCoroutine(ChooseTilesToPassNPC(true));
                } else {
                    StartCoroutine(ChooseTilesToPassNPC(false));
                }
            } else if(disconnectedFromMultiplayer) {
                ForceTilesToPassFromTimer();
            }
        } else {
            if (GlobalSettings.isSingleplayer || PhotonNetwork.isMasterClient) {
                StartCoroutine(SubmitNoTiles());
            }
        }

        if (PlayerManager.Instance.localPlayer == this) {
            if (CharlestonManager.Instance.charlestonState == CharlestonState.FirstPassingLeft || CharlestonManager.Instance.charlestonState == CharlestonState.SecondPassingRight) {
                UIManagerMain.Instance.panelGameplay.ShowSubmitCharlestonTilesButton();
            }
        }
    }

    /// <summary>
    /// Submits the current (empty) Charleston selection after a fixed five second delay.
    /// </summary>
    IEnumerator SubmitNoTiles () 
    {
        yield return new WaitForSeconds(5.0f);
        SubmitTilesToPass(null, true);
    }

    /// <summary>
    /// Bot Charleston selection. When the bot may choose the amount, it passes as many tiles as it
    /// still lacks for its target hand, clamped to 0..3, so lacking 5 gives 3. Chosen tiles are
    /// marked one at a time with a delay for visibility. Random tiles then fill any shortfall, and
    /// the single-player or master client submits.
    /// </summary>
    IEnumerator ChooseTilesToPassNPC(bool canChooseAmount) {

        // Choose tiles
        if (canChooseAmount) {
			nCharlestonTilesToPass = NPCHandManager.Instance.nTilesLeftToGet(rack.tiles.ToArray(), npcTargetHand);
            nCharlestonTilesToPass = Mathf.Clamp(nCharlestonTilesToPass, 0, 3);
        }

        Tile[] tilesToPass = NPCHandManager.Instance.GetTilesToDiscard(rack.tiles.ToArray(), npcTargetHand, nCharlestonTilesToPass);
        for (int i = 0; i < tilesToPass.Length; i++) {
            ChooseTileToPass(tilesToPass[i]);
            yield return new WaitForSeconds(GlobalSettings.npcChooseCharlestonTileTime);
        }

        // Fill the rest with random tiles if needed
        while (rack.charlestonTiles.Count < nCharlestonTilesToPass) {
            ChooseTileToPass(rack.tiles[UnityEngine.Random.Range(0, rack.tiles.Count)]);
            yield return new WaitForSeconds(GlobalSettings.npcChooseCharlestonTileTime);
        }

        // Submit Tiles
        if (GlobalSettings.isSingleplayer) {
            if (nCharlestonTilesToPass > 0) {
                SubmitTilesToPass(null, true);
            } else {
                StartCoroutine(SubmitNoTiles());
            }
        } else {
            if (PhotonNetwork.isMasterClient) {
                if (nCharlestonTilesToPass > 0) {
                    SubmitTilesToPass(null, true);
                } else {
                    StartCoroutine(SubmitNoTiles());
                }
            }
        }
    }

    /// <summary>
    /// Used when a player's choice must be made for them: drops any partial selection, then
    /// repeatedly takes the last non-joker rack tile not yet chosen until the required count is
    /// reached, and submits.
    /// </summary>
    public void ForceTilesToPassFromTimer() {
        ClearCharlestonSelection();
        for (int i = 0; i < nCharlestonTilesToPass; i++) {
            ChooseTileToPass(rack.tiles.LastOrDefault(t => !t.isJoker && !rack.charlestonTiles.Contains(t)));
        }
        SubmitTilesToPass(null, true);
    }

    /// <summary>
    /// Removes the highlight from each chosen tile before emptying the list, so no tile stays
    /// raised after the selection is cleared.
    /// </summary>
    public void ClearCharlestonSelection() {
        foreach (Tile t in rack.charlestonTiles) {
            t.Standout(false);
        }
        rack.charlestonTiles.Clear();
    }

    /// <summary>
    /// Toggles a tile in the Charleston selection. Jokers are never passed. A human can deselect by
    /// choosing a tile again, but bots cannot, so repeated picks from ChooseTilesToPassNPC do not
    /// undo earlier ones. New tiles are added only while the selection is below
    /// nCharlestonTilesToPass.
    /// </summary>
    public void ChooseTileToPass(Tile _tile) {
        if (_tile.isJoker)
            return;

        if (rack.charlestonTiles.Contains(_tile)) {
            if (!isNpc) {
                _tile.Standout(false);
                rack.charlestonTiles.Remove(_tile);
            }
        } else {
            if (rack.charlestonTiles.Count < nCharlestonTilesToPass) {
                rack.charlestonTiles.Add(_tile);
                _tile.Standout(true);
            }
        }

        // Outside FirstPassingLeft and SecondPassingRight the local player can submit only once
        // the full count is chosen; in those two states the button stays available with fewer
        // tiles.
        if (PlayerManager.Instance.localPlayer == this) {
			if (CharlestonManager.Instance.charlestonState != CharlestonState.FirstPassingLeft && CharlestonManager.Instance.charlestonState != CharlestonState.SecondPassingRight) {
                if (rack.charlestonTiles.Count < nCharlestonTilesToPass) {
                    UIManagerMain.Instance.panelGameplay.HideSubmitCharlestonTilesButton();
                } else {
                    UIManagerMain.Instance.panelGameplay.ShowSubmitCharlestonTilesButton();
                }
            } else {
				UIManagerMain.Instance.panelGameplay.ShowSubmitCharlestonTilesButton();
			}
        }

    }

    /// <summary>
    /// In multiplayer, sends the chosen tile IDs to every client by RPC and changes nothing
    /// locally. Otherwise it applies the pass: when IDs are given, the selection is rebuilt from
    /// them via DeckManager, the chosen tiles are removed from the rack, choosing ends and
    /// CharlestonManager is told this player has submitted.
    /// </summary>
    public void SubmitTilesToPass(int[] _charlestonTilesToPass = null, bool shouldSubmitToMultiplayer = true) {
        if (PlayerManager.Instance.localPlayer == this) {
            UIManagerMain.Instance.panelGameplay.HideSubmitCharlestonTilesButton();
        }

        if (GlobalSettings.isSingleplayer) {
            shouldSubmitToMultiplayer = false;
        }

        if (shouldSubmitToMultiplayer) {
            List<int> tileIds = new List<int>();
            foreach (Tile tile in rack.charlestonTiles) {
                tileIds.Add(tile.tileId);
            }

            PhotonView PV = PhotonView.Get(MultiplayerManager.Instance);
            PV.RPC("PUNRegisterCharlestonTurn", PhotonTargets.All, playerId, tileIds.ToArray());

        } else {
            if (_charlestonTilesToPass != null) {
                rack.ClearCharlestonTiles();
                for (int i = 0; i < _charlestonTilesToPass.Length; i++) {
                    rack.charlestonTiles.Add(DeckManager.Instance.GetTileFromId(_charlestonTilesToPass[i]));
                }
            }

            for (int i = 0; i < rack.charlestonTiles.Count; i++) {
                rack.tiles.Remove(rack.charlestonTiles[i]);
            }

            choosingTilesToPass = false;
            CharlestonManager.Instance.SubmitCharlestonTiles(this);
        }

    }

    /// <summary>
    /// Seat positions are treated as 0..3 in table order: Right adds 1, Left subtracts 1, Across
    /// adds 2, and the result wraps into range. Example: seat 3 passing Right gives 4, which wraps
    /// to 0; seat 0 passing Left gives -1, which wraps to 3. The chosen tiles go onto that player's
    /// rack as non-wall tiles and the selection is emptied.
    /// </summary>
    public void PassTiles(PassingDirection _passingDirection) {

        int playerPositionToPassTo = (int)seat.seatPosition;
        if (_passingDirection == PassingDirection.Across) {
            playerPositionToPassTo = playerPositionToPassTo + 2;
        } else if (_passingDirection == PassingDirection.Left) {
            playerPositionToPassTo = playerPositionToPassTo - 1;
        } else if (_passingDirection == PassingDirection.Right) {
            playerPositionToPassTo = playerPositionToPassTo + 1;
        }

        if (playerPositionToPassTo > 3) {
            playerPositionToPassTo -= 4;
        } else if (playerPositionToPassTo < 0) {
            playerPositionToPassTo += 4;
        }

        Player playerToPassTo = PlayerManager.Instance.players.First(player => (int)player.seat.seatPosition == playerPositionToPassTo);

        for (int i = 0; i < rack.charlestonTiles.Count; i++) {
            playerToPassTo.AddTileToRack(rack.charlestonTiles[i], false);
        }

        rack.charlestonTiles.Clear();
    }

    /// <summary>
    /// The random 0.25 to 0.75 s delay keeps bot votes from all landing at the same instant.
    /// </summary>
    public void VoteOnReviewHandsCompleteNPC() {
        StartCoroutine(VoteOnReviewHandsCompleteNPCAfterDelay(UnityEngine.Random.Range(0.25f, 0.75f)));
    }

    IEnumerator VoteOnReviewHandsCompleteNPCAfterDelay(float delay) {
        yield return new WaitForSeconds(delay);
        CharlestonManager.Instance.SubmitHandsReviewCompleteVote(this, true, true);
    }

    public void VoteOnSecondCharlestonNPC() {
        StartCoroutine(VoteOnSecondCharlestonAfterDelay(UnityEngine.Random.Range(0.25f, 0.75f)));
    }

    /// <summary>
    /// A bot that needs fewer than 3 more tiles for its target hand votes against the second
    /// Charleston (false) and otherwise votes for it. For example, 2 tiles left gives false and 4
    /// gives true.
    /// </summary>
    IEnumerator VoteOnSecondCharlestonAfterDelay(float delay) {
        yield return new WaitForSeconds(delay);
        int tilesLeftToGet = NPCHandManager.Instance.nTilesLeftToGet(rack.tiles.ToArray(), npcTargetHand);
        if(tilesLeftToGet < 3) {
            CharlestonManager.Instance.SubmitSecondCharlestonVote(this, false, true);
        }
        else
        {
            CharlestonManager.Instance.SubmitSecondCharlestonVote(this, true, true);
        }
        
    }

    public void VoteOnCourtesyPassNPC() {
        StartCoroutine(VoteOnCourtesyPassNPCAfterDelay(UnityEngine.Random.Range(0.25f, 0.75f)));
    }

    /// <summary>
    /// The courtesy pass vote is the number of tiles the bot still lacks, clamped to 0..3, so 0
    /// lacking votes to pass nothing and 6 lacking votes 3.
    /// </summary>
    IEnumerator VoteOnCourtesyPassNPCAfterDelay(float delay) {
        yield return new WaitForSeconds(delay);
        int nTilesToPass = NPCHandManager.Instance.nTilesLeftToGet(rack.tiles.ToArray(), npcTargetHand);
        nTilesToPass = Mathf.Clamp(nTilesToPass, 0, 3);
        CharlestonManager.Instance.SubmitCourtesyPassVote(this, nTilesToPass, true);
    }

	/// <summary>
	/// Only the local player's instance reads input, and not while the panel for choosing a joker's
	/// replacement tile is open.
	/// </summary>
	void Update () {
		
        if (PlayerManager.Instance.localPlayer == this && !UIManagerMain.Instance.panelDefineJoker.panelSelectNewTileForJoker.open) {
            UpdateInput();
        }

		if (PlayerManager.Instance.localPlayer == this) {
			if (myTurn) {
				if (GameManager.Instance.gameState == GameState.Playing) {
					// Adds frame time until a full second has built up, then resets and checks, so
					// with 0.016 s frames the check runs about every 63 frames.
					if (checkMahjonggTimer < 1) {
						checkMahjonggTimer += Time.deltaTime;
					}
					else {
						checkMahjonggTimer = 0;
						Debug.Log ("Checking if hand has mah jongg from timer");
						CheckIfHandHasMahjongg ();
					}
				}
			}
		}
	}

    /// <summary>
    /// Mouse handling in three stages. Release: a tap (no drag) on the same tile that was pressed
    /// either picks a joker to define, toggles a Charleston tile, or selects a discard on the
    /// player's turn. Press: picks up the tile under the cursor. Hold: drags the picked tile along
    /// the rack and reorders the rack as it crosses tile slots. Raycasts reach 100 units and hit
    /// only the player tile layer.
    /// </summary>
    void UpdateInput() {
        if (Input.GetMouseButtonUp(0)) {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (dragStarted == false) {
                if (Physics.Raycast(ray, out hit, 100, LayerManager.playerTilesLayerMask)) {
                    Tile tile = hit.collider.gameObject.GetComponent<Tile>();
                    if (rack.touchedTile && rack.touchedTile == tile) {
                        if (definingJoker) {
                            UIManagerMain.Instance.panelDefineJoker.SelectJokerToDefine(tile);
                        } else {
                            if (GameManager.Instance.gameState == GameState.Charleston) {
                                if (choosingTilesToPass) {

                                    ChooseTileToPass(tile);

                                }
                            } else {
                                if (myTurn) {
                                    rack.SelectTileForDiscard(tile);
                                }
                            }
                        }
                    }
                }
            }

            // Highlighting is cleared on every release, tap or drag, but only once the player has
            // a seat and so a rack.
            if (seat) {
                rack.StopHighlightingTiles();
            }

            // After a drag the rack re-sorts so the dropped tile snaps into its slot, and the drag
            // flag is cleared for the next press.
            if (dragStarted) {
                rack.SortTiles(0.1f, false);
                dragStarted = false;
            }
        }

        if (Input.GetMouseButtonDown(0)) {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 100, LayerManager.playerTilesLayerMask)) {
                Tile tile = hit.collider.gameObject.GetComponent<Tile>();
                rack.PickupTileForMoving(tile);

                screenPoint = Camera.main.WorldToScreenPoint(rack.touchedTile.transform.position);
                // Cursor and tile are both projected at the tile's screen depth, so offset is a
                // pure world-space displacement that can be reapplied every frame during the drag.
                offset = rack.touchedTile.transform.position - Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
                mouseDownPosX = tile.transform.localPosition.x;
            }
        }

        if (seat) {
            if (Input.GetMouseButton(0)) {

                if (rack.touchedTile != null) {
                    Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
                    Vector3 adjustedVector = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;

                    // Converting into the rack's local space lets both the threshold test and the
                    // slot maths use plain x distances along the rack.
                    adjustedVector = rack.trans.InverseTransformPoint(adjustedVector);

                    float distanceFromStart = Mathf.Abs(adjustedVector.x - mouseDownPosX);
                    if (distanceFromStart > dragThreshold) {
                        dragStarted = true;
                    }

                    if (dragStarted) {
                        // Tiles chosen for the Charleston cannot be dragged; the drag is cancelled
                        // and the touched tile released, so the following release is also not
                        // treated as a tap on it.
                        if (rack.charlestonTiles.Contains(rack.touchedTile)) {
                            dragStarted = false;
                            rack.touchedTile = null;
                            return;
                        }

                        rack.touchedTile.transform.localPosition = new Vector3(adjustedVector.x, rack.touchedTile.transform.localPosition.y, rack.touchedTile.transform.localPosition.z);

                        // Slot index is the tile's offset from the rack start divided by tile
                        // width, rounded and clamped to 0..Count-1. Example: with width 0.1, a
                        // tile 0.34 from the start rounds 3.4 to slot 3; a tile dragged left of
                        // the start clamps to 0.
                        int newPositionInRack = Mathf.RoundToInt((rack.touchedTile.transform.localPosition.x - rack.tilesStartPosition.localPosition.x) / GlobalSettings.tileWidthInRack);
                        newPositionInRack = Mathf.Clamp(newPositionInRack, 0, rack.tiles.Count - 1);

                        // The rack list is only rewritten when the slot changes, so the
                        // remove-insert-sort runs once per slot crossed rather than every frame.
                        if (newPositionInRack != rack.touchedTile.currentPositionInRack) {
                            rack.touchedTile.currentPositionInRack = newPositionInRack;
                            rack.tiles.Remove(rack.touchedTile);
                            rack.tiles.Insert(newPositionInRack, rack.touchedTile);
                            rack.SortTiles(0.1f, false);
                        }
                    }
                }
            }
        }
    }

	/// <summary>
	/// Decides whether this player could claim a discard and returns true if it could complete a
	/// set or mahjongg. Joker discards are passed at once by the single-player or master client and
	/// return false. Otherwise it tests mahjongg with the discard added to the concealed tiles, and
	/// counts same-suit, same-value tiles plus jokers to size a possible set. It then shows call
	/// buttons to the local player, schedules a bot's call, or auto-passes for a disconnected
	/// player or anyone with no possible call.
	/// </summary>
	public bool CheckIfCouldCallTile(Tile _tile) {
        bool couldCallTile = false;

        if (_tile.isJoker) {
            if (GlobalSettings.isSingleplayer || PhotonNetwork.isMasterClient) {
                if (PlayerManager.Instance.localPlayer == this) {
                    Debug.Log("Tile is a joker - pass");
                }
                MakeCall(TileCallType.Pass, SetType.Pung, 0, true);
            }
            return couldCallTile;
        }

        Tile[] tilesOfMatchingSuit = rack.tiles.Where((delegate(Tile tile) {
                                                return tile.suit == _tile.suit;
                                }
                        ))
                .ToArray();

        bool canCallOfAKindTile = false;
        bool canCallMahJongg = false;

		List<Tile> possibleRackTilesPlusCalledTile = new List<Tile>();
        possibleRackTilesPlusCalledTile.AddRange(rack.tiles);
		possibleRackTilesPlusCalledTile.Add(_tile);

		Hand[] possibleHands = HandManager.Instance.EvaluateTilesAgainstAllHands(possibleRackTilesPlusCalledTile, rack.setTiles);

		if (PlayerManager.Instance.localPlayer == this) {
		    string log = string.Empty;
			foreach (Tile t in possibleRackTilesPlusCalledTile)
				if (t.isJoker)
			    	log += t.value + " " + t.suit + " - is joker:\n";
				else
				    log += t.value + " " + t.suit + "\n";
			foreach (Tile t in rack.setTiles)
				if (t.isJoker)
			    	log += t.value + " " + t.suit + " - is joker:\n";
				else
				    log += t.value + " " + t.suit + "\n";
			Debug.Log("CheckIfCouldCallTile - Checking if " + seat.seatPosition + " can make mahjongg: " + possibleHands.Length + " possible hands \n"+log);
        }

		// winningHand is updated here as well as when a hand is completed by a draw, so a later
		// mahjongg call can use it.
		if (possibleHands != null && possibleHands.Length > 0) {
            canCallMahJongg = true;
            winningHand = GetHighestScoringHandFromArray(possibleHands);
        }

		List<Tile> matchingTileList = new List<Tile>();
		matchingTileList = tilesOfMatchingSuit.Where(delegate (Tile tile) {
                                                    return tile.value == _tile.value;
                    					}
                            )
                    .ToList();
		// Jokers are found by suit here, so every Suit.Joker tile on the rack counts toward the
		// set regardless of its value.
		matchingTileList.AddRange(rack.tiles.Where (delegate (Tile tile) {
													return tile.suit == Suit.Joker;
        										}
                            )
						.ToList());
		

        Tile[] matchingTiles = matchingTileList.ToArray();

        // The +1 counts the discard itself. Example: one matching tile and one joker on the rack
        // give 3, enough for a pung; a single matching tile gives 2, which cannot be called.
        nTilesInCalledSet = matchingTiles.Length + 1;

        if (nTilesInCalledSet > 2) {
            canCallOfAKindTile = true;
        }

        // A disconnected local player gets no buttons; if it is the master client, it falls into
        // the auto-pass branch below.
        if (PlayerManager.Instance.localPlayer == this && !disconnectedFromMultiplayer) {
            if (canCallMahJongg) {
				Debug.Log ("CheckIfCouldCallTile - About to show Mahjongg button");
                UIManagerMain.Instance.panelGameplay.ShowMahJonggButton();
            } else {
				Debug.Log("CheckIfCouldCallTile - Cant call mahjongg - About to hide Mahjongg button");
                UIManagerMain.Instance.panelGameplay.HideMahJonggButton();

                if (canCallOfAKindTile) {
                    UIManagerMain.Instance.panelGameplay.ShowCallTileButtons(nTilesInCalledSet);
                } else {
					Debug.Log ("CheckIfCouldCallTile - HideSetCallButtons - About to HideSetCallButtons");
                    UIManagerMain.Instance.panelGameplay.HideSetCallButtons();
                }
            }

            if (canCallMahJongg || canCallOfAKindTile) {
                UIManagerMain.Instance.panelGameplay.ShowPassButton();
            } else {
                UIManagerMain.Instance.panelGameplay.HidePassButton();
            }
        } else {
            if (isNpc) {
                bool shouldCallTile = true;
                // Bots only act on the single-player or master client, so a bot's call is sent
                // once per game rather than once per client.
                if (!GlobalSettings.isSingleplayer && !PhotonNetwork.isMasterClient) {
                    shouldCallTile = false;
                }

                if (shouldCallTile) {
                    couldCallTile = true;
                    if (canCallMahJongg) {
                        StartCoroutine(NPCMakeTileCallForMahJonng());
                    } else if (canCallOfAKindTile) {
                        StartCoroutine(NPCMakeTileCall(_tile, matchingTiles));
                    }
                }
            } else if (disconnectedFromMultiplayer && !GlobalSettings.isSingleplayer && PhotonNetwork.isMasterClient) {
                if (canCallOfAKindTile || canCallMahJongg) {
                    if (PlayerManager.Instance.localPlayer == this) {
                        Debug.Log("Player disconnected - passing on tile");
                    }
                    MakeCall(TileCallType.Pass, SetType.Pung, 0, true);
                }
            }
        }

        // A player with nothing to call is passed automatically on the authoritative client, so
        // the deck manager can finish collecting calls without waiting for them.
        if (!canCallOfAKindTile && !canCallMahJongg) {
            if (GlobalSettings.isSingleplayer || PhotonNetwork.isMasterClient) {
                if (PlayerManager.Instance.localPlayer == this) {
                    Debug.Log("Player cannot call of a kind or mahjongg - passing on tile");
                }
                MakeCall(TileCallType.Pass, SetType.Pung, 0, true);
            }
        }

        if (canCallOfAKindTile) {
            couldCallTile = true;
        }

        if (canCallMahJongg) {
            couldCallTile = true;
        }

        return couldCallTile;
    }

    IEnumerator NPCMakeTileCallForMahJonng() {
        yield return new WaitForSeconds(GlobalSettings.npcCallMahjonggDelay);
        MakeCall(TileCallType.MahJongg, SetType.None, 0, true);
    }

    /// <summary>
    /// Records this player's response to a discard. In multiplayer the call type, set type and set
    /// size go to all clients by RPC. In single player a TileCall is built and registered with
    /// DeckManager directly. The local player's call buttons are hidden either way.
    /// </summary>
    public void MakeCall(TileCallType _callType, SetType _setType = SetType.None, int tilesForSet = 0, bool shouldSubmitToMultiplayer = true) {
        
        if (PlayerManager.Instance.localPlayer == this) {
            Debug.Log("MakeCall - Player made thier call (" + _callType + ") - about to HideCallTileButtons");
            UIManagerMain.Instance.panelGameplay.HideCallTileButtons();
        }

        if (GlobalSettings.isSingleplayer) {
            shouldSubmitToMultiplayer = false;
        }

        if (shouldSubmitToMultiplayer) {
            // Send in Multiplayer
            PhotonView PV = PhotonView.Get(MultiplayerManager.Instance);
            PV.RPC("PUNRegisterTileCall", PhotonTargets.All, playerId, _callType, _setType, tilesForSet);

        } else {
            // Registered it at the deck manager
            TileCall tileCall = new TileCall();
            tileCall.callType = _callType;
            tileCall.playerCalling = this;
            tileCall.nTilesInSet = tilesForSet;
            tileCall.setType = _setType;

            // turnOrder counts seats from the player whose turn it is to this caller, wrapped into
            // 0..3. Example: caller at seat 1 and current turn at seat 3 gives -2, which becomes
            // 2.
            int turnOrder = (int)seat.seatPosition - (int)PlayerManager.Instance.currentPlayersTurn.seat.seatPosition;
            if (turnOrder < 0) {
                turnOrder += 4;
            }
            tileCall.turnOrder = turnOrder;

            DeckManager.Instance.RegisterCall(tileCall);
        }
    }

    /// <summary>
    /// After npcCallTileDelay, a bot claims the discard only if it helps its target hand. The size
    /// of the claim depends on how many of the matching rack tiles also help: 4 or more make a
    /// quint of 5, 3 a kong of 4, 2 a pung of 3, and fewer means passing.
    /// </summary>
    IEnumerator NPCMakeTileCall(Tile _tile, Tile[] _tilesForSet) {
        yield return new WaitForSeconds(GlobalSettings.npcCallTileDelay);

        // Check NPC AI to see if he should take the tile
        if (NPCHandManager.Instance.CheckIfTileHelpsTowardsHand(this, _tile)) {
            int nTilesInSet = 0;
            if (_tilesForSet != null) {
                nTilesInSet = NPCHandManager.Instance.HowManyTilesInSetHelpTowardsHand(this, _tilesForSet);
            }


			Debug.Log("NPCMakeTileCall - NPC tile call " + seat.seatPosition + " - " + nTilesInSet);

            if (nTilesInSet >= 4) {
                MakeCall(TileCallType.Set, SetType.Quint, 5, true);
            } else if (nTilesInSet == 3) {
                MakeCall(TileCallType.Set, SetType.Kong, 4, true);
            } else if (nTilesInSet == 2) {
                MakeCall(TileCallType.Set, SetType.Pung, 3, true);
            } else {
                MakeCall(TileCallType.Pass, SetType.Pung, 0, true);
            }
        } else {
            MakeCall(TileCallType.Pass, SetType.Pung, 0, true);
        }

    }


    public void StartDefiningJoker() {
        definingJoker = true;
    }

    /// <summary>
    /// Ends joker definition and refreshes the decision the player faces. While calls on a discard
    /// are open, a local player who is not on turn and has not yet answered is re-checked against
    /// the newest discard. On the player's own turn, mahjongg is re-checked instead.
    /// </summary>
    public void StopDefiningJoker() {
        definingJoker = false;
        Debug.Log("StopDefiningJoker");
        if (DeckManager.Instance.waitingForTileCall) {
            if (PlayerManager.Instance.currentPlayersTurn != this && PlayerManager.Instance.localPlayer == this && !DeckManager.Instance.HasPlayerSubmittedCall(this)) {
                Debug.Log("StopDefiningJoker - Player hasnt submitted call so CheckIfCouldCallTile");
                CheckIfCouldCallTile(DeckManager.Instance.discardedTiles[DeckManager.Instance.discardedTiles.Count - 1]);
            }
        } else {
            if (PlayerManager.Instance.currentPlayersTurn == this) {
				Debug.Log ("StopDefiningJoker -  CheckIfHandHasMahjongg");
				CheckIfHandHasMahjongg ();
			}
        }
    }

    public void DiscardEndTile() {
        rack.DiscardEndTile();
    }

    /// <summary>
    /// Marks the player as disconnected and starts the 30 second clock used by
    /// CheckIfShouldBeReplacedByBot. On the master client, if it is this player's turn during play
    /// and nothing has been discarded yet, the master takes the turn; during the Charleston,
    /// CharlestonManager checks whether this player still owes a response. The local player's UI is
    /// disabled until reconnection.
    /// </summary>
    public void DisconnectedFromMultiplayer()
    {
        AnalyticsManager.Instance.LogGameEvent(GoogleAnalyticsTypeEnum.EventsToTrack.User_Disconnected);

        awaitingSync = false;
        disconnectionTime = Time.time;
        disconnectedFromMultiplayer = true;
        playerButton.SetDisconnectIndicator(true);

        if (PhotonNetwork.isMasterClient)
        {
            if (GameManager.Instance.gameState == GameState.Playing)
            {
                if (PlayerManager.Instance.currentPlayersTurn == this && !seat.rack.discardedTileThisTurn)
                {
                    StartCoroutine(DisconnectedPlayerTurn());       
                }
            }
            else if (GameManager.Instance.gameState == GameState.Charleston)
            {
                CharlestonManager.Instance.CheckIfDisconnectedPlayerHasResponded(this);
            }
        }

        if (PlayerManager.Instance.localPlayer == this)
        {
            UIManagerMain.Instance.DisableUIForReconnect();
        }
    }

    /// <summary>
    /// Clears the disconnected state and returns the table to its in-game look: dice hidden, names
    /// and scores in their active positions, remaining-tile count shown, joker button or bot joker
    /// definitions refreshed, and the first-person rack animated in. The local player's multiplayer
    /// error panel is closed.
    /// </summary>
    public void ReconnectedToMultiplayer() {

        AnalyticsManager.Instance.LogGameEvent(GoogleAnalyticsTypeEnum.EventsToTrack.User_Resumed);

        DeckManager.Instance.wallBreakDiceThrower.HideDice();
        PlayerManager.Instance.seatAssignmentDiceThrower.HideDice();
        
        disconnectedFromMultiplayer = false;
        playerButton.SetDisconnectIndicator(false);
        awaitingSync = false;
        seat.MoveNameAndScoresToActivePos();

        DeckManager.Instance.remainingTilesText.gameObject.SetActive(true);
        CheckIfHandHasJokers();
        UIPanelGameplay.Instance.DealComplete();
        CameraManager.Instance.AnimInFirstPersonRack();


        if (PlayerManager.Instance.localPlayer == this)
        {
            UIManagerMain.Instance.panelMultiplayerError.Hide(0.35f, 0, Ease.OutQuad, true);
        }
        
    }

    /// <summary>
    /// Plays a turn for a disconnected player: after one second selects the last tile in the rack,
    /// then after half a second discards it.
    /// </summary>
    IEnumerator DisconnectedPlayerTurn() {
        yield return new WaitForSeconds(1.0f);
        rack.SelectTileForDiscard(rack.tiles[seat.rack.tiles.Count - 1]);
        yield return new WaitForSeconds(0.5f);
        rack.DiscardTile(null, true);
    }

    public void SetPlayAgainStatus(bool _isPlayingAgain) {
        
        if (_isPlayingAgain) {
            playAgainStatus = PlayAgainStatus.PlayAgain;
            playerButton.ShowPlayAgainStatusResult(CONST.POSITIVE_COLOR);
        } else {
            playAgainStatus = PlayAgainStatus.DontPlayAgain;
            playerButton.ShowPlayAgainStatusResult(CONST.NEGATIVE_COLOR);
        }

    }

    /// <summary>
    /// Displayed score is a base of 10000 plus the PlayFab won and lost totals as stored, so 300
    /// won and 200 lost give 10500.
    /// </summary>
    public int GetPoints () {
        return 10000 + playFabPointsWon + playFabPointsLost;
    }

    /// <summary>
    /// Binds this player to the end-game score element for the same screen position; First throws
    /// if none matches.
    /// </summary>
    public void AssignUIScoreOperation() {
        uiScoreOperationElement = UIManagerMain.Instance.panelEndGame.uiScoreOperationElements.First(so => so.screenPosition == screenPosition);
        uiScoreOperationElement.owner = this;
        uiScoreOperationElement.InitButton();
    }

    /// <summary>
    /// A player disconnected for more than 30 seconds, and not waiting on a sync, is turned into a
    /// bot. It picks a target hand, defines its jokers, takes a random avatar from bot1 to bot3
    /// (the integer Random.Range excludes 4) and refreshes its seat score. Clearing
    /// disconnectedFromMultiplayer means the conversion happens only once.
    /// </summary>
    public void CheckIfShouldBeReplacedByBot () {
        if (disconnectedFromMultiplayer && !awaitingSync) {
            Debug.Log("is disconnected");
            if (Time.time - disconnectionTime > 30) {
                Debug.Log("should be replaced by bot");
                disconnectedFromMultiplayer = false;
                playerButton.SetDisconnectIndicator(false);
                isNpc = true;
                NpcChooseHand();
                playerButton.SetAvatarImage("bot" + UnityEngine.Random.Range(1, 4));
                playerName = "Birdie Bot";
                seat.UpdateScoreText(GetPoints());
            }
        }
    }
}

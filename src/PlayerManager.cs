/*
 * Keeps the Player objects in the players array and drives them through a round. It fills free
 * slots with human and NPC players, rolls dice to pick seats, maps seats to screen sides relative
 * to the local player, rotates turns, times each turn and scores the end of a game. In multiplayer
 * most steps are sent as Photon RPCs through MultiplayerManager's view, and the branch taken with
 * the submit flag false is the one that changes local state. Shared decisions such as NPC
 * creation, seat suggestions, turn seeds and timeouts are made in multiplayer only by the master
 * client. After seating, the players array is reordered by seat, so turn indices follow seat
 * order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;

public class PlayerManager : MonoBehaviour 
{
    /// <summary>
    /// Set by the first instance to wake; a later instance leaves it unchanged.
    /// </summary>
    public static PlayerManager Instance;

    public delegate void OnStartNewTurnEventDel(Player _newPlayersTurn);
    /// <summary>
    /// Raised by StartNextTurn, after the play marker update, with the player whose turn has just
    /// begun.
    /// </summary>
    public static event OnStartNewTurnEventDel OnStartNewTurnEvent;    

    public Player[] players;
    public Seat[] seats;
    public Player localPlayer;
    /// <summary>
    /// Set in StartNextTurn to the index after wrapping, so it equals nextPlayersTurn once a turn
    /// starts.
    /// </summary>
    public int lastPlayersTurnIndex;
    /// <summary>
    /// Index into players of whose turn starts next; it advances by one per turn and wraps to 0 at
    /// players.Length.
    /// </summary>
    public int nextPlayersTurn;
    public Transform positionForLocalRack;
    public DiceThrower seatAssignmentDiceThrower;
    public Player winner;
    /// <summary>
    /// Cleared when a turn timer starts; if it is still false when the timer runs out, the master
    /// discards for the current player.
    /// </summary>
    public bool turnComplete;
    
    /// <summary>
    /// Counts ReadyForNextTurn arrivals since the last StartNextTurn, which resets it to 0.
    /// </summary>
    int nCallersReadyForNextTurn;
    Player lastPlayersTurn;
    public Player currentPlayersTurn;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }    

    public void AssignPlayer(bool _isLocalPlayer, PhotonPlayer _photonPlayer = null)
    {        
        // Takes the first slot not yet initiated, so at least one must remain, since
        // FirstOrDefault yields null when every slot is taken.
        Player playerToAssign = players.FirstOrDefault(p => p.isInitiated == false);
        playerToAssign.InitPlayer(_isLocalPlayer, false, _photonPlayer, -1, -1);

        if (!GlobalSettings.isSingleplayer)
        {
            UIManagerMain.Instance.panelGameplay.PlayerJoined();
        }
    }

    /// <summary>
    /// Fills the next free slot as an NPC with the given ids, where AssignNpcPlayers numbers NPCs
    /// itself.
    /// </summary>
    public void AssignNpcMultiplayer(int _npcPlayerId, int _displayId)
    {
        Player playerToAssign = players.FirstOrDefault(p => p.isInitiated == false);
        playerToAssign.InitPlayer(false, true, null, _npcPlayerId, _displayId);
    }

    public void AssignNpcPlayers()
    {
        // NPCs are created either by the single player or by the master client in multiplayer,
        // which then broadcasts their ids.
        if (GlobalSettings.isSingleplayer || PhotonNetwork.isMasterClient)
        {
            int nNpcToInit = 0;
            List<int> npcPlayerIdsAssigned = new List<int>();
            foreach (Player player in players)
            {                
                if (player.isInitiated == false)
                {                    
                    // Display ids count up from 1 across the free slots, e.g. two free slots get 1
                    // and 2.
                    nNpcToInit++;
                    player.InitPlayer(false, true, null, -1, nNpcToInit);
                    // Reads playerId after InitPlayer, so the broadcast carries the id each NPC
                    // was given.
                    npcPlayerIdsAssigned.Add(player.playerId);
                }
            }
            
            if (!GlobalSettings.isSingleplayer)
            {
                MultiplayerManager.Instance.BroadcastNpcPlayerAssignment(npcPlayerIdsAssigned.ToArray());
            }
            else
            {
                // A replay skips the dice roll and goes straight to seat positioning.
                if (GlobalSettings.playAgain == false)
                {
                    GameManager.Instance.SetGameState(GameState.DiceRollSeatPositioning, true, true);
                }
                else
                {
                    GameManager.Instance.SetGameState(GameState.SeatPositioningNoDiceRoll, true, true);
                }
            }
        }
    }

    public void ThrowDiceAllPlayers()
    {
        UIManagerMain.Instance.panelGameplay.AnimOutSetupUI();

        // The 0.8 s delay lets the setup UI animate out before dice appear.
        DOVirtual.DelayedCall(0.8f, () =>
        {
            foreach (Player player in players)
            {                
                // Dice are thrown here only for the local player, NPCs and players who have left;
                // other humans' rolls are not thrown here.
                if (localPlayer == player || player.isNpc || player.disconnectedFromMultiplayer)
                {
                    seatAssignmentDiceThrower.ThrowDice(player);
                }
            }
        
            // Starts a 10 s window for every roll to come in.
            StartCoroutine(StartDiceRollTimer(10f));
        });
    }

    IEnumerator StartDiceRollTimer(float timeToWait)
    {
        bool allPlayersHaveRolledDice = false;

        // Ends early once four players hold a roll; -1 marks a player who has not rolled.
        while (timeToWait > 0 && !allPlayersHaveRolledDice)
        {
            yield return new WaitForEndOfFrame();

            timeToWait -= Time.deltaTime;
                
            if (players.Where(p => p.diceRoll != -1).Count() == 4)
            {
                allPlayersHaveRolledDice = true;                
            }
        }

        // After the window, only the master client throws for anyone still at -1, passing true as
        // the second ThrowDice argument.
        if (PhotonNetwork.isMasterClient)
        {
            if (!allPlayersHaveRolledDice)
            {
                foreach (Player player in players)
                {
                    if (player.diceRoll == -1)
                    {
                        seatAssignmentDiceThrower.ThrowDice(player, true);
                    }
                }                
            }
        }
    }

    public void ReceivedRollResult(Player _playerRolled, int _result, bool shouldSubmitToMultiplayer = true)
    {
        if (GlobalSettings.isSingleplayer)
        {
            shouldSubmitToMultiplayer = false;
        }
        
        // In multiplayer the result goes as an RPC to every client, this one included, rather than
        // being applied here directly.
        if (shouldSubmitToMultiplayer)
        {
            PhotonView photonView = PhotonView.Get(MultiplayerManager.Instance);
            photonView.RPC("PUNRecievedRollResult", PhotonTargets.All, _playerRolled.playerId, _result);   
        }
        else
        {
            // A player who already has a roll keeps it, so a repeated result is ignored and the
            // check for four rolls runs only when a new roll lands.
            if (_playerRolled.diceRoll == -1)
            {
                _playerRolled.ReceivedRollResult(_result);
              
                if (players.Where(p => p.diceRoll != -1).Count() == 4)
                {                
                    GameManager.Instance.SetGameState(GameState.SeatPositioning, true, true);
                }
            }            
        }
    }

    /// <summary>
    /// Gives an NPC the negative of its array index as its id, e.g. index 2 gets -2; index 0 gets
    /// 0, and a player not found in the array also gets 0.
    /// </summary>
    public void GetUserIdForNpc(Player _npc)
    {
        int npcUserId = 0;
        for (int i = 0; i < players.Length; i++)
        {
            if (players[i] == _npc)
            {
                npcUserId = i * -1;        
            }
        }
        _npc.playerId = npcUserId;
    }

    public void MoveNameAndScoresToActivePos()
    {
        foreach (Player player in players)
        {
            player.seat.MoveNameAndScoresToActivePos();
        }
    }

    public void SetSeatPositions()
    {
        StartCoroutine(SetSeatPositionsCoroutine());
    }

    IEnumerator SetSeatPositionsCoroutine()
    {   
        yield return new WaitForSeconds(GlobalSettings.seatPositioningDelay);

        // Ascending order, so below the highest roll takes East and the lowest North.
        Player[] playersSortedByDiceRoll = players.OrderBy(p => p.diceRoll).ToArray();    
        
        seatAssignmentDiceThrower.HideDice();

        // Seats are assigned 0.15 s apart in a nested chain, and players is re-sorted only after
        // the last seat is set.
        DOVirtual.DelayedCall(0.15f, () =>
        {    
            playersSortedByDiceRoll[3].SetSeatPosition(SeatPosition.East);
            DOVirtual.DelayedCall(0.15f, () =>
            {    
                playersSortedByDiceRoll[2].SetSeatPosition(SeatPosition.South);
                DOVirtual.DelayedCall(0.15f, () =>
                {    
                    playersSortedByDiceRoll[1].SetSeatPosition(SeatPosition.West);
                    DOVirtual.DelayedCall(0.15f, () =>
                    {    
                        playersSortedByDiceRoll[0].SetSeatPosition(SeatPosition.North);
                        SortPlayersByWind();
                    });
                });
            });
        });

        // Started at once, alongside the chain rather than after it; it waits its own delay before
        // reading seats.
        StartCoroutine(SetupGameBasedOnSeatPositions());
    }

    /// <summary>
    /// Both the first seating and play-again seating end here.
    /// </summary>
    IEnumerator SetupGameBasedOnSeatPositions()
    {
        yield return new WaitForSeconds(GlobalSettings.seatPositioningDelay);

        // Cleared and refilled below with every player's seat, which
        // SetSeatPositionsPlayAgainCoroutine reads in the next game.
        GlobalSettings.previousSeatPositions.Clear();

        foreach (Player player in players)
        {                    
            // Seat distance from the local player, wrapped into 0 to 3; e.g. a player in seat 1
            // with the local player in seat 3 gives 1 - 3 = -2, plus 4 = 2, so Top.
            int localToThisPlayerScreenPositionOffset = (int)player.seat.seatPosition - (int)localPlayer.seat.seatPosition;
            if (localToThisPlayerScreenPositionOffset < 0)
            {                 
                localToThisPlayerScreenPositionOffset = localToThisPlayerScreenPositionOffset + 4; 
            }  
        
            if (localToThisPlayerScreenPositionOffset == 0)
            {
                player.screenPosition = ScreenPosition.Bottom;
            }
            else if (localToThisPlayerScreenPositionOffset == 1)
            {
                player.screenPosition = ScreenPosition.Right;
            }
            else if (localToThisPlayerScreenPositionOffset == 2)
            {
                player.screenPosition = ScreenPosition.Top;
            }
            else if (localToThisPlayerScreenPositionOffset == 3)
            {
                player.screenPosition = ScreenPosition.Left;
            }

            player.playerButton.MoveToGameplayPosition();
            player.AssignUIScoreOperation();
            player.seat.UpdateScoreText(player.GetPoints());
            player.seat.ShowNameScoreText(0.5f);

            // Dictionary.Add throws on a duplicate key, so playerIds must be unique across
            // players.
            GlobalSettings.previousSeatPositions.Add(player.playerId, player.seat.seatPosition);            
        }              

        foreach (Player player in players)
        {            
            // Only the local player's seat turns the camera.
            if (PlayerManager.Instance.localPlayer == player)
            {                
                CameraManager.Instance.RotateCameraToSeatPosition(player.seat);
            }
        }                   

        yield return new WaitForSeconds(1f);

        // Wall building begins after a 1 s pause that follows the camera turn's start.
        GameManager.Instance.SetGameState(GameState.WallBuilding, true, true);
    }

    public void SetSeatPositionsPlayAgain()
    {
        StartCoroutine(SetSeatPositionsPlayAgainCoroutine());
    }

    public IEnumerator SetSeatPositionsPlayAgainCoroutine()
    {
        yield return new WaitForSeconds(2f);

        // Seats are proposed only by the master client or the single player; other clients wait
        // for the RPC.
        if (PhotonNetwork.isMasterClient || GlobalSettings.isSingleplayer)
        {
            // Create seat assignment suggestions
            Dictionary<int, SeatPosition> seatAssignmentsSuggestion = new Dictionary<int, SeatPosition>();
            foreach (KeyValuePair<int, SeatPosition> entry in GlobalSettings.previousSeatPositions)
            {
                // Previous entries whose player is no longer present are skipped.
                Player pPlayer = players.FirstOrDefault(p => p.playerId == entry.Key);

                if (pPlayer)
                {
                    // Each returning player moves one seat on, wrapping 3 to 0; e.g. a previous
                    // seat of 3 becomes 4, minus 4, so 0.
                    int newSeatPositionCase = (int)entry.Value;
                    newSeatPositionCase++;
                    if (newSeatPositionCase > 3)
                    {
                        newSeatPositionCase = newSeatPositionCase - 4;
                    }
                    seatAssignmentsSuggestion.Add(pPlayer.playerId, (SeatPosition)newSeatPositionCase);
                }                
            }

            // Players with no previous seat take the lowest seat value not yet suggested; if all
            // four are used, they get none.
            foreach (Player player in players)
            {
                if (!seatAssignmentsSuggestion.ContainsKey(player.playerId))
                {                    
                    for (int i = 0; i < 4; i++)
                    {
                        if (!seatAssignmentsSuggestion.ContainsValue((SeatPosition)i))
                        {
                            SeatPosition seatPosition = (SeatPosition)i;
                            seatAssignmentsSuggestion.Add(player.playerId, seatPosition);
                            break;
                        }
                    }
                }
            }

            // Send seat assignment suggestions
            if (!GlobalSettings.isSingleplayer)
            {                
                PhotonView photonView = PhotonView.Get(MultiplayerManager.Instance);
                // Keys and Values of one unchanged Dictionary enumerate in matching order, so the
                // two arrays pair up by index.
                photonView.RPC("PUNAssignSeatPositionsPlayAgain", PhotonTargets.All, seatAssignmentsSuggestion.Keys.ToArray(), seatAssignmentsSuggestion.Values.ToArray());
            }
            else
            {
                Instance.AssignSeatsPlayAgain(seatAssignmentsSuggestion);
            }
        }
    }

    public void AssignSeatsPlayAgain(Dictionary<int, SeatPosition> _seatAssignments)
    {
        foreach (KeyValuePair<int, SeatPosition> seatAssignment in _seatAssignments)
        {            
            // Ids are matched against playerId; an unknown id is logged and skipped.
            Player pPlayer = players.FirstOrDefault(p => p.playerId == seatAssignment.Key);

            if (pPlayer)
            {
                pPlayer.SetSeatPosition(seatAssignment.Value);
            }
            else
            {
                Debug.LogError("Seat assignemnts contains player who isnt in the game");
            }
        }
        
        // Re-sorting puts the players array in seat order before screen positions and turns are
        // set.
        SortPlayersByWind();
        
        StartCoroutine(SetupGameBasedOnSeatPositions());
    }

    void SortPlayersByWind()
    {
        // Sorts in place by the seat enum's ordering, so players[0] holds the lowest seat value
        // and turn indices rotate through seats in order.
        Array.Sort(players, (player1, player2) => { return player1.seat.seatPosition.CompareTo(player2.seat.seatPosition); });
    }
    
    public void MoveLocalPlayersRack()
    {
        // Copies the world position and rotation of the marker transform.
        localPlayer.rack.transform.position = positionForLocalRack.position;
        localPlayer.rack.transform.rotation = positionForLocalRack.rotation;
    }

    public void NpcPlayersChooseHands()
    {        
        for (int i = 0; i < players.Length; i++)
        {
            if (players[i].isNpc)
            {
                players[i].NpcChooseHand();
            }
        }
    }

    public void ReadyForNextTurn(int _calledPlayer, bool _shouldPickupFromWall, bool shouldSubmitToMultiplayer = true)
    {    
        if (GlobalSettings.isSingleplayer)
        {
            shouldSubmitToMultiplayer = false;
        }

        // At game over no turn starts; the gameplay UI is cleared instead.
        if (GameManager.Instance.gameState == GameState.GameOver)
        {
            UIManagerMain.Instance.panelGameplay.ClearUIOnGameOver();
            return;
        }
        
        // With submission on, the call is relayed to all clients as an RPC, and the counting
        // happens in the other branch.
        if (shouldSubmitToMultiplayer)
        {
            PhotonView photonView = PhotonView.Get(MultiplayerManager.Instance);
            photonView.RPC("PUNReadyForNextTurn", PhotonTargets.All, _calledPlayer, _shouldPickupFromWall);     
        }
        else
        {                        
            // Each call adds one; the next turn starts when the count equals the Photon player
            // count minus players flagged awaitingSync, e.g. 3 connected with 1 awaiting sync
            // needs 2 calls, while single player starts at once.
            nCallersReadyForNextTurn++;            
            int numberOfMultiplayerPlayers = PhotonNetwork.playerList.Length;            
            numberOfMultiplayerPlayers = numberOfMultiplayerPlayers - Instance.players.Where(p => p.awaitingSync == true).Count();                   
            if (nCallersReadyForNextTurn == numberOfMultiplayerPlayers || GlobalSettings.isSingleplayer)            
            {    
                // After 0.6 s the turn starts with the caller as the forced next player and
                // without resubmitting.
                DOVirtual.DelayedCall(0.6f, () =>
                {
                    StartNextTurn(_calledPlayer, _shouldPickupFromWall, true);
                });
            }
        }
    }

    /// <summary>
    /// A _forcedNextPlayer of -1 continues the rotation; any other value is used as the index of
    /// the next player.
    /// </summary>
    public void StartNextTurn(int _forcedNextPlayer = -1, bool _shouldPickupFromWall = true, bool _shouldSubmitToMultiplayer = true)
    {
        if (GameManager.Instance.gameState == GameState.GameOver)
        {            
            UIManagerMain.Instance.panelGameplay.ClearUIOnGameOver();
            return;
        }
    
        nCallersReadyForNextTurn = 0; 
    
        if (GlobalSettings.isSingleplayer)
        {
            _shouldSubmitToMultiplayer = false;
        }

        UIManagerMain.Instance.panelGameplay.UpdatePlayMarkerValue(1.0f);

        if (_shouldSubmitToMultiplayer)
        {
            if (PhotonNetwork.isMasterClient)
            {
                // Only the master picks the random seed and sends it to all clients with the turn
                // arguments; other clients do nothing in this branch.
                int rngSeed = UnityEngine.Random.Range(int.MinValue, int.MaxValue);
                PhotonView photonView = PhotonView.Get(MultiplayerManager.Instance);
                photonView.RPC("PUNStartNextTurn", PhotonTargets.All, _forcedNextPlayer, _shouldPickupFromWall, rngSeed);
            }
        }
        else
        {
            Debug.Log("StartNextTurn - about to HideCallTileButtons");
            UIManagerMain.Instance.panelGameplay.HideCallTileButtons();            
            
            if (_forcedNextPlayer != -1)
            {            
                nextPlayersTurn = _forcedNextPlayer;    
            }
            
            // E.g. with four players and nextPlayersTurn at 3, players[3] starts and the index
            // wraps to 0.
            lastPlayersTurn = currentPlayersTurn;
            currentPlayersTurn = players[nextPlayersTurn];
            players[nextPlayersTurn].StartTurn(_shouldPickupFromWall);
            nextPlayersTurn++;
            
            if (nextPlayersTurn >= players.Length)
            {
                nextPlayersTurn = 0;
            }

            lastPlayersTurnIndex = nextPlayersTurn;
            float playMarkerArcToDuration = 0.5f;
            // The timer's delay below matches this 0.5 s marker animation.
            UIManagerMain.Instance.panelGameplay.UpdatePlayMarkerPos(currentPlayersTurn, playMarkerArcToDuration);

            if (OnStartNewTurnEvent != null)
            {
                OnStartNewTurnEvent(currentPlayersTurn);
            }

            // Turns are timed only in multiplayer.
            if (!GlobalSettings.isSingleplayer)
            {
                StartTurnTimer(playMarkerArcToDuration);
            }
        }
    }

    void StartTurnTimer(float _delay)
    {
        turnComplete = false;
        StartCoroutine(TurnTimerCoroutine(_delay, GlobalSettings.playerTurnTime));
    }

    IEnumerator TurnTimerCoroutine(float _delay, float _turnTime)
    {        
        yield return new WaitForSeconds(_delay);
        float timer = _turnTime;
        // Counts down each frame, setting the play marker to the fraction of time left, from 1
        // towards 0, and stops early once turnComplete is set.
        while(!turnComplete && timer > 0f)
        {
            yield return new WaitForEndOfFrame();
            timer -= Time.deltaTime;
            UIManagerMain.Instance.panelGameplay.UpdatePlayMarkerValue(timer/_turnTime);
        }
        
        // On timeout, only the master discards the current player's end tile.
        if (!turnComplete && PhotonNetwork.isMasterClient)
        {
            currentPlayersTurn.DiscardEndTile();
        }
    }

    public bool CheckIfAnyPlayersCouldCallTile(Tile _tile)
    {                  
        bool anyCouldCallTile = false;
        Debug.Log("CheckIfAnyPlayersCouldCallTile");

        // Every player but the current one is checked, and the loop does not stop at the first
        // true.
        foreach (Player player in players)
        {
            if (player != currentPlayersTurn)
            {
                if (player.CheckIfCouldCallTile(_tile))
                {
                    anyCouldCallTile = true;
                }
            }
        }

        return anyCouldCallTile;
    }

    public void ClearAllPlayersCharlestonSelection()
    {        
        foreach (Player player in players)
        {
            player.ClearCharlestonSelection();
        }
    }

    public void EndGame(Player _winner)
    {
        winner = _winner;
        // The winner is stored for the coroutine; null there means a wall game.
        StartCoroutine(EndGameAfterDelay(1.0f));
    }

    IEnumerator EndGameAfterDelay(float _delay)
    {                       
        yield return new WaitForSeconds(_delay);

        foreach (Player player in players)
        {
            // The local player's rack is not revealed.
            if (player != localPlayer)
            {
                player.rack.ShowTilesEndGame();
            }
        }
        if (winner != null)
        {
            AwardPoints(winner);

            UIManagerMain.Instance.panelEndGame.SetWinner(winner);
        }
        else
        {
            UIManagerMain.Instance.panelEndGame.SetWallGame();
        }
    }

    // Award points
    void AwardPoints(Player _winner)                                             
    {                  
        // Each other player pays the hand's points, doubled if the winner holds no joker in rack
        // or set tiles and the hand allows jokers, and doubled again if that player discarded the
        // called winning tile or, for every loser, if the winning tile was not called. E.g. a
        // 25-point jokerless hand won on a dealt tile costs each of three losers 100, so the
        // winner gains 300.
        int winningHandPoints = _winner.winningHand.points;
        int winnershandPoints = 0;
        bool winnerHasJoker = false;

        if (_winner.rack.tiles.Where(tile => tile.isJoker == true).Count() > 0 || _winner.rack.setTiles.Where(tile => tile.isJoker == true).Count() > 0)
        {
            winnerHasJoker = true;
        }

        foreach (Player player in players)
        {
            if (player != _winner)
            {
                int playerBonusPoints = winningHandPoints;

                // The queued operations show the loser a negative amount, while the loser's actual
                // payment is tracked in playerBonusPoints.
                player.uiScoreOperationElement.QueueScoreOperation(new EndGameScoreOperation("Hand\npoints", OperationType.Addition, winningHandPoints * -1));

                if (!winnerHasJoker && _winner.winningHand.canContainJokers)
                {
                    player.uiScoreOperationElement.QueueScoreOperation(new EndGameScoreOperation("Jokerless\nhand: x2", OperationType.Multiplication, 2));
                    playerBonusPoints = playerBonusPoints * 2;
                }

                if (_winner.lastTileCameFromCall && DeckManager.Instance.playerWhoDiscardedLastCalledTile == player)
                {
                    player.uiScoreOperationElement.QueueScoreOperation(new EndGameScoreOperation("Game won\nfrom discarded\ntile: x2", OperationType.Multiplication, 2));
                    playerBonusPoints = playerBonusPoints * 2;
                }
                else if (!_winner.lastTileCameFromCall)
                {
                    player.uiScoreOperationElement.QueueScoreOperation(new EndGameScoreOperation("Game won\nfrom dealt\ntile: x2", OperationType.Multiplication, 2));
                    playerBonusPoints = playerBonusPoints * 2;
                }

                // Only the local player's own loss is passed to PlayFabManager.
                if (player == localPlayer)
                {
                    PlayFabManager.Instance.TakePoints(playerBonusPoints);
                }

                winnershandPoints = winnershandPoints + playerBonusPoints;                       
            }
        }

        // The winner's gain is the sum of every loser's payment.
        if (_winner == localPlayer)
        {
            Debug.Log("Winner is localPlayer");
            PlayFabManager.Instance.PlayerWon(winnershandPoints);            
        }    
    }
}

/*
 * Runs the Charleston tile-exchange phase as a sequence of states. Each round either advances
 * charlestonState to the next enum value or jumps to a forced state. It then clears the shared
 * responder list and opens either tile selection or a vote. Player choices arrive through
 * SubmitCharlestonTiles and the Submit...Vote methods. In multiplayer these go out by RPC, and
 * otherwise they are recorded locally; once all players have responded, a short coroutine moves on
 * to the next round. In multiplayer, only the master client starts rounds: it sends the new state
 * to all clients. A timer coroutine, started only in multiplayer, lets the master fill in default
 * answers for players who have not responded when time runs out.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CharlestonManager : MonoBehaviour
{
	#region Singleton
	/// <summary>
	/// Set in Awake without checking for an existing instance, so the most recently awakened
	/// manager is the one other code reaches.
	/// </summary>
	public static CharlestonManager Instance;
	
	private void Awake()
	{
		Instance = this;
	}
	#endregion Singleton

	#region State
	/// <summary>
	/// Advanced with ++ when no state is forced, so the order of CharlestonState values is the
	/// order the rounds run in.
	/// </summary>
	public CharlestonState charlestonState;
	/// <summary>
	/// Holds the smallest courtesy-pass count voted by the East/West pair. It is reset to
	/// int.MaxValue at CourtesyPassChoice, so the pair's first vote always replaces it.
	/// </summary>
	private int eastWestCourtesyPass;
	private int northSouthCourtesyPass;
	private PassingDirection passingDirection;
	/// <summary>
	/// Each vote is appended here once its sender has been added to playersWhoHaveResponded.
	/// </summary>
	private List<bool> handsReviewCompleteVotes = new List<bool>();
	/// <summary>
	/// AdvanceAfterSecondCharlestonVote reads this list, and a single false entry ends the second
	/// Charleston.
	/// </summary>
	private List<bool> secondCharlestonVotes = new List<bool>();
	/// <summary>
	/// Player ids that have answered the current round. They are cleared before each round's setup
	/// and counted against 4 or players.Length to decide completion, and the force methods skip any
	/// id already listed.
	/// </summary>
	private List<int> playersWhoHaveResponded = new List<int>();
	#endregion State

	#region State Flow Functions
	/// <summary>
	/// Submitting runs only on singleplayer or the master client, so a non-master call with
	/// submission on does nothing. A call with submission off always runs the local setup.
	/// </summary>
	public void StartNextCharlestonRound(CharlestonState _forcedState = CharlestonState.Default, bool _shouldSubmitToMultiplayer = true)
	{
		if(!_shouldSubmitToMultiplayer || _shouldSubmitToMultiplayer && (GlobalSettings.isSingleplayer || PhotonNetwork.isMasterClient))
		{
			StartCoroutine(StartNextCharlestonRoundCoroutine(_forcedState, _shouldSubmitToMultiplayer));
		}
	}
	
	private IEnumerator StartNextCharlestonRoundCoroutine(CharlestonState _forcedState, bool _shouldSubmitToMultiplayer)
	{		
		if(GlobalSettings.isSingleplayer) _shouldSubmitToMultiplayer = false;

		// Default means "advance one step"; for example, FirstPassingRight++ gives the state
		// declared after it.
		if(_forcedState == CharlestonState.Default) charlestonState++;
		else charlestonState = _forcedState;
		
		// The master only broadcasts the already-advanced state here. The local setup below runs
		// only on the non-submitting path.
		if(_shouldSubmitToMultiplayer)
		{
			if(PhotonNetwork.isMasterClient)
			{
				PhotonView photonView = PhotonView.Get(MultiplayerManager.Instance);
				photonView.RPC("PUNStartNextCharlestonRound", PhotonTargets.All, charlestonState);
			}
		}
		else
		{
			// A 0.6 s pause before the new round's UI is shown.
			yield return new WaitForSeconds(0.6f);
			
			UIManagerMain.Instance.panelInstructionsActions.SetUpForNormalCharleston();
			// Cleared before any prompt or NPC vote, so votes cast during this setup count toward
			// the new round.
			playersWhoHaveResponded.Clear();
			PlayerManager.Instance.ClearAllPlayersCharlestonSelection();
			switch(charlestonState)
			{
				case CharlestonState.Default:
					break;
				case CharlestonState.ReviewHandsTimeout:
					UIManagerMain.Instance.panelInstructionsActions.SetUpForHandsReviewCompleteVote();
					UIManagerMain.Instance.panelInstructionsActions.Show(0.4f, 0f, DG.Tweening.Ease.OutBack);
					
					UIManagerMain.Instance.panelGameplay.ShowHandsButton();
					
					// Deferred 1.8 s, and the final true makes the delay ignore time scale. After
					// the delay, NPC votes are cast and a fixed 180 s timeout starts, instead of
					// charlestonTime.
					DG.Tweening.DOVirtual.DelayedCall(1.8f, () => 
						{
							GetReviewHandsCompleteVotes();
							ForceActionAfterTimer(ForceHandsReviewCompleteVote, 180f);
						}, true);
					break;
				case CharlestonState.FirstPassingRight:
					UIManagerMain.Instance.panelInstructionsActions.SetUpForFirstPassRight();
					UIManagerMain.Instance.panelInstructionsActions.Show(0.4f, 0f, DG.Tweening.Ease.OutBack);
					passingDirection = PassingDirection.Right;
					StartChoosingCharlestonTiles(3);
					ForceActionAfterTimer(ForceCharlestonTileDecisions, GlobalSettings.charlestonTime);
					break;
				case CharlestonState.FirstPassingAcross:
					UIManagerMain.Instance.panelInstructionsActions.SetIntructions("Choose 3 tiles to pass across");
					UIManagerMain.Instance.panelInstructionsActions.Show(0.4f, 0f, DG.Tweening.Ease.OutBack);
					passingDirection = PassingDirection.Across;
					StartChoosingCharlestonTiles(3);
					ForceActionAfterTimer(ForceCharlestonTileDecisions, GlobalSettings.charlestonTime);
					break;
				case CharlestonState.FirstPassingLeft:
					UIManagerMain.Instance.panelInstructionsActions.SetIntructions("Choose from 0 to 3 tiles to pass left");
					UIManagerMain.Instance.panelInstructionsActions.Show(0.4f, 0f, DG.Tweening.Ease.OutBack);
					passingDirection = PassingDirection.Left;
					StartChoosingCharlestonTiles(3);
					ForceActionAfterTimer(ForceCharlestonTileDecisions, GlobalSettings.charlestonTime);
					break;
				case CharlestonState.SecondCharlestonChoice:
					UIManagerMain.Instance.panelInstructionsActions.SetUpForSecondCharlestonVote();
					UIManagerMain.Instance.panelInstructionsActions.Show(0.4f, 0f, DG.Tweening.Ease.OutBack);
					GetSecondCharlestonVotes();
					ForceActionAfterTimer(ForceSecondCharlestonVote, GlobalSettings.charlestonTime);
					break;
				case CharlestonState.SecondPassingLeft:
					UIManagerMain.Instance.panelInstructionsActions.SetIntructions("Choose 3 tiles to pass left");
					UIManagerMain.Instance.panelInstructionsActions.Show(0.4f, 0f, DG.Tweening.Ease.OutBack);
					passingDirection = PassingDirection.Left;
					StartChoosingCharlestonTiles(3);
					ForceActionAfterTimer(ForceCharlestonTileDecisions, GlobalSettings.charlestonTime);
					break;
				case CharlestonState.SecondPassingAcross:
					UIManagerMain.Instance.panelInstructionsActions.SetIntructions("Choose 3 tiles to pass across");
					UIManagerMain.Instance.panelInstructionsActions.Show(0.4f, 0f, DG.Tweening.Ease.OutBack);
					passingDirection = PassingDirection.Across;
					StartChoosingCharlestonTiles(3);
					ForceActionAfterTimer(ForceCharlestonTileDecisions, GlobalSettings.charlestonTime);
					break;
				case CharlestonState.SecondPassingRight:
					UIManagerMain.Instance.panelInstructionsActions.SetIntructions("Choose from 0 to 3 tiles to pass right");
					UIManagerMain.Instance.panelInstructionsActions.Show(0.4f, 0f, DG.Tweening.Ease.OutBack);
					passingDirection = PassingDirection.Right;
					StartChoosingCharlestonTiles(3);
					ForceActionAfterTimer(ForceCharlestonTileDecisions, GlobalSettings.charlestonTime);
					break;
				case CharlestonState.CourtesyPassChoice:
					// The int.MaxValue sentinel lets the first vote from each pair set the minimum
					// that SubmitCourtesyPassVote keeps.
					eastWestCourtesyPass = int.MaxValue;
					northSouthCourtesyPass = int.MaxValue;
					UIManagerMain.Instance.panelInstructionsActions.Show(0.4f, 0f, DG.Tweening.Ease.OutBack);
					UIManagerMain.Instance.panelInstructionsActions.SetUpForCourtesyPassVote();
					ForceActionAfterTimer(ForceCourtesyPassVote, GlobalSettings.charlestonTime);
					GetCourtesyPassVote();
					break;
				case CharlestonState.CourtesyPass:
					// nCharlestonTilesToPass was filled with the pair minimum when the courtesy
					// vote finished.
					string courtesyPassInstructions = "Choose " + PlayerManager.Instance.localPlayer.nCharlestonTilesToPass + " to pass across";
					if(PlayerManager.Instance.localPlayer.nCharlestonTilesToPass == 0) courtesyPassInstructions = "Waiting for other players to pass";
					UIManagerMain.Instance.panelInstructionsActions.SetIntructions(courtesyPassInstructions);
					UIManagerMain.Instance.panelInstructionsActions.SetHeader("Courtesy Pass");
					UIManagerMain.Instance.panelInstructionsActions.Show(0.4f, 0f, DG.Tweening.Ease.OutBack);
					// If no player passes any tiles, this immediately starts the next round
					// instead of opening selection.
					StartChoosingCourtesyPassTiles();
					passingDirection = PassingDirection.Across;
					// A skipped courtesy pass starts no timer, so nothing forces tiles during play.
					if(CheckIfAnyTilesAreBeingPassed()) ForceActionAfterTimer(ForceCharlestonTileDecisions, GlobalSettings.charlestonTime);
					break;
				// Hides the instructions and hands control to GameManager by switching the game
				// state to Playing.
				case CharlestonState.Complete:
					UIManagerMain.Instance.panelInstructionsActions.Hide(0.35f, 0f, DG.Tweening.Ease.InBack);
					GameManager.Instance.SetGameState(GameState.Playing, true, true);
					break;
			}
		}
	}

	/// <summary>
	/// Singleplayer gets no timeout at all; players there must respond on their own.
	/// </summary>
	private void ForceActionAfterTimer(System.Action _action, float _timeToWait)
	{
		if(!GlobalSettings.isSingleplayer)
		{
			StartCoroutine(ForceActionAfterTimerCoroutine(_action, _timeToWait));
		}
	}
	
	/// <summary>
	/// Counts down using frame delta time and feeds the remaining fraction to a progress marker.
	/// For example, 45 s left of 180 s gives 0.25.
	/// </summary>
	private IEnumerator ForceActionAfterTimerCoroutine(System.Action _action, float _timeToWait)
	{
		float timer = _timeToWait;
		// The wait ends early once four players have responded; otherwise it ends when the timer
		// reaches zero.
		while(playersWhoHaveResponded.Count < 4 && timer > 0)
		{
			yield return new WaitForEndOfFrame();
			
			timer -= Time.deltaTime;
			// The hands-review round shows its marker on the hands panel; every other round uses
			// the instructions panel.
			if(charlestonState == CharlestonState.ReviewHandsTimeout)
				UIManagerMain.Instance.panelHands.UpdatePlayMarkerValue(timer / _timeToWait);
			else
				UIManagerMain.Instance.panelInstructionsActions.UpdatePlayMarkerValue(timer / _timeToWait);
		}

		// The forced action runs only if responses are still short, and only on the master, so
		// defaults are submitted from a single client.
		if(playersWhoHaveResponded.Count < 4)
		{
			if(PhotonNetwork.isMasterClient || GlobalSettings.isSingleplayer)
			{
				_action();
			}
		}
	}
	
	/// <summary>
	/// Fills in a departing player's answer for the current round, unless they already gave one.
	/// The answer matches the timeout defaults: a No vote, forced tile choice, or a courtesy pass
	/// of 0. The votes are sent with submission on, so in multiplayer they go out by RPC.
	/// </summary>
	public void CheckIfDisconnectedPlayerHasResponded(Player _disconnectedPlayer)
	{
		if(!playersWhoHaveResponded.Contains(_disconnectedPlayer.playerId))
		{
			switch(charlestonState)
			{
				case CharlestonState.Default:
					break;
				case CharlestonState.ReviewHandsTimeout:
					SubmitHandsReviewCompleteVote(_disconnectedPlayer, false, true);
					break;
				case CharlestonState.FirstPassingRight:
				case CharlestonState.FirstPassingAcross:
				case CharlestonState.FirstPassingLeft:
				case CharlestonState.SecondPassingLeft:
				case CharlestonState.SecondPassingAcross:
				case CharlestonState.SecondPassingRight:
				case CharlestonState.CourtesyPass:
					_disconnectedPlayer.ForceTilesToPassFromTimer();
					break;
				case CharlestonState.SecondCharlestonChoice:
					SubmitSecondCharlestonVote(_disconnectedPlayer, false, true);
					break;
				case CharlestonState.CourtesyPassChoice:
					SubmitCourtesyPassVote(_disconnectedPlayer, 0, true);
					break;
				case CharlestonState.Complete:
					break;
			}
		}
	}
	#endregion State Flow Functions
	
	#region Force Actions
	/// <summary>
	/// Each force method touches only players missing from playersWhoHaveResponded, so choices
	/// already made are kept.
	/// </summary>
	private void ForceHandsReviewCompleteVote()
	{
		foreach(Player player in PlayerManager.Instance.players)
		{
			if(!playersWhoHaveResponded.Contains(player.playerId))
			{
				SubmitHandsReviewCompleteVote(player, false, true);
			}
		}
	}
	
	/// <summary>
	/// Hides the local submit button first so no manual submission follows the forced ones.
	/// </summary>
	private void ForceCharlestonTileDecisions()
	{
		UIManagerMain.Instance.panelGameplay.HideSubmitCharlestonTilesButton();
		foreach(Player player in PlayerManager.Instance.players)
		{
			if(!playersWhoHaveResponded.Contains(player.playerId))
			{
				player.ForceTilesToPassFromTimer();
			}
		}
	}
	
	private void ForceSecondCharlestonVote()
	{
		UIManagerMain.Instance.panelInstructionsActions.secondCharlestonVoteButtons.SetActive(false);
		foreach(Player player in PlayerManager.Instance.players)
		{
			if(!playersWhoHaveResponded.Contains(player.playerId))
			{
				SubmitSecondCharlestonVote(player, false, true);
			}
		}
	}
	
	private void ForceCourtesyPassVote()
	{
		UIManagerMain.Instance.panelInstructionsActions.courtesyPassVoteButtons.SetActive(false);
		foreach(Player player in PlayerManager.Instance.players)
		{
			if(!playersWhoHaveResponded.Contains(player.playerId))
			{
				SubmitCourtesyPassVote(player, 0, true);
			}
		}
	}
	#endregion Force Actions
	
	#region Charleston Visuals
	/// <summary>
	/// Asks every player, NPCs included, to begin choosing the given number of tiles.
	/// </summary>
	private void StartChoosingCharlestonTiles(int _tilesToPass)
	{
		for(int i = 0; i < PlayerManager.Instance.players.Length; i++)
		{
			PlayerManager.Instance.players[i].StartChoosingTilesToPass(_tilesToPass);
		}
	}

	/// <summary>
	/// Passing -1 puts every player into courtesy selection when at least one player passes tiles.
	/// With none, the round advances right away.
	/// </summary>
	private void StartChoosingCourtesyPassTiles()
	{
		if(CheckIfAnyTilesAreBeingPassed())
		{
			for(int i = 0; i < PlayerManager.Instance.players.Length; i++)
			{
				PlayerManager.Instance.players[i].StartChoosingTilesToPass(-1);
			}
		}
		else
		{
			StartNextCharlestonRound(CharlestonState.Default);
		}
	}
	#endregion Charleston Visuals
	
	#region Charleston Tile Passing
	/// <summary>
	/// Counts a submission once per player id. At four submissions, tiles are passed directly in
	/// singleplayer, or the master sends the pass to all clients by RPC.
	/// </summary>
	public void SubmitCharlestonTiles(Player _playerSubmittingTiles)
	{
		if(!playersWhoHaveResponded.Contains(_playerSubmittingTiles.playerId))
		{
			playersWhoHaveResponded.Add(_playerSubmittingTiles.playerId);
		}
		if(_playerSubmittingTiles == PlayerManager.Instance.localPlayer)
		{
			UIManagerMain.Instance.panelInstructionsActions.SetInstructionsToWaiting();
		}
		if(playersWhoHaveResponded.Count == 4)
		{
			if(GlobalSettings.isSingleplayer) PassTiles();
			else if(PhotonNetwork.isMasterClient)
			{
				PhotonView photonView = PhotonView.Get(MultiplayerManager.Instance);
				photonView.RPC("PUNPassCharlestonTiles", PhotonTargets.All);
			}
		}
	}
	
	/// <summary>
	/// FirstPassingLeft and SecondPassingRight use the redistribution loop below, where players may
	/// pass fewer than 3 tiles. Every other round hands the pass to each player's own PassTiles in
	/// the current direction.
	/// </summary>
	public void PassTiles()
	{
		UIManagerMain.Instance.panelInstructionsActions.Hide(0.35f, 0f, DG.Tweening.Ease.InBack);
		
		if(charlestonState == CharlestonState.FirstPassingLeft || charlestonState == CharlestonState.SecondPassingRight)
		{
			// The passing index walks around the table in the pass direction, with wrap-around.
			// With four players, passing right from seat 0 goes to seat 1, and passing left from
			// seat 0 goes to seat 3.
			int passingPlayerIdx = 0;
			bool tilesFinishedBeingDealt = false;
			while(!tilesFinishedBeingDealt)
			{
				int recievingPlayerIdx = 0;
				if(passingDirection == PassingDirection.Right)
				{
					recievingPlayerIdx = passingPlayerIdx + 1;
					if(recievingPlayerIdx >= PlayerManager.Instance.players.Length) recievingPlayerIdx -= PlayerManager.Instance.players.Length;
				}
				else
				{
					recievingPlayerIdx = passingPlayerIdx - 1;
					if(recievingPlayerIdx < 0) recievingPlayerIdx += PlayerManager.Instance.players.Length;
				}
			
				Player recievingPlayer = PlayerManager.Instance.players[recievingPlayerIdx];
				Player passingPlayer = PlayerManager.Instance.players[passingPlayerIdx];

				// A receiver is topped up only while it holds fewer than 3 passed tiles. It first
				// takes all of the passer's own chosen tiles.
				if(recievingPlayer.rack.nTilesPassedInBlindPass < 3)
				{
					if(passingPlayer.rack.charlestonTiles.Count > 0)
					{
						recievingPlayer.rack.tilesPassedToPlayer.AddRange(passingPlayer.rack.charlestonTiles);
						recievingPlayer.rack.nTilesPassedInBlindPass += passingPlayer.rack.charlestonTiles.Count;
						passingPlayer.rack.charlestonTiles.Clear();
					}

					// Any remaining shortfall comes from tiles the passer itself received earlier.
					// For example, if a receiver got 1 tile, it takes 2 more from the passer's
					// received pile.
					int nTilesToTakeFromPreviousPlayer = 3 - recievingPlayer.rack.nTilesPassedInBlindPass;
					if(nTilesToTakeFromPreviousPlayer > 0 && passingPlayer.rack.tilesPassedToPlayer.Count > 0)
					{
						// Take copies the first n tiles into a new list before they are removed
						// from the passer, so the source list is not changed while it is being
						// enumerated.
						List<Tile> tilesBeingTransferred = passingPlayer.rack.tilesPassedToPlayer.Take(nTilesToTakeFromPreviousPlayer).ToList();
						foreach(Tile tile in tilesBeingTransferred)
						{
							passingPlayer.rack.tilesPassedToPlayer.Remove(tile);
						}
						recievingPlayer.rack.tilesPassedToPlayer.AddRange(tilesBeingTransferred);
						recievingPlayer.rack.nTilesPassedInBlindPass += tilesBeingTransferred.Count;
					}
				}

				// The loop finishes only when every player's received count has reached 3.
				Player playerWithTooFewTiles = PlayerManager.Instance.players.FirstOrDefault(player => player.rack.nTilesPassedInBlindPass < 3);
				if(playerWithTooFewTiles == null)
				{
					tilesFinishedBeingDealt = true;
				}
				
				if(passingDirection == PassingDirection.Right)
				{
					passingPlayerIdx++;
					if(passingPlayerIdx >= PlayerManager.Instance.players.Length) passingPlayerIdx -= PlayerManager.Instance.players.Length;
				}
				else
				{
					passingPlayerIdx--;
					if(passingPlayerIdx < 0) passingPlayerIdx += PlayerManager.Instance.players.Length;
				}
			}
			
			// After the loop, every received tile is added to its rack. The per-player pass lists
			// and counter are then reset so the next round starts empty.
			foreach(Player player in PlayerManager.Instance.players)
			{
				if(player.rack.tilesPassedToPlayer.Count > 0)
				{
					foreach(Tile tileReceived in player.rack.tilesPassedToPlayer)
					{
						player.AddTileToRack(tileReceived, false, false);
					}
				}
				player.rack.tilesPassedToPlayer.Clear();
				player.rack.charlestonTiles.Clear();
				player.rack.nTilesPassedInBlindPass = 0;
			}
			StartNextCharlestonRound();
		}
		else
		{
			for(int i = 0; i < PlayerManager.Instance.players.Length; i++)
			{
				PlayerManager.Instance.players[i].PassTiles(passingDirection);
			}
			StartNextCharlestonRound();
		}
	}
	#endregion Charleston Tile Passing
	
	#region Charleston Voting
	/// <summary>
	/// The review panel opens on every client. NPC and disconnected-player votes are cast only by
	/// singleplayer or the master, so each vote is cast once.
	/// </summary>
	private void GetReviewHandsCompleteVotes()
	{
		if(!GlobalSettings.isSingleplayer)
		{
			UIManagerMain.Instance.panelHands.ShowHideReviewHandsTimer(true);
		}
		UIManagerMain.Instance.panelHands.ShowForHandsReview();
		if(!GlobalSettings.isSingleplayer && !PhotonNetwork.isMasterClient) return;
		
		for(int i = 0; i < PlayerManager.Instance.players.Length; i++)
		{
			if(PlayerManager.Instance.players[i].isNpc || PlayerManager.Instance.players[i].disconnectedFromMultiplayer)
			{
				PlayerManager.Instance.players[i].VoteOnReviewHandsCompleteNPC();
			}
		}
	}
	
	private void GetSecondCharlestonVotes()
	{
		if(!GlobalSettings.isSingleplayer && !PhotonNetwork.isMasterClient) return;

		for(int i = 0; i < PlayerManager.Instance.players.Length; i++)
		{
			if(PlayerManager.Instance.players[i].isNpc || PlayerManager.Instance.players[i].disconnectedFromMultiplayer)
			{
				PlayerManager.Instance.players[i].VoteOnSecondCharlestonNPC();
			}
		}
	}
	
	private void GetCourtesyPassVote()
	{
		if(!GlobalSettings.isSingleplayer && !PhotonNetwork.isMasterClient) return;
		
		for(int i = 0; i < PlayerManager.Instance.players.Length; i++)
		{
			if(PlayerManager.Instance.players[i].isNpc || PlayerManager.Instance.players[i].disconnectedFromMultiplayer)
			{
				PlayerManager.Instance.players[i].VoteOnCourtesyPassNPC();
			}
		}
	}
	
	/// <summary>
	/// True when at least one player has a positive courtesy-pass count.
	/// </summary>
	private bool CheckIfAnyTilesAreBeingPassed()
	{
		bool anyTilesAreBeingPassed = false;
		foreach(Player player in PlayerManager.Instance.players)
		{
			if(player.nCharlestonTilesToPass > 0)
			{
				anyTilesAreBeingPassed = true;
			}
		}
		return anyTilesAreBeingPassed;
	}
	
	/// <summary>
	/// Votes are ignored outside the hands-review state. With submission on, the vote is broadcast
	/// by RPC. Otherwise it is recorded once per player, and the last vote closes both panels and
	/// starts the advance.
	/// </summary>
	public void SubmitHandsReviewCompleteVote(Player _playerSubmittingVote, bool vote, bool shouldSubmitToMultiplayer)
	{
		if(charlestonState != CharlestonState.ReviewHandsTimeout) return;

		if(GlobalSettings.isSingleplayer) shouldSubmitToMultiplayer = false;
		
		if(shouldSubmitToMultiplayer)
		{
			PhotonView photonView = PhotonView.Get(MultiplayerManager.Instance);
			photonView.RPC("PUNRegisterHandsReviewCompleteVote", PhotonTargets.All, _playerSubmittingVote.playerId, vote);
		}
		else if(!playersWhoHaveResponded.Contains(_playerSubmittingVote.playerId))
		{
			playersWhoHaveResponded.Add(_playerSubmittingVote.playerId);
			handsReviewCompleteVotes.Add(vote);
			_playerSubmittingVote.playerButton.ShowVoteResultStatus(vote);
			
			if(playersWhoHaveResponded.Count < PlayerManager.Instance.players.Length)
			{
				if(_playerSubmittingVote == PlayerManager.Instance.localPlayer)
				{
					UIManagerMain.Instance.panelInstructionsActions.SetInstructionsToWaiting();
				}
			}
			else
			{
				UIManagerMain.Instance.panelInstructionsActions.Hide(0.35f, 0f, DG.Tweening.Ease.InBack);
				UIManagerMain.Instance.panelHands.Hide(0.35f, 0f, DG.Tweening.Ease.InBack);
				// Hides the review timer after 0.35 s, matching the length of the hide tweens.
				DG.Tweening.DOVirtual.DelayedCall(0.35f, () =>
					{
						UIManagerMain.Instance.panelHands.ShowHideReviewHandsTimer(false);
					}, true);
					
				StartCoroutine(AdvanceAfterHandsReviewCompleteVote());
			}
		}
	}
	/// <summary>
	/// Leaves the vote results on screen for 2 s, resets the indicators, then advances one state.
	/// </summary>
	private IEnumerator AdvanceAfterHandsReviewCompleteVote()
	{
		yield return new WaitForSeconds(2f);
		foreach(Player player in PlayerManager.Instance.players)
			player.playerButton.ResetStatusIndicatorColorToNeutral();

		StartNextCharlestonRound();
	}
	
	/// <summary>
	/// Records one yes/no answer per player and stores it as text on the player. Once every player
	/// has answered, the panel hides and the advance coroutine starts.
	/// </summary>
	public void SubmitSecondCharlestonVote(Player _playerSubmittingVote, bool vote, bool shouldSubmitToMultiplayer)
	{
		if(GlobalSettings.isSingleplayer) shouldSubmitToMultiplayer = false;
		
		if(shouldSubmitToMultiplayer)
		{
			PhotonView photonView = PhotonView.Get(MultiplayerManager.Instance);
			photonView.RPC("PUNRegisterSecondCharlestonVote", PhotonTargets.All, _playerSubmittingVote.playerId, vote);
		}
		else if(!playersWhoHaveResponded.Contains(_playerSubmittingVote.playerId))
		{
			playersWhoHaveResponded.Add(_playerSubmittingVote.playerId);
			secondCharlestonVotes.Add(vote);

			string strVote = "Yes";
			if(!vote) strVote = "No";
			_playerSubmittingVote.secondCharlestonVote = strVote;
				
			_playerSubmittingVote.playerButton.ShowVoteResultStatus(vote);
				
			if(playersWhoHaveResponded.Count < PlayerManager.Instance.players.Length)
			{
				if(_playerSubmittingVote == PlayerManager.Instance.localPlayer)
				{
					UIManagerMain.Instance.panelInstructionsActions.SetInstructionsToWaiting();
				}
			}
			else
			{
				UIManagerMain.Instance.panelInstructionsActions.Hide(0.35f, 0f, DG.Tweening.Ease.InBack);
				StartCoroutine(AdvanceAfterSecondCharlestonVote());
			}
		}
	}

	private IEnumerator AdvanceAfterSecondCharlestonVote()
	{
		yield return new WaitForSeconds(2f);
		foreach(Player player in PlayerManager.Instance.players)
			player.playerButton.ResetStatusIndicatorColorToNeutral();
		
		// One No among the votes jumps straight to CourtesyPassChoice. Only a unanimous Yes
		// advances to the next state in order.
		if(secondCharlestonVotes.Contains(false))
		{
			StartNextCharlestonRound(CharlestonState.CourtesyPassChoice);
		}
		else
		{
			StartNextCharlestonRound();
		}
	}
	
	/// <summary>
	/// Each player's vote is the number of tiles they will pass across. Their pair, East/West or
	/// North/South, uses the smallest number either partner chose.
	/// </summary>
	public void SubmitCourtesyPassVote(Player _playerSubmittingVote, int _nTilesToPass, bool _shouldSubmitToMultiplayer = true)
	{
		if(GlobalSettings.isSingleplayer) _shouldSubmitToMultiplayer = false;
		
		if(_shouldSubmitToMultiplayer)
		{
			PhotonView photonView = PhotonView.Get(MultiplayerManager.Instance);
			photonView.RPC("PUNRegisterCourtesyPassTilesNumber", PhotonTargets.All, _playerSubmittingVote.playerId, _nTilesToPass);
		}
		else if(!playersWhoHaveResponded.Contains(_playerSubmittingVote.playerId))
		{
			playersWhoHaveResponded.Add(_playerSubmittingVote.playerId);
			
			_playerSubmittingVote.courtesyPassVote = _nTilesToPass.ToString();
			_playerSubmittingVote.playerButton.ShowVoteResultStatus(true);
			
			// The vote number is shown only for players in the local player's own pair; every
			// other vote shows a neutral status.
			switch(PlayerManager.Instance.localPlayer.seat.seatPosition)
			{
				case SeatPosition.East:
				case SeatPosition.West:
					if(_playerSubmittingVote.seat.seatPosition == SeatPosition.East || _playerSubmittingVote.seat.seatPosition == SeatPosition.West)
					{
						_playerSubmittingVote.playerButton.ShowCourtesyPassResult(_nTilesToPass);
					}
					break;
				case SeatPosition.South:
				case SeatPosition.North:
					if(_playerSubmittingVote.seat.seatPosition == SeatPosition.North || _playerSubmittingVote.seat.seatPosition == SeatPosition.South)
					{
						_playerSubmittingVote.playerButton.ShowCourtesyPassResult(_nTilesToPass);
					}
					break;
			}
		
			// Keeps the pair minimum. For example, if North votes 3 and South votes 0, both pass
			// 0.
			if(_playerSubmittingVote.seat.seatPosition == SeatPosition.East || _playerSubmittingVote.seat.seatPosition == SeatPosition.West)
			{
				if(_nTilesToPass < eastWestCourtesyPass)
				{
					eastWestCourtesyPass = _nTilesToPass;
				}
			}
			else
			{
				if(_nTilesToPass < northSouthCourtesyPass)
				{
					northSouthCourtesyPass = _nTilesToPass;
				}
			}
				
			// Once everyone has voted, each player gets its pair's minimum as
			// nCharlestonTilesToPass. The CourtesyPass round reads this value.
			if(playersWhoHaveResponded.Count == PlayerManager.Instance.players.Length)
			{
				for(int i = 0; i < PlayerManager.Instance.players.Length; i++)
				{
					if(PlayerManager.Instance.players[i].seat.seatPosition == SeatPosition.East || PlayerManager.Instance.players[i].seat.seatPosition == SeatPosition.West)
					{
						PlayerManager.Instance.players[i].nCharlestonTilesToPass = eastWestCourtesyPass;
					}
					else
					{
						PlayerManager.Instance.players[i].nCharlestonTilesToPass = northSouthCourtesyPass;
					}
				}
				UIManagerMain.Instance.panelInstructionsActions.Hide(0.35f, 0f, DG.Tweening.Ease.InBack);
				StartCoroutine(AdvanceAfterCourtesyVote());
			}
			else
			{
				if(_playerSubmittingVote == PlayerManager.Instance.localPlayer)
				{
					UIManagerMain.Instance.panelInstructionsActions.SetInstructionsToWaiting();
				}
			}
		}
	}

	/// <summary>
	/// Pauses 2 s so the vote statuses stay visible, resets the indicators, then advances to
	/// CourtesyPass.
	/// </summary>
	private IEnumerator AdvanceAfterCourtesyVote()
	{
		yield return new WaitForSeconds(2f);
		foreach(Player player in PlayerManager.Instance.players)
			player.playerButton.ResetStatusIndicatorColorToNeutral();
		
		StartNextCharlestonRound();
	}
	#endregion Charleston Voting
}

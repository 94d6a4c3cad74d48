/*
 * Drives the match as a state machine: SetGameState either applies a state locally, running that
 * state's setup through the other managers, or, in multiplayer, sends it over Photon for the
 * master client to apply or vote on. The camera intro methods start a game or a room. GameOver
 * stops coroutines and tweens before it tears down the table. The play-again methods collect each
 * player's choice, then reload the game scene or return to the main menu. The shared Instance and
 * the static GlobalSettings carry state between these steps.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityCommons;
using DG.Tweening;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Set by the first GameManager to wake; a later one leaves the existing reference in place.
	/// </summary>
	public static GameManager Instance;

	public GameState gameState;

	public delegate void OnGameOverEventDel();
	public static event OnGameOverEventDel OnGameOverEvent;

	void Awake()
	{
		if (Instance == null) {
			Instance = this;
		}
		// Reset on each scene load; StartGame sets it back to true.
		GlobalSettings.newGameSettingsCompleted = false;

		UIManagerMain.Instance.panelGameplay.InitPlayerButtons ();
		// Passing false applies Pregame on this client alone, without an RPC.
		SetGameState (GameState.Pregame, false);
		UIManagerMain.Instance.LoadedGameScene ();
	}

	/// <summary>
	/// In singleplayer a state is always applied at once. In multiplayer, shouldWaitForAllPlayers
	/// sends a vote to the master client. Without it, only the master broadcasts the state to every
	/// client, itself included, and any other client sends nothing and leaves gameState unchanged
	/// here.
	/// </summary>
	public void SetGameState(GameState _gameState, bool shouldSubmitToMultiplayer = true, bool shouldWaitForAllPlayers = false)
	{
		if (GlobalSettings.isSingleplayer) {

			shouldSubmitToMultiplayer = false;
		}

		if (shouldSubmitToMultiplayer) {
			
			if (shouldWaitForAllPlayers) {
				
				PhotonView photonView = PhotonView.Get (MultiplayerManager.Instance);
				photonView.RPC ("PUNVoteToChangeState", PhotonTargets.MasterClient, _gameState);

			} else if (PhotonNetwork.isMasterClient) {

				PhotonView photonView = PhotonView.Get (MultiplayerManager.Instance);
				photonView.RPC ("PUNSetGameState", PhotonTargets.All, _gameState);
			}

		} else {

			// gameState is assigned before the switch, so managers called below already see the
			// new state.
			gameState = _gameState;

			switch (gameState) {
			case GameState.Pregame:
				CameraManager.Instance.AnimOutTableLogo ();
				SetupPregame ();
				break;
			case GameState.GameSetup:
				SetGameOptions ();
				PlayerManager.Instance.AssignNpcPlayers ();
				PlayFabManager.Instance.ExpireAllSentGameInvites ();
				break;
			case GameState.DiceRollSeatPositioning:
				UIManagerMain.Instance.panelGameplay.AnimInPlayerButtons ();
				PlayerManager.Instance.ThrowDiceAllPlayers ();
				break;
			case GameState.SeatPositioningNoDiceRoll:
				UIPanelGameplay.Instance.AnimOutSetupUI ();
				UIManagerMain.Instance.panelGameplay.AnimInPlayerButtons ();
				PlayerManager.Instance.SetSeatPositionsPlayAgain ();
				break;
			case GameState.SeatPositioning:
				PlayerManager.Instance.SetSeatPositions ();
				break;
			case GameState.WallBuilding:
				DeckManager.Instance.BuildWall ();
				break;
			case GameState.DiceRollWallBreak:
				DeckManager.Instance.RollDiceForWallBreak ();
				break;
			case GameState.Dealing:
				DeckManager.Instance.Deal ();
				break;
			case GameState.Charleston:
				PlayerManager.Instance.MoveNameAndScoresToActivePos ();
				CharlestonManager.Instance.StartNextCharlestonRound (CharlestonState.Default);
				break;
			case GameState.Playing:
				CameraManager.Instance.AnimInTableLogo ();
				
				PlayerManager.Instance.localPlayer.CheckIfHandHasJokers ();
					// Picks the player seated East to take the first turn; with seats South, East,
					// West, North the index is 1. If no seat is East, the index stays -1 and
					// StartNextTurn receives that.
					int currentPlayerTurnIndex = -1;
					for (int i = 0; i < PlayerManager.Instance.players.Length; i++) {
						if (PlayerManager.Instance.players [i].seat.seatPosition == SeatPosition.East) {
							currentPlayerTurnIndex = i;
						}
					}
				PlayerManager.Instance.StartNextTurn (currentPlayerTurnIndex);
				break;
			case GameState.GameOver:
				CameraManager.Instance.AnimOutTableLogo (0.6f);
				break;
			}
		}
	}

	public void AnimInSPCamera ()
	{
		CameraManager.Instance.IntroCamera (StartGame);
	}

	public void AnimInMPCamera ()
	{
		MultiplayerManager.Instance.CreateSpecificRoom ();
		CameraManager.Instance.IntroCamera (OnMPCameraIntroCompletEvent);
	}

	public void AnimInQMCamera ()
	{
		MultiplayerManager.Instance.JoinRandomRoom ();
		CameraManager.Instance.IntroCamera (OnMPCameraIntroCompletEvent);
	}

	public void OnMPCameraIntroCompletEvent ()
	{
		UIManagerMain.Instance.panelGameplay.AnimInPlayerButtons ();
	}

	public void StartGame()
	{
		GlobalSettings.newGameSettingsCompleted = true;
		DeckManager.Instance.ShuffleTilesIds ();
	}

	void SetupPregame()
	{
		UIManagerMain.Instance.panelGameplay.Show (0.4f, 0, Ease.OutBack);

		if (GlobalSettings.isSingleplayer) {
			PlayerManager.Instance.AssignPlayer (true);
		}
	}

	public void GameOver(Player _winner)
	{
		// Waiting for all players means a multiplayer client only votes here; in singleplayer the
		// state is applied at once.
		SetGameState (GameState.GameOver, true, true);

		// Stopping the coroutines of each listed manager first keeps them from acting on the
		// finished game during the 0.6 second delay.
		StopAllCoroutines ();
		DeckManager.Instance.StopAllCoroutines ();
		MultiplayerManager.Instance.StopAllCoroutines ();
		UIPanelGameplay.Instance.StopAllCoroutines ();
		PlayerManager.Instance.localPlayer.StopAllCoroutines ();
		CharlestonManager.Instance.StopAllCoroutines ();
		PlayerManager.Instance.StopAllCoroutines ();

		DOVirtual.DelayedCall (0.6f, delegate {
			if (OnGameOverEvent != null) {
				OnGameOverEvent();
			}
			// All tweens are killed before the panel hides below, so the hide tweens started
			// afterwards survive.
			DOTween.KillAll();

			UIManagerMain.Instance.panelInstructionsActions.Hide (0.35f, 0, Ease.InBack);
			UIManagerMain.Instance.panelHands.Hide (0.35f, 0, Ease.InBack);
			UIManagerMain.Instance.panelFromLeft.Hide (0.35f, 0, Ease.InBack);
			UIManagerMain.Instance.panelMultiplayerNav.Hide (0.35f, 0, Ease.InBack);
			UIManagerMain.Instance.panelInviteFriends.Hide (0.35f, 0, Ease.InBack);
			UIManagerMain.Instance.panelUserAccount.Hide (0.35f, 0, Ease.InBack);

			UIManagerMain.Instance.panelGameplay.ClearUIOnGameOver ();
			PlayerManager.Instance.EndGame (_winner);
			DeckManager.Instance.ScaleOutDiscardedTiles ();
        });
	}

	void SetGameOptions()
	{
		// Only Slow and Fast set the timers; any other speed keeps the values already in
		// GlobalSettings. Fast halves every Slow timer except seatPositioningDelay, which goes
		// from 2.5 to 1.5.
		if (GlobalSettings.gameSpeed == GameSpeed.Slow) {

			GlobalSettings.playerTurnTime = 60;
			GlobalSettings.discardTileTime = 40;
			GlobalSettings.charlestonTime = 30;

			GlobalSettings.npcTurnTime = 1f;
			GlobalSettings.npcChooseCharlestonTileTime = 1f;
			GlobalSettings.npcCallTileDelay = 2f;
			GlobalSettings.seatPositioningDelay = 2.5f;

		} else if (GlobalSettings.gameSpeed == GameSpeed.Fast) {
			
			GlobalSettings.playerTurnTime = 30f;
			GlobalSettings.discardTileTime = 20f;
			GlobalSettings.charlestonTime = 15f;

			GlobalSettings.npcTurnTime = 0.5f;
			GlobalSettings.npcChooseCharlestonTileTime = 0.5f;
			GlobalSettings.npcCallTileDelay = 1f;
			GlobalSettings.seatPositioningDelay = 1.5f;
		} 

		if (GlobalSettings.isSingleplayer == false) {
			MultiplayerManager.Instance.CloseRoom ();
		}
	}

	/// <summary>
	/// In multiplayer the choice is stored locally and broadcast to all clients, the sender
	/// included. Otherwise it is recorded on the player. A singleplayer game then reloads or quits
	/// at once. A multiplayer client quits if its local player declined, and it reloads only after
	/// every human, connected player has chosen and the local player chose to play again.
	/// </summary>
	public void PlayAgain(Player _playerPlayingAgain, bool _playAgain, bool shouldCallMultiplayer = true)
	{
		if (GlobalSettings.isSingleplayer) {
			shouldCallMultiplayer = false;
		}

		if (shouldCallMultiplayer) {

			GlobalSettings.playAgain = _playAgain;
			PhotonView photonView = PhotonView.Get (MultiplayerManager.Instance);
			photonView.RPC ("PUNPlayAgain", PhotonTargets.All, _playerPlayingAgain.playerId, _playAgain);

		} else {

			if (PlayerManager.Instance.localPlayer == _playerPlayingAgain) {
				GlobalSettings.playAgain = _playAgain;
			}

			_playerPlayingAgain.SetPlayAgainStatus (_playAgain);

			if (GlobalSettings.isSingleplayer) {
				if (_playAgain) {
					PlayAgain ();
				} else {
					QuitGame ();
				}
			} else {
				if (PlayerManager.Instance.localPlayer.playAgainStatus == PlayAgainStatus.DontPlayAgain) {
					QuitGame ();
				} else if (CheckIfPlayersDecidedOnPlayAgain () && PlayerManager.Instance.localPlayer.playAgainStatus == PlayAgainStatus.PlayAgain) {
					PlayAgain ();
				}
			}
		}
	}

	public bool CheckIfPlayersDecidedOnPlayAgain()
	{
		// True when no human, connected player is still at Default. NPCs and disconnected players
		// never hold up the decision, and an empty player array yields true.
		return PlayerManager.Instance.players.FirstOrDefault(p => p.playAgainStatus == PlayAgainStatus.Default && p.isNpc == false && p.disconnectedFromMultiplayer == false) == null;
	}

	public void PlayAgain()
	{
		UIManagerMain.Instance.panelGlobalBlocker.Show (0.8f, 0, Ease.OutQuad);

		// The reload waits 0.8 seconds, matching the blocker fade-in; tweens are killed and
		// cleared before the load so none outlive the scene.
		DOVirtual.DelayedCall (0.8f, delegate {
			StopAllCoroutines();
			DOTween.KillAll ();
			DOTween.Clear ();

			SceneManager.LoadScene("GameScene");
		});
	}

	public void QuitGame()
	{
		UIManagerMain.Instance.panelGlobalBlocker.Show (0.8f, 0, Ease.OutQuad);

		DOVirtual.DelayedCall (0.8f, delegate {
			StopAllCoroutines ();
			DOTween.KillAll ();
			DOTween.Clear ();

			AudioController.PlayMusic ("MainMenuLoop-1");

			if (!GlobalSettings.isSingleplayer) {
				MultiplayerManager.Instance.Disconnect ();
			}
			PlayFabManager.Instance.ExpireAllSentGameInvites ();
			SceneManager.LoadScene ("MainMenuScene");

			UIManagerMain.Instance.panelChat.InitPanel ();

			// Zero-duration hides reset every menu and in-game panel, so only the background and
			// main menu panels are left showing.
			UIManagerMain.Instance.panelSinglePlayerNav.Hide (0, 0, Ease.InBack);
			UIManagerMain.Instance.panelMultiplayerNav.Hide (0, 0, Ease.InBack);
			UIManagerMain.Instance.panelQuickMatchNav.Hide (0, 0, Ease.InBack);
			UIManagerMain.Instance.panelGameplay.Hide (0, 0, Ease.InBack);
			UIManagerMain.Instance.panelChat.Hide (0, 0, Ease.InBack);
			UIManagerMain.Instance.panelStealJoker.Hide (0, 0, Ease.InBack);
			UIManagerMain.Instance.panelDefineJoker.Hide (0, 0, Ease.InBack);
			UIManagerMain.Instance.panelInstructionsActions.Hide (0, 0, Ease.InBack);
			UIManagerMain.Instance.panelHands.Hide (0, 0, Ease.InBack);
			UIManagerMain.Instance.panelExitGame.Hide (0, 0, Ease.InBack);
			UIManagerMain.Instance.panelUserAccount.Hide (0, 0, Ease.InBack);
			UIManagerMain.Instance.panelMultiplayerError.Hide (0, 0, Ease.OutQuad, true);
			UIManagerMain.Instance.panelFeedback.Hide (0, 0, Ease.InBack);
			UIManagerMain.Instance.panelInviteFriends.Hide (0, 0, Ease.InBack);
			UIManagerMain.Instance.panelFullScreenProgress.Hide (0, 0, Ease.InBack);
			UIManagerMain.Instance.panelEndGame.Hide (0, 0, Ease.InBack);
	        UIManagerMain.Instance.panelGrayMenuBlocker.Hide(0, 0, Ease.InBack);
            UIManagerMain.Instance.panelFromRight.Hide(0, 0, Ease.InBack);
            UIManagerMain.Instance.panelFromLeft.Hide(0, 0, Ease.InBack);
            
            UIManagerMain.Instance.panelBground.Show (0, 0, Ease.OutBack);
            UIManagerMain.Instance.panelMainMenu.Show(0, 0, Ease.OutBack);

            UIManagerMain.Instance.panelBground.AnimInBranches (1, 0, Ease.OutBack);

			// The blocker starts fading out 0.8 s later plus its own 0.5 s delay, so the menu is
			// uncovered about 1.3 s after the scene load was requested, over a 0.8 s fade.
			DOVirtual.DelayedCall (0.8f, delegate {
				UIManagerMain.Instance.panelGlobalBlocker.Hide (0.8f, 0.5f, Ease.InQuad);
			});
		});
	}
}

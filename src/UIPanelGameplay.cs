/*
 * Runs the in-game HUD for a tile game. It shows and hides action buttons with tweens and passes
 * button presses on to the local player, the rack, or other panels managed by UIManagerMain. It
 * also moves a turn marker between player seats. Show calls SetupUI, which hides every control at
 * once and resets the target-hand display; the game-flow callbacks (DealComplete,
 * ShowCallTileButtons, PlayerJoined and others) then reveal controls as play moves on.
 * Single-player and multiplayer paths differ: the code reads GlobalSettings, and for host or guest
 * messages it reads PhotonNetwork. The marker methods use RectTransform and CanvasGroup references
 * that SetupUI caches, so SetupUI must run before any of them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using DG.Tweening;
using TMPro;
using Mad.Commons;

public class UIPanelGameplay : UIPanel {
	/// <summary>
	/// Set in Awake by the first panel only. A second instance never replaces it.
	/// </summary>
	public static UIPanelGameplay Instance;

	public GameObject discardButton;
	
	public GameObject pungButton;
	public GameObject kongButton;
	public GameObject quintButton;

	public GameObject mahJonggButton;
	public GameObject passButton;
	public GameObject submitCharlestonTilesButton;
	
	public GameObject autoSortButton;
	
	public GameObject defineJokerButton;
	public GameObject swapJokerButton;
	
	public GameObject startGameButton;
	
	public GameObject guestsWaitingMessage;
	public TextMeshProUGUI guestsMessageText;

	public GameObject chatButton;
	public GameObject handsButton;
	public GameObject inviteFriendsButton;
	public GameObject quitButton;
	public GameObject bugReportButton;

	public GameObject targetHandHolder;
	public TextMeshProUGUI targetHandDefaultText;
	public TextMeshProUGUI quickHandShortDescription;
	public TextMeshProUGUI quickHandLongDescription;
	public TextMeshProUGUI quickHandPointsDescription;
	public TextMeshProUGUI quickHandNameDescription;
	/// <summary>
	/// Written only by SetTargetHand: true after a real hand string, false after the "Select a
	/// hand" sentinel.
	/// </summary>
	public bool targetHandBeenSet = false;

	public GameObject playMarkerHolder;
	public EnergyBar playMarkerEnergyBar;
	/// <summary>
	/// Cached in SetupUI. It stays null until then, so the marker tweens depend on Show or SetupUI
	/// having run.
	/// </summary>
	private RectTransform playMarkerHolderRT;
	private CanvasGroup playMarkerHolderCG;
	
	/// <summary>
	/// Array order sets both the entrance stagger in AnimInPlayerButtons and which free button
	/// FindButtonForPlayer picks first.
	/// </summary>
	public UIButtonPlayer[] playerButtons;

	void Awake(){
		if(Instance == null){
			Instance = this;
		}
	}
	
	public void Show( float _time = 0.4f, float _delay = 0f, Ease _ease = Ease.OutBack ){
		// Passes false as the last base argument, while Hide passes true. SetupUI runs right
		// after, so every Show resets the HUD to its empty state.
		base.Show( _time, _delay, _ease, false );
		
		SetupUI();
	}
	
	public void Hide( float _time = 0.35f, float _delay = 0f, Ease _ease = Ease.InBack ){
		base.Hide( _time, _delay, _ease, true );
	}
	
	public void SetupUI(){
		AnalyticsManager.Instance.LogGameEvent( GoogleAnalyticsTypeEnum.EventsToTrack.Init );

		Debug.Log("SetupUI");
		
		quitButton.GetOrAddComponent<UIMenuNavButton>().HideImmediate();
		handsButton.GetOrAddComponent<UIMenuNavButton>().HideImmediate();
		inviteFriendsButton.GetOrAddComponent<UIMenuNavButton>().HideImmediate();
		chatButton.GetOrAddComponent<UIMenuNavButton>().HideImmediate();
		
		kongButton.GetOrAddComponent<UIMenuNavButton>().HideImmediate();
		pungButton.GetOrAddComponent<UIMenuNavButton>().HideImmediate();
		quintButton.GetOrAddComponent<UIMenuNavButton>().HideImmediate();
		mahJonggButton.GetOrAddComponent<UIMenuNavButton>().HideImmediate();

		autoSortButton.GetOrAddComponent<UIMenuNavButton>().HideImmediate();
		defineJokerButton.GetOrAddComponent<UIMenuNavButton>().HideImmediate();
		swapJokerButton.GetOrAddComponent<UIMenuNavButton>().HideImmediate();

		submitCharlestonTilesButton.GetOrAddComponent<UIMenuNavButton>().HideImmediate();
		passButton.GetOrAddComponent<UIMenuNavButton>().HideImmediate();
		
		discardButton.GetOrAddComponent<UIMenuNavButton>().HideImmediate();

		startGameButton.GetOrAddComponent<UIMenuNavButton>().HideImmediate();
		
		guestsWaitingMessage.GetOrAddComponent<UIObject>().HideImmediate();

		targetHandHolder.GetOrAddComponent<UIObject>().HideImmediate();
		
		// In single player the guest message text is left as it was; the message object is hidden
		// above in every mode.
		if( GlobalSettings.isSingleplayer == false ){
			if( GlobalSettings.multiplayerGameType == MultiplayerGameType.PlayWithFriends ){
				guestsMessageText.text = "Waiting for host to start the game";
			}
			else{
				guestsMessageText.text = "Waiting for other players to join";
			}
		}
		
		// Passing the "Select a hand" sentinel puts the target-hand area into its unset, hidden
		// state.
		SetTargetHand( -1, "Select a hand", "", "", "", "" );

		playMarkerHolder.SetActive( false );
		// These references must be cached before any marker method runs, since those methods tween
		// them directly.
		playMarkerHolderRT = playMarkerHolder.GetOrAddComponent<RectTransform>();
		playMarkerHolderCG = playMarkerHolder.GetOrAddComponent<CanvasGroup>();
		
		foreach (UIButtonPlayer _playerButton in playerButtons){
			_playerButton.gameObject.GetOrAddComponent<UIMenuNavButton>().HideImmediate();
		}
	}

	/// <summary>
	/// Tweens out the action and lobby controls. Unlike SetupUI, it leaves the quit, hands and chat
	/// buttons, the player buttons and the target-hand holder as they are.
	/// </summary>
	public void ClearUIOnGameOver(){
		Debug.Log("ClearUIOnGameOver");

		inviteFriendsButton.GetOrAddComponent<UIMenuNavButton>().Hide( 0.35f, 0f, Ease.InBack );

		kongButton.GetOrAddComponent<UIMenuNavButton>().Hide( 0.35f, 0f, Ease.InBack );
		pungButton.GetOrAddComponent<UIMenuNavButton>().Hide( 0.35f, 0f, Ease.InBack );
		quintButton.GetOrAddComponent<UIMenuNavButton>().Hide( 0.35f, 0f, Ease.InBack );
		mahJonggButton.GetOrAddComponent<UIMenuNavButton>().Hide(0.35f, 0f, Ease.InBack);

		autoSortButton.GetOrAddComponent<UIMenuNavButton>().Hide(0.35f, 0f, Ease.InBack);

		swapJokerButton.GetOrAddComponent<UIMenuNavButton>().Hide( 0.35f, 0f, Ease.InBack );
		defineJokerButton.GetOrAddComponent<UIMenuNavButton>().Hide( 0.35f, 0f, Ease.InBack );
		
		submitCharlestonTilesButton.GetOrAddComponent<UIMenuNavButton>().Hide( 0.35f, 0f, Ease.InBack );
		passButton.GetOrAddComponent<UIMenuNavButton>().Hide( 0.35f, 0f, Ease.InBack );
		
		discardButton.GetOrAddComponent<UIMenuNavButton>().Hide( 0.35f, 0f, Ease.InBack );

		startGameButton.GetOrAddComponent<UIMenuNavButton>().Hide(0.35f, 0f, Ease.InBack);
		
		guestsWaitingMessage.GetOrAddComponent<UIObject>().Hide( 0.35f, 0f, Ease.OutQuad, true );

		playMarkerHolder.SetActive( false );
	}

	public void DealComplete(){
		autoSortButton.GetOrAddComponent<UIMenuNavButton>().Show( 0.4f, 0f, Ease.OutBack );
	}

	public void ConnectedToMasterServer(){
		if( GlobalSettings.isSingleplayer == false ){
			chatButton.GetOrAddComponent<UIMenuNavButton>().Show( 0.4f, 0f, Ease.OutBack );
		}
	}

	/* GAMEPLAY BUTTONS */

	public void OnDiscardTile(){
		PlayerManager.Instance.localPlayer.rack.DiscardTile();
		
		UIManagerMain.Instance.panelDefineJoker.Hide();
	}

	public void ShowDiscardButton(){
		// The discard button can appear only while the game state is Playing; requests at any
		// other time do nothing.
		if( GameManager.Instance.gameState != GameState.Playing ) return;

		discardButton.GetOrAddComponent<UIMenuNavButton>().Show( 0.4f, 0f, Ease.OutBack );
	}

	public void HideDiscardButton(){
		discardButton.GetOrAddComponent<UIMenuNavButton>().Hide( 0.35f, 0f, Ease.InBack );
	}

	/// <summary>
	/// Each set button is shown once the set size passes its threshold. For example, nTilesInSet =
	/// 4 shows pung and kong and hides quint, and 2 or fewer hides all three. Pass and mah-jongg
	/// buttons are not touched here.
	/// </summary>
	public void ShowCallTileButtons( int nTilesInSet ){
		if( nTilesInSet > 2 ){
			pungButton.GetOrAddComponent<UIMenuNavButton>().Show( 0.4f, 0f, Ease.OutBack );
		}
		else{
			pungButton.GetOrAddComponent<UIMenuNavButton>().Hide( 0.35f, 0f, Ease.InBack );
		}

		if( nTilesInSet > 3 ){
			kongButton.GetOrAddComponent<UIMenuNavButton>().Show( 0.4f, 0f, Ease.OutBack );
		}
		else{
			kongButton.GetOrAddComponent<UIMenuNavButton>().Hide( 0.35f, 0f, Ease.InBack );
		}

		if( nTilesInSet > 4 ){
			quintButton.GetOrAddComponent<UIMenuNavButton>().Show( 0.4f, 0f, Ease.OutBack );
		}
		else{
			quintButton.GetOrAddComponent<UIMenuNavButton>().Hide( 0.35f, 0f, Ease.InBack );
		}
	}

	/// <summary>
	/// Hides only the three set buttons. HideCallTileButtons also hides the pass and mah-jongg
	/// buttons.
	/// </summary>
	public void HideSetCallButtons(){
		pungButton.GetOrAddComponent<UIMenuNavButton>().Hide( 0.35f, 0f, Ease.InBack );
		kongButton.GetOrAddComponent<UIMenuNavButton>().Hide( 0.35f, 0f, Ease.InBack );
		quintButton.GetOrAddComponent<UIMenuNavButton>().Hide( 0.35f, 0f, Ease.InBack );
	}

	public void ShowMahJonggButton(){
		Debug.Log("ShowMahJonggButton");
		mahJonggButton.GetOrAddComponent<UIMenuNavButton>().Show( 0.4f, 0f, Ease.OutBack );
	}

	public void HideMahJonggButton(){
		Debug.Log("HideMahJonggButton");
		mahJonggButton.GetOrAddComponent<UIMenuNavButton>().Hide( 0.35f, 0f, Ease.InBack );
	}

	public void ShowPassButton(){
		passButton.GetOrAddComponent<UIMenuNavButton>().Show( 0.4f, 0f, Ease.OutBack );
	}

	public void HidePassButton(){
		passButton.GetOrAddComponent<UIMenuNavButton>().Hide( 0.35f, 0f, Ease.InBack );
	}

	public void HideCallTileButtons(){
		passButton.GetOrAddComponent<UIMenuNavButton>().Hide( 0.35f, 0f, Ease.InBack );
		pungButton.GetOrAddComponent<UIMenuNavButton>().Hide( 0.35f, 0f, Ease.InBack );
		kongButton.GetOrAddComponent<UIMenuNavButton>().Hide( 0.35f, 0f, Ease.InBack );
		quintButton.GetOrAddComponent<UIMenuNavButton>().Hide( 0.35f, 0f, Ease.InBack );
		mahJonggButton.GetOrAddComponent<UIMenuNavButton>().Hide( 0.35f, 0f, Ease.InBack );
		
		Debug.Log("HideCallTileButtons");
	}

	public void OnPungButton(){
		AnalyticsManager.Instance.LogGameEvent( GoogleAnalyticsTypeEnum.EventsToTrack.NavClick_Pung );

		// The tile count passed matches the set type: 3 for pung, 4 for kong and 5 for quint in
		// the handlers below. After each call the define-joker panel is closed.
		PlayerManager.Instance.localPlayer.MakeCall( TileCallType.Set, SetType.Pung, 3 );
		
		UIManagerMain.Instance.panelDefineJoker.Hide();
	}

	public void OnKongButton(){
		AnalyticsManager.Instance.LogGameEvent( GoogleAnalyticsTypeEnum.EventsToTrack.NavClick_Kong );

		PlayerManager.Instance.localPlayer.MakeCall( TileCallType.Set, SetType.Kong, 4 );
		
		UIManagerMain.Instance.panelDefineJoker.Hide();
	}

	public void OnQuintButton(){
		AnalyticsManager.Instance.LogGameEvent( GoogleAnalyticsTypeEnum.EventsToTrack.NavClick_Quint );

		PlayerManager.Instance.localPlayer.MakeCall( TileCallType.Set, SetType.Quint, 5 );
		
		UIManagerMain.Instance.panelDefineJoker.Hide();
	}

	public void OnPassButton(){
		AnalyticsManager.Instance.LogGameEvent( GoogleAnalyticsTypeEnum.EventsToTrack.NavClick_Pass );

		PlayerManager.Instance.localPlayer.MakeCall( TileCallType.Pass );
		
		UIManagerMain.Instance.panelDefineJoker.Hide();
	}

	public void OnMahJonggButton(){
		AnalyticsManager.Instance.LogGameEvent( GoogleAnalyticsTypeEnum.EventsToTrack.NavClick_MahJongg );

		// The path depends on the tiles held in the rack plus those in exposed sets. Exactly 13
		// (for example 10 + 3) goes through MakeCall. Any other total, such as 14, calls
		// CallMahJongg directly with the local player as the caller.
		if( PlayerManager.Instance.localPlayer.rack.tiles.Count + PlayerManager.Instance.localPlayer.rack.setTiles.Count == 13 ){
			PlayerManager.Instance.localPlayer.MakeCall( TileCallType.MahJongg );
		}
		else{
			PlayerManager.Instance.localPlayer.CallMahJongg( PlayerManager.Instance.localPlayer );
		}
		
		UIManagerMain.Instance.panelDefineJoker.Hide();
	}

	public void OnSubmitCharlestonTilesButton(){
		PlayerManager.Instance.localPlayer.SubmitTilesToPass();
	}

	public void ShowSubmitCharlestonTilesButton(){
		submitCharlestonTilesButton.GetOrAddComponent<UIMenuNavButton>().Show( 0.4f, 0f, Ease.OutBack );
	}

	public void HideSubmitCharlestonTilesButton(){
		submitCharlestonTilesButton.GetOrAddComponent<UIMenuNavButton>().Hide( 0.35f, 0f, Ease.InBack );
	}

	public void OnAutoSortButton(){
		AnalyticsManager.Instance.LogGameEvent( GoogleAnalyticsTypeEnum.EventsToTrack.NavClick_SortTiles );

		// Sorts the local rack, passing a 0.5 duration and a true flag through to the rack.
		PlayerManager.Instance.localPlayer.rack.SortTiles(0.5f, true);
	}
	
	public void ShowDefineJokerButton(){
		defineJokerButton.GetOrAddComponent<UIMenuNavButton>().Show( 0.4f, 0f, Ease.OutBack );
	}

	public void HideDefineJokerButton(){
		defineJokerButton.GetOrAddComponent<UIMenuNavButton>().Hide( 0.35f, 0f, Ease.InBack );
	}

	public void OnDefineJokerButton(){
		AnalyticsManager.Instance.LogGameEvent( GoogleAnalyticsTypeEnum.EventsToTrack.NavClick_DefineJoker );

		// Collects the jokers currently in the rack tiles only, not those in exposed sets.
		Tile[] _jokers = PlayerManager.Instance.localPlayer.rack.tiles.Where(tile => tile.isJoker == true).ToArray();

		// Go straight in if only 1 joker.
		if( _jokers.Length > 0 ){
			// With no jokers nothing opens. With several, the panel opens without a preselected
			// tile so the player can choose one.
			if( _jokers.Length > 1 ){
				UIManagerMain.Instance.panelDefineJoker.Show();
			}
			else{
				UIManagerMain.Instance.panelDefineJoker.Show( 0.4f, 0f, Ease.OutBack, _jokers[0] );
			}
		}
	}

	public void ShowSwapJokerButton(){
		swapJokerButton.GetOrAddComponent<UIMenuNavButton>().Show( 0.4f, 0f, Ease.OutBack );
	}

	public void HideSwapJokerButton(){
		swapJokerButton.GetOrAddComponent<UIMenuNavButton>().Hide( 0.35f, 0f, Ease.InBack );
	}

	public void OnSwapJokerButton(){
		AnalyticsManager.Instance.LogGameEvent( GoogleAnalyticsTypeEnum.EventsToTrack.NavClick_SwapJoker );
		
		// The steal-joker panel receives the local player and handles the swap itself.
		UIManagerMain.Instance.panelStealJoker.OnPlayerStealJokerButton( PlayerManager.Instance.localPlayer );
	}

	/* PLAYER BUTTONS */

	public void InitPlayerButtons(){
		foreach( UIButtonPlayer _playerButton in playerButtons ){
			_playerButton.InitButton();
			
			// Each button is initialised and then tweened out, ready for AnimInPlayerButtons.
			_playerButton.gameObject.GetOrAddComponent<UIMenuNavButton>().Hide( 0.35f, 0f, Ease.InBack );
		}
	}

	public void AnimInPlayerButtons(){
		// Starting at -1 makes the first button's delay 0. Later buttons follow at 0.15, 0.3 and
		// 0.45 seconds, with the whoosh sound scheduled at the same offset.
		int _counter = -1;
		foreach( UIButtonPlayer _playerButton in playerButtons ){
			_counter += 1;
			
			_playerButton.gameObject.GetOrAddComponent<UIMenuNavButton>().Show( 0.5f, _counter * 0.15f, Ease.OutBack );
			DOVirtual.DelayedCall( _counter * 0.15f, delegate() {

				AudioController.Play("Whoosh-Player");

			});
		}

		// Display message to guests.
		if( GlobalSettings.isSingleplayer == false ){
			// In friend games, every non-host client sees the waiting message. In other
			// multiplayer games it shows only while the room holds fewer than two players, whether
			// this client is host or not.
			if( GlobalSettings.multiplayerGameType == MultiplayerGameType.PlayWithFriends ){
				if( PhotonNetwork.isMasterClient == false ){
					guestsWaitingMessage.GetOrAddComponent<UIObject>().Show( 0.4f, 0f, Ease.OutQuad );
				}
			}
			else{
				// Show waiting message to guests if there is just one player.
				if( PhotonNetwork.room.PlayerCount < 2 ){
					guestsWaitingMessage.GetOrAddComponent<UIObject>().Show( 0.4f, 0f, Ease.OutQuad );
				}
			}

			ShowMultiplayerUI();
		}
		else{
			ShowSinglePlayerUI();
		}
	}

	// Assign the player to the first unallocated UIButtonPlayer.
	public void FindButtonForPlayer( Player _player ){
		// At least one button must still have a null owner when this runs; the first such button
		// in array order is chosen.
		playerButtons.FirstOrDefault( p => p.owner == null ).SetButtonOwner( _player );
	}

	public void AnimInPlayMarker( float _time = 0.2f ){
		// Any running scale and fade tweens are stopped first so they don't fight the new ones.
		playMarkerHolderRT.DOKill();
		playMarkerHolderCG.DOKill();

		playMarkerHolder.SetActive( true );
		playMarkerHolderRT.DOScale( Vector3.one, _time ).SetEase( Ease.OutBack );
		playMarkerHolderCG.DOFade( 1f, _time ).SetEase( Ease.Linear );
	}

	/// <summary>
	/// Scales to zero and fades out over a fixed 0.2 seconds. The holder stays active, so
	/// UpdatePlayMarkerValue and the position methods can bring it back.
	/// </summary>
	public void AnimOutPlayMarker(){
		playMarkerHolderRT.DOKill();
		playMarkerHolderCG.DOKill();

		playMarkerHolderRT.DOScale( Vector3.zero, 0.2f ).SetEase( Ease.InBack );
		playMarkerHolderCG.DOFade( 0f, 0.2f ).SetEase( Ease.Linear );
	}

	public void UpdatePlayMarkerValue( float _percent = 1f ){
		if( GlobalSettings.isSingleplayer ) return;

		playMarkerHolder.SetActive( true );

		// The bar shows the remaining share inverted. For example, 0.25 becomes 100 - 25 = 75 and
		// 1 becomes 0. The cast truncates, so 0.333 gives 33 and then 67.
		playMarkerEnergyBar.SetValueCurrent( 100 - (int) ( _percent * 100f ) );
	}
	
	public void UpdatePlayMarkerPos( Vector2 _pos, float _time, bool _showWhenMoving = true ){
		if( GlobalSettings.isSingleplayer ) return;

		playMarkerHolder.SetActive( true );

		// The bar resets to empty whenever the marker moves to a new position.
		playMarkerEnergyBar.SetValueCurrent( 0 );

		// Both animation helpers call DOKill, so the move tween has to start after them. Started
		// before them, it would be cancelled at once. AnimOutPlayMarker uses its own 0.2 seconds
		// rather than _time.
		if( _showWhenMoving ){
			AnimInPlayMarker( _time );
		}
		else{
			AnimOutPlayMarker();
		}

		playMarkerHolderRT.DOAnchorPos( _pos, _time ).SetEase( Ease.InOutQuad );
	}

	public void UpdatePlayMarkerPos( Player _player, float _time ){
		if( GlobalSettings.isSingleplayer ) return;

		Vector2 _pos = _player.playerButton.GetComponent<RectTransform>().anchoredPosition;

		// The offset from the seat's button depends on where that seat is on screen. For example,
		// a bottom button at (0, -400) puts the marker at (0, -150). ScreenPosition values not
		// listed leave the button position unchanged.
		switch( _player.playerButton.screenPositionWhilePlaying ){
			case ScreenPosition.Bottom:
				_pos.y += 250f;
				break;
			case ScreenPosition.Top:
				_pos.x += 92f;
				break;
			case ScreenPosition.Left:
			case ScreenPosition.Right:
				_pos.y -= 88f;
				break;
		}

		// Unlike the Vector2 overload, this one kills existing tweens itself and then moves,
		// scales (with linear ease here) and fades in together.
		playMarkerHolderRT.DOKill();
		playMarkerHolderCG.DOKill();

		playMarkerEnergyBar.SetValueCurrent( 0 );
		playMarkerHolder.SetActive( true );

		playMarkerHolderRT.DOAnchorPos( _pos, _time ).SetEase( Ease.InOutQuad );
		playMarkerHolderRT.DOScale( Vector3.one, _time ).SetEase( Ease.Linear );
		playMarkerHolderCG.DOFade( 1f, _time ).SetEase( Ease.Linear );
	}

	public void ShowMultiplayerUI(){
		// Quit and chat always appear after a 0.35-second delay. Invite appears only in friend
		// games, and the hands button is not shown here.
		DOVirtual.DelayedCall( 0.35f, delegate() {
			quitButton.GetOrAddComponent<UIMenuNavButton>().Show( 0.4f, 0f, Ease.OutBack );
			chatButton.GetOrAddComponent<UIMenuNavButton>().Show( 0.4f, 0f, Ease.OutBack );
			
			if( GlobalSettings.multiplayerGameType == MultiplayerGameType.PlayWithFriends ){
				inviteFriendsButton.GetOrAddComponent<UIMenuNavButton>().Show( 0.4f, 0f, Ease.OutBack );
			}
		});
	}
	
	public void ShowSinglePlayerUI(){
		// In single player the target-hand area is hidden at once. Only the quit button appears,
		// after the same 0.35-second delay as in multiplayer.
		targetHandHolder.GetOrAddComponent<UIObject>().HideImmediate();
		
		DOVirtual.DelayedCall( 0.35f, delegate() {
			quitButton.GetOrAddComponent<UIMenuNavButton>().Show( 0.4f, 0f, Ease.OutBack );
		});
	}

	public void ShowInviteFriendsButton(){
		inviteFriendsButton.GetOrAddComponent<UIMenuNavButton>().Show( 0.4f, 0f, Ease.OutBack );
	}
	
	public void HideInviteFriendsButton(){
		inviteFriendsButton.GetOrAddComponent<UIMenuNavButton>().Hide( 0.35f, 0f, Ease.InBack );
	}

	public void ShowChatButton(){
		chatButton.GetOrAddComponent<UIMenuNavButton>().Show( 0.4f, 0f, Ease.OutBack );
	}
	
	public void HideChatButton(){
		chatButton.GetOrAddComponent<UIMenuNavButton>().Hide( 0.35f, 0f, Ease.InBack );
	}

	public void ShowHandsButton(){
		handsButton.GetOrAddComponent<UIMenuNavButton>().Show( 0.4f, 0f, Ease.OutBack );
	}

	public void HideHandsButton(){
		handsButton.GetOrAddComponent<UIMenuNavButton>().Hide( 0.35f, 0f, Ease.InBack );
	}

	/// <summary>
	/// The slide-in container and the exit-game panel open together.
	/// </summary>
	public void ShowQuitGameMenu(){
		UIManagerMain.Instance.panelFromLeft.Show( 0.4f, 0f, Ease.OutBack );
		UIManagerMain.Instance.panelExitGame.Show( 0.4f, 0f, Ease.OutBack );
	}

	public void OnShowFriendsButtonClick(){
		AnalyticsManager.Instance.LogGameEvent( GoogleAnalyticsTypeEnum.EventsToTrack.NavClick_InGameFriendsMenu );
		
		UIManagerMain.Instance.panelFromLeft.Show( 0.4f, 0f, Ease.OutBack );

		// Clicks on the done button are enabled before the invite panel is shown.
		UIManagerMain.Instance.panelInviteFriends.AllowDoneButtonClicks( true );
		UIManagerMain.Instance.panelInviteFriends.Show( 0.4f, 0f, Ease.OutBack );
	}

	public void OnHandsBtnClick(){
		AnalyticsManager.Instance.LogGameEvent( GoogleAnalyticsTypeEnum.EventsToTrack.NavClick_ShowBBHands );

		UIManagerMain.Instance.panelHands.Show( 0.4f, 0f, Ease.OutBack );
	}

	public void ShowStartGameButton( bool _show ){
		if( _show ){
			startGameButton.GetOrAddComponent<UIMenuNavButton>().Show( 0.4f, 0f, Ease.OutBack );
			// Showing the start button also tweens out the guest waiting message. Hiding it leaves
			// that message as it is.
			guestsWaitingMessage.GetOrAddComponent<UIObject>().Hide( 0.35f, 0f, Ease.InBack, true );
		}
		else{
			startGameButton.GetOrAddComponent<UIMenuNavButton>().Hide( 0.35f, 0f, Ease.InBack );
		}
	}

	public void AnimOutSetupUI(){
		guestsWaitingMessage.GetOrAddComponent<UIObject>().Hide( 0.35f, 0f, Ease.OutQuad, true );
	}

	public void OnStartGameButton(){
		AnalyticsManager.Instance.LogGameEvent( GoogleAnalyticsTypeEnum.EventsToTrack.NavClick_StartGame );

		// The button is hidden before GameManager starts the game.
		ShowStartGameButton( false );
		GameManager.Instance.StartGame();
	}

	public void PlayerJoined(){
		// Show the Start Game button to the Host.
		if( PhotonNetwork.playerList.Length > 1 ){
			if( PhotonNetwork.isMasterClient ){
				ShowStartGameButton( true );
			}
			else{
				// Not host.	
				guestsMessageText.text = "Waiting for host to start the game";
				guestsWaitingMessage.GetOrAddComponent<UIObject>().Show( 0.5f, 0f, Ease.OutBack );
			}
		}
	}

	public void PlayerLeft(){
		// Only the host reacts. Once fewer than two players remain, the lobby returns to its
		// waiting state with the start button hidden.
		if( PhotonNetwork.isMasterClient){
			if( PhotonNetwork.playerList.Length < 2){
				// One player - the host - is in.
				ShowStartGameButton( false );
				guestsMessageText.text = "Waiting for other players to join";
				guestsWaitingMessage.GetOrAddComponent<UIObject>().Show( 0.5f, 0f, Ease.OutBack );
			}
		}
	}

	public void SetTargetHand( int _handNumber = -1, string _handString = "Select a hand", string _quickHandNameDescription = "", string _quickHandPointsDescription = "", string _quickHandShortDescription = "", string _quickHandLongDescription = "" ){
		// The default string is compared by value as the unset sentinel. Any other string,
		// including an empty one, is treated as a chosen hand and shows the holder and all four
		// description fields.
		if( _handString == "Select a hand" ){
			targetHandHolder.GetOrAddComponent<UIObject>().Hide( 0.35f, 0f, Ease.OutQuad, true );
			targetHandBeenSet = false;
			targetHandDefaultText.gameObject.SetActive( true );

			quickHandNameDescription.gameObject.SetActive( false );
			quickHandPointsDescription.gameObject.SetActive( false );
			quickHandShortDescription.gameObject.SetActive( false );
			quickHandLongDescription.gameObject.SetActive( false );
		}
		else{
			targetHandHolder.GetOrAddComponent<UIObject>().Show( 0.4f, 0f, Ease.OutQuad );
			// The holder object is also activated directly, alongside the Show tween.
			targetHandHolder.SetActive( true );
			targetHandBeenSet = true;
			targetHandDefaultText.gameObject.SetActive( false );

			quickHandNameDescription.gameObject.SetActive( true );
			quickHandPointsDescription.gameObject.SetActive( true );
			quickHandShortDescription.gameObject.SetActive( true );
			quickHandLongDescription.gameObject.SetActive( true );
		}

		// The text fields are written in both branches. In the unset state the four description
		// fields are written but stay hidden.
		targetHandDefaultText.text = _handString;

		quickHandNameDescription.text = _quickHandNameDescription;
		quickHandPointsDescription.text = _quickHandPointsDescription;
		quickHandShortDescription.text = _quickHandShortDescription;
		quickHandLongDescription.text = _quickHandLongDescription;

		// -1 means no hand number and skips logging. Otherwise the event name is the enum member's
		// name followed by the number, so hand 7 logs that name with "7" appended.
		if( _handNumber != -1 ){
			AnalyticsManager.Instance.LogGameEvent( GoogleAnalyticsTypeEnum.EventsToTrack.SubNavClick_SelectHandNumber_.ToString() + _handNumber.ToString() );
		}
	}

	public void Win(){
		// Random.Range with int bounds excludes the upper bound, so with 5 hands the index is 0 to
		// 4.
		PlayerManager.Instance.localPlayer.winningHand = HandManager.Instance.hands[Random.Range( 0, HandManager.Instance.hands.Count )];

		PlayerManager.Instance.localPlayer.CallMahJongg( PlayerManager.Instance.localPlayer );
	}

	public void OnReportBugButton(){
		// Hands the collected debug log to DebugLogManager's email routine.
		DebugLogManager.Instance.EmailLog();
	}
}

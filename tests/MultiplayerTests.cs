using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Host;
using PlayFab;
using PlayFab.ClientModels;
using PlayFab.StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Multiplayer games through the room-server stand-in, one client: the local human hosts or
	/// joins, computer players take the empty seats, and the human acts through the typed commands.
	/// </summary>
	public class MultiplayerTests : GameDriver
	{
		static UIPanelGameplay Gameplay { get { return UIManagerMain.Instance.panelGameplay; } }
		/// <summary>
		/// The screen dump is what most assertions search, with lines of the form "path/child:
		/// text".
		/// </summary>
		static string Screen { get { return CommandInterpreter.Show(); } }
		static string Scene { get { return SceneManager.GetActiveScene().name; } }

		/// <summary>Two accounts that are friends; the first has a game invite from the second to buddy's room, gone unless opened.</summary>
		static void MakeFriends()
		{
			// Registering logs the new account in, so LoggedIn read right after each call is that
			// account. ToArray forces both registrations to run before the friend lists are
			// filled.
			var accounts = new[] { "hostess", "buddy" }.Select(name =>
			{
				PlayFabClientAPI.RegisterPlayFabUser(new RegisterPlayFabUserRequest { Username = name, Email = name + "@mail.example", Password = "secret1" }, r => { }, e => { });
				return PlayFabBackend.LoggedIn;
			}).ToArray();
			accounts[0].Friends[accounts[1].PlayFabId] = new List<string> { "InviteStatus:Accepted" };
			accounts[1].Friends[accounts[0].PlayFabId] = new List<string> { "InviteStatus:Accepted" };
			// The invite is a ^-separated list of key|value pairs, stored under the sender's id
			// and invite number 7. Its RoomId names the room OpenBuddysRoom adds, and IsOpen true
			// keeps it offered.
			accounts[0].ReadOnlyData["invite_" + accounts[1].PlayFabId + "_7"] = "Host|" + accounts[1].PlayFabId
				+ "^HostUserName|buddy^RoomId|buddys-room^GameSpeed|Fast^TimeSent|" + DateTime.UtcNow + "^AvatarId|panda^InviteId|7^IsOpen|true";
			// Logging out leaves the login to the test's own typed commands.
			PlayFabBackend.LoggedIn = null;
		}

		/// <summary>Buddy's room with buddy in it: another client's, so it is put straight into the stand-in's room list.</summary>
		static void OpenBuddysRoom()
		{
			// Room has no public constructor, so it is built by reflection with the invite's room
			// name and four seats. One player goes into its private list, and the room goes into
			// PhotonNetwork's private room list, where a join can find it.
			var room = (Room)Activator.CreateInstance(typeof(Room), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { "buddys-room", new RoomOptions { MaxPlayers = 4 } }, null);
			((List<PhotonPlayer>)typeof(Room).GetField("players", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(room)).Add(new PhotonPlayer());
			((List<Room>)typeof(PhotonNetwork).GetField("rooms", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Add(room);
		}

		/// <summary>From the start, logged in as the host, to the multiplayer panel of a game with friends.</summary>
		void StartWithFriends()
		{
			MakeFriends();
			host.Start("MainMenuScene");
			// The waits give the menu, the login panel and the backend time to answer before the
			// next call. The login uses the first account from MakeFriends.
			Run("wait 3", "call UIPanelMainMenu.ShowLoginPanel", "wait 1", "type UIPanelLogin.emailInput hostess@mail.example",
				"type UIPanelLogin.passwordInput secret1", "call UIPanelLogin.OnLoginButton", "wait 2", "call UIPanelMainMenu.InitPlayWithFriendsGame", "wait 2");
		}

		/// <summary>Hosts a game with friends (slow unless fast) and starts it without inviting anyone.</summary>
		void HostAndStart(bool fast = false)
		{
			host.Start("MainMenuScene");
			Run("wait 3", "call UIPanelMainMenu.InitPlayWithFriendsGame", "wait 2");
			// One press of the speed toggle gives the fast game; without it the game stays slow.
			if (fast) Run("call UIPanelMultiplayerNav.OnGameSpeedToggle");
			Run("call UIPanelMultiplayerNav.OnHostGameButton", "wait 2", "call UIPanelInviteFriends.OnDoneInvitingBtnClick",
				"wait 1", "call UIPanelGameplay.OnStartGameButton");
		}

		/// <summary>Waits out the deal and skips the Charleston with the C key.</summary>
		void SkipCharleston()
		{
			// The C key is pressed only once the remaining-tiles count is shown and equals the
			// tiles still to deal, the same point StartGame in the driver waits for.
			Assert.True(Until(() => State == GameState.Dealing && DeckManager.Instance.remainingTilesText.gameObject.activeSelf
				&& DeckManager.Instance.remainingTilesText.text == DeckManager.Instance.tilesToBeDealt.Count.ToString(), 60, 0.05f));
			Run("wait 0.1", "key C");
			Assert.True(Until(() => State == GameState.Playing, 3));
		}

		/// <summary>The local human's part at this moment: review, pass, vote, declare, pass a call or discard.</summary>
		void ActForLocal()
		{
			var actions = UIManagerMain.Instance.panelInstructionsActions;
			// During the Charleston the checks run in order: close the hand review, vote yes to a
			// second Charleston, choose 2 courtesy tiles, submit once the button shows, or else
			// select one more tile. Each call does at most one of these, so repeated calls from
			// Until walk through a whole pass.
			if (State == GameState.Charleston)
			{
				if (CharlestonManager.Instance.charlestonState == CharlestonState.ReviewHandsTimeout && UIManagerMain.Instance.panelHands.open)
					Run("call UIPanelHands.OnCloseButton");
				else if (actions.open && actions.secondCharlestonVoteButtons.activeInHierarchy)
					Run("call UIPanelInstructionsActions.OnSecondCharlestonVoteButton true");
				else if (actions.open && actions.courtesyPassVoteButtons.activeInHierarchy)
					Run("call UIPanelInstructionsActions.OnSelectCourtesyNumber 2");
				else if (Shown(Gameplay.submitCharlestonTilesButton))
					Run("call UIPanelGameplay.OnSubmitCharlestonTilesButton");
				else if (Local.rack.charlestonTiles.Count < Local.nCharlestonTilesToPass)
				{
					// Jokers and tiles already chosen are never picked, and nothing is clicked if
					// no such tile is left.
					Tile tile = Local.rack.tiles.FirstOrDefault(t => !t.isJoker && !Local.rack.charlestonTiles.Contains(t));
					if (tile) Run("click " + tile.name);
				}
			}
			else if (Shown(Gameplay.passButton)) Run("call UIPanelGameplay.OnPassButton");
			else if (Local.myTurn && Local.rack.tiles.Count + Local.rack.setTiles.Count == 14)
			{
				// A single, so pairs and jokers stay for calls.
				Tile tile = Local.rack.tiles.Where(t => !t.isJoker).OrderBy(t => Local.rack.tiles.Count(o => o.suit == t.suit && o.value == t.value)).First();
				// The click is skipped when the tile is already selected, so a repeated call does
				// not click it a second time.
				if (Local.rack.selectedTileForDiscard != tile) Run("click " + tile.name);
				if (Shown(Gameplay.discardButton)) Run("call UIPanelGameplay.OnDiscardTile");
			}
		}

		[Fact]
		public void AGameWithFriendsIsHostedWithAnInviteAndPlayedOverRpcsToTheEndPanel()
		{
			StartWithFriends();
			// The invite MakeFriends left for the host account shows in the invite list after
			// login.
			Assert.Contains("InviteElement(Clone)/usernameText: buddy", Screen);
			// Closing the panel asks whether to exit; answering no must leave the multiplayer
			// panel open.
			Run("call UIPanelMultiplayerNav.OnCloseButton", "wait 1", "call UIPanelExitGame.OnExitNoButton", "wait 1");
			Assert.True(UIManagerMain.Instance.panelMultiplayerNav.open);
			Run("call UIPanelMultiplayerNav.OnGameSpeedToggle", "call UIPanelMultiplayerNav.OnHostGameButton", "wait 2");
			Assert.Contains("FriendElement(Clone)/usernameText: buddy", Screen);
			Assert.True(Shown(Gameplay.inviteFriendsButton));
			// Sending writes the invite into the friend's read-only data and adds one push note,
			// and both are checked below.
			Run("call UIFriendElement.OnSendGameInviteButton", "wait 0.5");
			Assert.Contains("Game invite has been sent!", Screen);
			Assert.Contains("PlayWithFriends_Game/SubNavClick_SendGameInvite", SA.Analytics.Google.Manager.Client.SentHits);
			var buddy = PlayFabBackend.Accounts.Single(a => a.Username == "buddy");
			Assert.Contains(buddy.ReadOnlyData.Values, invite => invite.Contains("HostUserName|hostess^RoomId|" + PhotonNetwork.room.Name + "^GameSpeed|Fast"));
			Assert.Single(buddy.PushNotes);
			// Once buddy is no longer a friend, the list's next refresh leaves no row for them.
			buddy.Friends.Clear();
			PlayFabBackend.Accounts.Single(a => a.Username == "hostess").Friends.Clear();
			Run("wait 11");
			Assert.DoesNotContain("FriendElement(Clone)/usernameText: buddy", Screen);

			Run("call UIPanelInviteFriends.OnDoneInvitingBtnClick", "wait 1", "call UIPanelGameplay.OnStartGameButton");
			// Until steps half a second at a time and calls ActForLocal between steps, carrying
			// the human through the Charleston into play, for up to 300 s.
			Assert.True(Until(() => State == GameState.Playing, 300, 0.5f, ActForLocal));
			// The three empty seats are filled by computer players; the host account sits in the
			// fourth.
			Assert.Equal(new[] { "Birdie Bot 1", "Birdie Bot 2", "Birdie Bot 3", "hostess" },
				PlayerManager.Instance.players.Select(p => p.playerName).OrderBy(n => n));
			// The fast speed chosen above gives a 30 s turn.
			Assert.Equal(30, GlobalSettings.playerTurnTime);
			// Play goes on until the human is back at 13 tiles after a discard and at least 8
			// tiles lie discarded.
			Assert.True(Until(() => Local.rack.tiles.Count == 13 && DeckManager.Instance.discardedTiles.Count >= 8, 120, 0.5f, ActForLocal));
			Run("key I");
			Assert.True(Until(() => Screen.Contains("panelEndGame/header: Mah Jongg!"), 10));
			Assert.Contains(buddy.ReadOnlyData.Values, invite => invite.EndsWith("IsOpen|false"));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void AQuickMatchFindsNoTableMakesAVisibleRoomAndStartsWithComputerPlayersInAClosedRoom()
		{
			host.Start("MainMenuScene");
			Run("wait 3", "call UIPanelMainMenu.InitQuickMatchGame");
			Assert.True(Until(() => Screen.Contains("No open tables found.\nCreating new game."), 5, 0.05f));
			Assert.True(Until(() => PhotonNetwork.room != null, 1, 0.05f));
			Assert.True(PhotonNetwork.isMasterClient && PhotonNetwork.room.IsVisible);
			// With no open table, the new room is visible and carries the slow speed under "gs".
			Assert.Equal((int)GameSpeed.Slow, PhotonNetwork.room.CustomProperties["gs"]);

			Run("wait 2", "call UIPanelGameplay.OnStartGameButton");
			Assert.True(Until(() => State == GameState.Dealing, 60, 0.5f));
			Assert.Equal(3, PlayerManager.Instance.players.Count(p => p.isNpc));
			// Starting the game hides the room, sets its "open" property to the string "false",
			// and cuts its max players to 1.
			Assert.False(PhotonNetwork.room.IsVisible);
			Assert.Equal("false", PhotonNetwork.room.CustomProperties["open"]);
			Assert.Equal(1, PhotonNetwork.room.MaxPlayers);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void JoiningFromAnInviteShowsTheFailureAndGoesBackToTheMenu()
		{
			StartWithFriends();
			Assert.Contains("InviteElement(Clone)/gameSpeedText: Speed: Fast", Screen);
			Run("call UIInviteElement.OnJoinGameButton", "wait 0.5");
			Assert.Contains("Failed to join game. Returning to the main menu.", Screen);
			Assert.True(Until(() => Scene == "MainMenuScene", 5));
			Run("wait 1");
			Assert.Contains("panelMainMenu/usernameText: hostess", Screen);
			Assert.False(PhotonNetwork.connected);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void AGuestJoiningFromAnInviteWaitsForTheHostInAGameWithFriendsAndTheInviteIsDeleted()
		{
			StartWithFriends();
			OpenBuddysRoom();
			Run("call UIInviteElement.OnJoinGameButton", "wait 3");
			Assert.False(PhotonNetwork.isMasterClient);
			Assert.Contains("guestsMessageText: Waiting for host to start the game", Screen);
			Assert.True(Shown(Gameplay.inviteFriendsButton));
			// Joining from the invite deletes it from the host account's read-only data.
			Assert.Empty(PlayFabBackend.Accounts.Single(a => a.Username == "hostess").ReadOnlyData);
			// A guest's own shuffle is not used: its deck and the waiting message stay for the host's order.
			Tile[] deck = Deck.allTiles.ToArray();
			Run("call DeckManager.ShuffleTilesIds", "wait 1");
			Assert.Equal(deck, Deck.allTiles);
			Assert.Contains("guestsMessageText: Waiting for host to start the game", Screen);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void ACourtesyPassNobodyWantsIsSkippedAndForcesNoTilesDuringPlay()
		{
			HostAndStart(true);
			var buttons = UIManagerMain.Instance.panelInstructionsActions.courtesyPassVoteButtons;
			// The act callback plays for the human only before the courtesy choice, so the test
			// casts the human's vote itself.
			Assert.True(Until(() => Charleston == CharlestonState.CourtesyPassChoice && buttons.activeInHierarchy, 300, 0.05f,
				() => { if (Charleston != CharlestonState.CourtesyPassChoice) ActForLocal(); }));
			// Every seat votes no courtesy tiles: the others' votes come through the room at once.
			foreach (Player player in Players.Where(p => p != Local))
				PhotonView.Get(MultiplayerManager.Instance).RPC("PUNRegisterCourtesyPassTilesNumber", PhotonTargets.All, player.playerId, 0);
			// The human's vote of 0 is cast after the other three are registered.
			Run("call UIPanelInstructionsActions.OnSelectCourtesyNumber 0");
			Assert.True(Until(() => State == GameState.Playing, 10));

			// Play goes on past the Charleston's time with no tiles chosen for anyone.
			Until(() => false, GlobalSettings.charlestonTime + 5, 0.5f, ActForLocal);
			Assert.Equal(CharlestonState.Complete, Charleston);
			Assert.Equal(GameState.Playing, State);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void ChatMessagesAppearInTheChatAndTheBadgeShowsOnlyWhileItIsClosed()
		{
			HostAndStart();
			var chat = UIManagerMain.Instance.panelChat;
			// A friend's message comes in through the room while the chat is closed.
			PhotonView.Get(MultiplayerManager.Instance).RPC("PUNSubmitChat", PhotonTargets.All, "buddy - Hi all");
			// The unread badge shows because the chat panel is closed when the message arrives.
			Assert.True(chat.newMessageNotification.activeInHierarchy);
			Run("call UIPanelChat.OnChatButton", "wait 1");
			Assert.False(chat.newMessageNotification.activeInHierarchy);
			Run("call UIPanelChat.OnQuickChatButton Hello!", "type UIPanelChat.inputField Nice tile", "call UIPanelChat.OnSubmitButton", "wait 1");
			string me = GlobalSettings.givenName;
			// Each message is added as "name - text" on a new line in the order received, so the
			// text starts with a newline.
			Assert.Equal("\nbuddy - Hi all\n" + me + " - Hello!\n" + me + " - Nice tile", chat.chatText.text);
			Assert.False(chat.newMessageNotification.activeInHierarchy);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void ATurnOrACallNotMadeInTheSlowGamesTimeIsTakenForThePlayer()
		{
			HostAndStart();
			SkipCharleston();
			// A discard the player could call stays open to them for the 40 s call window.
			Assert.True(Until(() => Shown(Gameplay.passButton), 600, 0.5f, () => { if (Local.myTurn) ActForLocal(); }));
			// At 38 s the call is still open inside its 40 s window; within 3 s more it is passed
			// for the player and the button goes.
			Run("wait 38");
			Assert.True(Shown(Gameplay.passButton));
			Assert.True(Until(() => !Shown(Gameplay.passButton), 3));

			// Their turn is played for them once its 60 s are out.
			Assert.True(Until(() => Local.myTurn && Local.rack.tiles.Count == 14, 120, 0.5f, () => { if (Shown(Gameplay.passButton)) ActForLocal(); }));
			// At 58 s the turn is still open with 14 tiles; 3 s later a tile has been discarded
			// for the player, leaving 13, and the last discard is theirs.
			Run("wait 58");
			Assert.True(Local.myTurn && Local.rack.tiles.Count == 14);
			Run("wait 3");
			Assert.Equal(13, Local.rack.tiles.Count);
			Assert.Equal(Local, DeckManager.Instance.discardedTiles.Last().owner);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void PlayAgainReopensTheRoomForTheNextGameAndQuitLeavesIt()
		{
			host.Start("MainMenuScene");
			Run("wait 3", "call UIPanelMainMenu.InitQuickMatchGame", "wait 3", "call UIPanelGameplay.OnStartGameButton");
			SkipCharleston();
			// The room name is kept so the test can show that play again reuses the same room.
			string room = PhotonNetwork.room.Name;
			Run("key I");
			Assert.True(Until(() => Screen.Contains("panelEndGame/header: Mah Jongg!"), 10));
			Run("call UIPanelEndGame.OnPlayAgainButton");
			// Play again puts the room back in the pregame state with four seats, and the room is
			// visible again.
			Assert.True(Until(() => GlobalSettings.playAgain && State == GameState.Pregame && PhotonNetwork.room.MaxPlayers == 4, 5));
			Assert.Equal(room, PhotonNetwork.room.Name);
			Assert.True(PhotonNetwork.room.IsVisible);
			Run("wait 2", "call UIPanelGameplay.OnStartGameButton");
			Assert.True(Until(() => State == GameState.Dealing, 60, 0.5f));
			Assert.False(PhotonNetwork.room.IsVisible);

			// Quitting from the menu leaves the room and disconnects on the way back to the main
			// menu.
			Run("call UIPanelGameplay.ShowQuitGameMenu", "wait 1", "call UIPanelExitGame.OnExitYesButton");
			Assert.True(Until(() => Scene == "MainMenuScene", 5));
			Assert.False(PhotonNetwork.connected);
			Assert.Null(PhotonNetwork.room);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TheHostLosingTheNetworkGoesBackToTheMenuAndOfflineNoGameConnects()
		{
			HostAndStart(true);
			SkipCharleston();
			// The "net off" command cuts the network mid-game; the host is told and sent back to
			// the menu.
			Run("net off", "wait 0.5");
			Assert.Contains("Connection failed. Returning to the main menu.", Screen);
			Assert.True(Until(() => Scene == "MainMenuScene", 5));
			Assert.False(PhotonNetwork.connected);
			Assert.Null(PhotonNetwork.room);

			// A quick match tried while still offline cannot connect and also returns to the menu.
			Run("wait 3", "call UIPanelMainMenu.InitQuickMatchGame", "wait 2");
			Assert.Contains("Could not connect to multiplayer. Returning to the main menu.", Screen);
			Assert.True(Until(() => Scene == "MainMenuScene", 5));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void AfterTheConnectionIsLostTheReconnectIsTriedAndItsFailureTakesThePlayerToTheMenu()
		{
			HostAndStart(true);
			SkipCharleston();
			// Key D drops the connection. Pressing it again while disconnected starts a reconnect,
			// and when that fails the player is sent to the menu.
			Run("key D", "wait 1");
			Assert.False(PhotonNetwork.connected);
			Run("key D");
			Assert.Contains("Attempting to reconnect", Screen);
			Run("wait 0.5");
			Assert.Contains("Failed to join game. Returning to the main menu.", Screen);
			Assert.True(Until(() => Scene == "MainMenuScene", 5));
			Assert.False(PhotonNetwork.connected);
			Assert.Empty(Engine.Errors);
		}
	}
}

/*
 * Drives the game from its main menu through the host's text commands (call a method, type into an
 * input, press a key, wait, switch the network) and checks three things after each step: the
 * screen text the command interpreter prints, the backend's account records, and the files in the
 * data folder. The helpers build on one another. Start loads the menu scene. OpenLogin,
 * CreateAccount and Login work the login panel. PlayGame ends a single-player game with the debug
 * keys. Befriend and HostAndInvite set up the friend and invite states the later assertions read.
 * Restart quits through the host before Engine.Reset and keeps the data folder, so anything saved
 * on quitting is there on the next start.
 */
using System;
using System.IO;
using System.Linq;
using Host;
using PlayFab.StandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	/// <summary>The backend's uses (accounts, login, recovery, profile, friends, invites, inbox, points), each from the start of the main menu scene against the PlayFab stand-in.</summary>
	public class BackendTests : GameTest
	{
		static PlayFabManager PF { get { return PlayFabManager.Instance; } }
		static UIManagerMain UI { get { return UIManagerMain.Instance; } }
		/// <summary>
		/// The screen as the host prints it, one "name: text" line per visible text or input,
		/// sometimes with a parent path in front; the assertions search it for those lines.
		/// </summary>
		static string Screen { get { return CommandInterpreter.Show(); } }
		static PlayFabAccount Account(string name) { return PlayFabBackend.Accounts.Find(a => a.Username == name); }

		/// <summary>
		/// Every test and every Restart begin here. The wait lets the scene's Start methods and the
		/// first backend answers run before any command is given.
		/// </summary>
		void Start() { host.Start("MainMenuScene"); Run("wait 6"); }

		/// <summary>Quits and starts again on the same data folder.</summary>
		void Restart() { host.Quit(); Engine.Reset(); Start(); }

		void OpenLogin() { Run("call UIPanelMainMenu.ShowLoginPanel", "wait 2"); }

		void SubmitNewAccount(string name, string email, string password, string confirm)
		{
			Run("type UIPanelLogin.usernameInput " + name, "type UIPanelLogin.emailInputCreateAccount " + email,
				"type UIPanelLogin.passwordInputCreateAccount " + password, "type UIPanelLogin.confirmPasswordInput " + confirm,
				"call UIPanelLogin.OnCreateAccountButton", "wait 2");
		}

		void CreateAccount(string name)
		{
			// While a player is logged in, the first ShowLoginPanel logs them out (the
			// wrong-password test sees Guest Player right after it), so a second call is needed to
			// reach the form.
			if (PF.loggedIn) OpenLogin();
			OpenLogin();
			// The first press switches the login panel to its create-account form;
			// SubmitNewAccount presses the same button again to send the form.
			Run("call UIPanelLogin.OnCreateAccountButton");
			SubmitNewAccount(name, name + "@mail.example", name + "-pw1", name + "-pw1");
		}

		void Login(string name, string password = null)
		{
			if (PF.loggedIn) OpenLogin();
			OpenLogin();
			Run("type UIPanelLogin.emailInput " + name + "@mail.example", "type UIPanelLogin.passwordInput " + (password ?? name + "-pw1"),
				"call UIPanelLogin.OnLoginButton", "wait 2");
		}

		/// <summary>The first active friend row showing that player.</summary>
		static UIFriendElement Row(string name)
		{
			// Gives null when no active row shows that name. Tests use this to check that a
			// removed friend is gone.
			return UI.panelFriends.friendElements.FirstOrDefault(e => e.gameObject.activeInHierarchy && e.usernameText.text == name);
		}

		/// <summary>A single-player game ended at once by the debug keys T/Y/U/I, won by the local
		/// player or the one after it; the points it moved; then back to the menu.</summary>
		int PlayGame(bool win)
		{
			// Starts the game and waits long enough for it to be dealt, so that PlayerManager
			// already has its players and its local player.
			Run("call UIPanelMainMenu.InitSinglePlayerGame", "wait 40");
			var playerManager = PlayerManager.Instance;
			int me = Array.IndexOf(playerManager.players, playerManager.localPlayer);
			int before = PF.GetLocalPoints();
			Run("key " + "TYUI"[win ? me : (me + 1) % 4], "wait 30");
			// The change in the local total, which is negative after a loss. Callers add it to the
			// 10000 start to predict the totals.
			int moved = PF.GetLocalPoints() - before;
			// Declining to play again returns to the main menu, so the next helper starts from
			// there.
			Run("call UIPanelEndGame.OnDontPlayAgainButton", "wait 6");
			return moved;
		}

		void Befriend(string from, string to)
		{
			Login(from);
			// The first player searches by username and sends an invite. The second then logs in
			// and accepts it, so each ends up in the other's friend list.
			Run("call UIPanelMainMenu.ShowFriendsPanel", "wait 2", "call UIPanelFriends.OnNewFriendsButton", "type UIPanelFriends.findFriendsInput " + to,
				"call UIPanelFriends.OnSearchForFriendsButton", "wait 1", "call UIFriendElement.OnAddFriendButton", "wait 1", "call UIPanelMainMenu.HideFriendsPanel", "wait 2");
			Login(to);
			Run("call UIPanelMainMenu.ShowFriendsPanel", "wait 2", "call UIFriendElement.OnAcceptFriendInviteButton", "wait 1", "call UIPanelMainMenu.HideFriendsPanel", "wait 2");
		}

		/// <summary>Hosts a game with friends and invites the only friend from the invite panel.</summary>
		void HostAndInvite(bool fast)
		{
			Run("call UIPanelMainMenu.InitPlayWithFriendsGame", "wait 5");
			// Without the toggle the game stays at its default speed, which the invite row shows
			// as "Speed: Slow".
			if (fast) Run("call UIPanelMultiplayerNav.OnGameSpeedToggle");
			Run("call UIPanelMultiplayerNav.OnHostGameButton", "wait 3", "call UIFriendElement.OnSendGameInviteButton", "wait 1");
		}

		UIInviteElement OpenInvites()
		{
			Run("call UIPanelMainMenu.InitPlayWithFriendsGame", "wait 5");
			// Opening the multiplayer panel without hosting shows the received invites; tests read
			// the first row.
			return UI.panelMultiplayerNav.inviteElements[0];
		}

		/// <summary>
		/// Closes the multiplayer panel and confirms leaving, which brings the player back to the
		/// main menu.
		/// </summary>
		static readonly string[] LeaveGame = { "call UIPanelMultiplayerNav.OnCloseButton", "wait 1", "call UIPanelExitGame.OnExitYesButton", "wait 5" };

		[Fact]
		public void CreateAccountRefusesBadInputThenLogsInWithTheOfflinePoints()
		{
			// Points and feathers earned before any account exists are seeded here. The account
			// created later must take them over and clear the local keys.
			UEncryptPrefs.SetInt("offlinePointsWon", 240);
			UEncryptPrefs.SetInt("offlineFeathers", 2);
			PlayerPrefs.Save();
			Start();
			OpenLogin();
			Run("call UIPanelLogin.OnCreateAccountButton");
			SubmitNewAccount("ann!", "ann@mail.example", "secret1", "secret1");
			// The first submission fails on the "!" in the name, the second on the unmatched
			// passwords; only the third makes the account.
			Assert.Contains("createAccountInstructions: Usernames can only contain alphanumeric characters", Screen);
			SubmitNewAccount("ann", "ann@mail.example", "secret1", "secret2");
			Assert.Contains("createAccountInstructions: Passwords do not match", Screen);
			SubmitNewAccount("ann", "ann@mail.example", "secret1", "secret1");
			Assert.Contains("usernameText: ann", Screen);
			var ann = Account("ann");
			// The new account carries the offline totals as text. Its DisplayName holds the avatar
			// id: panda for a new account, while stock avatar 1 gives tiger further down.
			Assert.Equal(("240", "2", "panda"), (ann.Data["PointsWon"], ann.Data["Feathers"], ann.DisplayName));
			Assert.False(UEncryptPrefs.HasKey("offlinePointsWon"));

			OpenLogin();
			// Two calls again: the first logs the new account out, the second opens the form.
			OpenLogin();
			Run("call UIPanelLogin.OnCreateAccountButton");
			SubmitNewAccount("ann", "ann2@mail.example", "secret1", "secret1");
			Assert.Contains("createAccountInstructions: Username not available", Screen);
			// The refused account's email and password are not kept to log in with later.
			Assert.False(PF.CanLoginWithSavedData());
			SubmitNewAccount("bob", "bob@mail.example", "secret1", "secret1");
			Assert.Contains("usernameText: bob", Screen);
			// The second account gets the default avatar too.
			Assert.Equal("panda", Account("bob").DisplayName);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void LoginRefusesAWrongPasswordLogsOutAndComesBackFromSavedCredentialsUntilTheNetworkIsLost()
		{
			Start();
			CreateAccount("ann");
			OpenLogin();
			Assert.Contains("usernameText: Guest Player", Screen);
			Login("ann", "wrong");
			Assert.Contains("loginInstructions: Your login credentials are\ninvalid", Screen);
			Run("type UIPanelLogin.passwordInput ann-pw1", "call UIPanelLogin.OnLoginButton", "wait 2");
			Assert.Contains("usernameText: ann", Screen);
			// The credentials are saved, since the restart below logs in from them, yet the
			// address does not appear in prefs.json as plain text.
			Assert.DoesNotContain("ann@mail.example", File.ReadAllText(Path.Combine(dataFolder, "prefs.json")));

			Restart();
			Assert.True(PF.loggedIn);
			Assert.Contains("usernameText: ann", Screen);
			// "net off" disconnects through NetworkConnectivity.SetConnected. The game then falls
			// back to the guest player and drops the saved login.
			Run("net off", "wait 2");
			Assert.Contains("usernameText: Guest Player", Screen);
			Assert.False(PF.CanLoginWithSavedData());
			// The network coming back logs nobody in: the login panel stays open with what was typed.
			OpenLogin();
			// The address is typed before the network returns, so the assertions show that
			// reconnecting leaves the form and its text as they were.
			Run("type UIPanelLogin.emailInput ann@mail.example", "net on", "wait 2");
			Assert.True(UI.panelLogin.open);
			Assert.Contains("emailInput: ann@mail.example", Screen);
		}

		[Fact]
		public void PasswordRecoveryMailsAKnownAddressAndRefusesAnUnknownOne()
		{
			Start();
			CreateAccount("ann");
			OpenLogin();
			Restart();
			OpenLogin();
			Run("type UIPanelLogin.emailInput ann@mail.example", "call UIPanelLogin.OnForgetPasswordBtnClick", "wait 1");
			Assert.Contains("feedbackMessage: Password recovery instructions have been emailed to you.", Screen);
			Run("wait 3", "type UIPanelLogin.emailInput nobody@mail.example", "call UIPanelLogin.OnForgetPasswordBtnClick", "wait 1");
			Assert.Contains("feedbackMessage: An error occured.", Screen);
		}

		[Fact]
		public void TheAccountPanelShowsOwnAndOtherPlayersProfilesAndKeepsAStockAvatar()
		{
			Start();
			CreateAccount("bob");
			int lost = PlayGame(false);
			Run("call UIPanelMainMenu.ShowAccountPanel", "wait 1");
			// Formatted with "n0" in the current culture, as the panel shows it. Under an English
			// culture a loss of 500 gives 9500, printed "9,500".
			string bobPoints = (10000 + lost).ToString("n0");
			Assert.Contains("panelUserAccount/usernameText: bob", Screen);
			Assert.Contains("panelUserAccount/pointsText: " + bobPoints, Screen);
			Run("call UIPanelMainMenu.HideAccountPanel", "wait 1");

			CreateAccount("ann");
			Run("call UIPanelMainMenu.ShowAccountPanel", "wait 1", "call UIPanelUserAccount.ChangeAvatarBtnClick", "wait 1",
				"call UIPanelUserAccount.SelectStockAvatarBtnClick 1", "wait 1");
			Assert.Contains("panelUserAccount/pointsText: 10,000", Screen);
			Assert.Contains("panelUserAccount/featherText: 0", Screen);
			Assert.Equal("tiger", Account("ann").DisplayName);
			Run("call UIPanelMainMenu.HideAccountPanel", "wait 1");
			Restart();
			// After the restart the avatar is read back from the account, not kept from the last
			// session.
			Assert.Equal("tiger", PF.localAvatarId);

			// Still logged in as ann after the restart, she finds bob by username and opens his
			// profile from the search row. His points must match his own view of them above.
			Run("call UIPanelMainMenu.ShowFriendsPanel", "wait 2", "call UIPanelFriends.OnNewFriendsButton",
				"type UIPanelFriends.findFriendsInput bob", "call UIPanelFriends.OnSearchForFriendsButton", "wait 1",
				"call UIFriendElement.OnShowUserProfileButton", "wait 1");
			Assert.Contains("panelUserAccount/usernameText: bob", Screen);
			Assert.Contains("panelUserAccount/pointsText: " + bobPoints, Screen);
		}

		[Fact]
		public void FriendsAreFoundInvitedSeenDeclinedAcceptedListedAndRemoved()
		{
			Start();
			CreateAccount("ann");
			CreateAccount("bob");
			Run("call UIPanelMainMenu.ShowFriendsPanel", "wait 2", "call UIPanelFriends.OnNewFriendsButton",
				"type UIPanelFriends.findFriendsInput ann@mail.example", "call UIPanelFriends.OnSearchForFriendsButton", "wait 1");
			// Before any invite is sent, the row for ann offers the add button.
			Assert.True(Row("ann").addFriendButton.interactable);
			Run("call UIFriendElement.OnAddFriendButton", "wait 1");
			Assert.Contains("feedbackMessage: Friend invite has been sent!", Screen);
			// the list the panel holds is older than the invite: a second one is refused, and the button comes back
			Run("wait 3", "call UIPanelFriends.OnSearchForFriendsButton", "wait 1", "call UIFriendElement.OnAddFriendButton", "wait 1");
			Assert.Contains("feedbackMessage: Could not send friend invite.", Screen);
			// The failed send gives the add button back, so the player can try again.
			Assert.True(Row("ann").addFriendButton.interactable);

			Run("call UIPanelMainMenu.HideFriendsPanel", "wait 2");
			Login("ann");
			// The pending invite lights the menu badge at login, before the friends panel is
			// opened.
			Assert.True(UI.panelMainMenu.newFriendAlertBadge.activeSelf);
			Run("call UIPanelMainMenu.ShowFriendsPanel", "wait 2");
			Assert.True(Row("bob").acceptFriendRequest.gameObject.activeSelf);
			// Opening the panel marks the invite Seen in the invitee's record under the sender's
			// id, and that clears the badge.
			Assert.Equal("InviteStatus:Seen", Account("ann").Friends[Account("bob").PlayFabId][0]);
			Assert.False(UI.panelMainMenu.newFriendAlertBadge.activeSelf);
			Run("call UIFriendElement.OnDeclineFriendInviteButton", "wait 1");
			Assert.Contains("feedbackMessage: This friend invite was declined.", Screen);
			// Declining removes the invite from the sender's side too.
			Assert.Empty(Account("bob").Friends);

			Run("call UIPanelFriends.OnNewFriendsButton", "type UIPanelFriends.findFriendsInput bob",
				"call UIPanelFriends.OnSearchForFriendsButton", "wait 1", "call UIFriendElement.OnAddFriendButton", "wait 1",
				"call UIPanelMainMenu.HideFriendsPanel", "wait 2");
			Login("bob");
			Run("call UIPanelMainMenu.ShowFriendsPanel", "wait 2", "call UIFriendElement.OnAcceptFriendInviteButton", "wait 1",
				"call UIPanelFriends.OnFriendsListButton", "wait 1");
			Assert.Contains("headerFriendsList: Friends List (1)", Screen);
			Assert.True(Row("ann").removeFriendButton.gameObject.activeSelf);
			Assert.Equal("InviteStatus:Accepted", Account("ann").Friends[Account("bob").PlayFabId][0]);

			// A search made on leaving the list, and back on the search tab before the list's
			// answer comes (the backend here answers within a frame), keeps its result.
			var friends = UI.panelFriends;
			friends.OnNewFriendsButton();
			friends.findFriendsInput.text = "ann";
			friends.OnSearchForFriendsButton();
			friends.OnFriendsListButton();
			friends.OnNewFriendsButton();
			Run("wait 1");
			// The ?. turns a missing row into a failed comparison with null, not a
			// NullReferenceException.
			Assert.Equal(FriendMenuType.FindNewFriends, Row("ann")?.menuType);
			Run("call UIPanelFriends.OnFriendsListButton", "wait 1");
			Run("call UIFriendElement.OnRemoveFriendButton", "wait 1");
			Assert.Contains("feedbackMessage: This friend has been deleted.", Screen);
			Assert.Null(Row("ann"));
			// Removal clears the friendship from both accounts, not only from the panel.
			Assert.Empty(Account("ann").Friends);
		}

		[Fact]
		public void GameInvitesAreListedSeenDismissedAndExpiredWhenTheHostQuitsOrStartsAGame()
		{
			Start();
			CreateAccount("ann");
			CreateAccount("bob");
			Befriend("ann", "bob");
			HostAndInvite(true);
			Assert.Contains("feedbackMessage: Game invite has been sent!", Screen);
			Engine.Reset(); // bob plays on; ann starts the program on her device
			Start();
			Login("ann");
			Assert.True(UI.panelMainMenu.newInviteAlertBadge.activeSelf);
			var row = OpenInvites();
			// The invite row shows the host, the chosen speed and a join button that is still
			// usable.
			Assert.Equal(("bob", "Speed: Fast", true), (row.usernameText.text, row.gameSpeedText.text, row.joinGameButton.interactable));
			Assert.StartsWith("Sent: ", row.gameStatusText.text);
			Run(LeaveGame);
			// Having viewed the invites clears the badge once the player is back on the menu.
			Assert.False(UI.panelMainMenu.newInviteAlertBadge.activeSelf);
			row = OpenInvites();
			Run("call UIInviteElement.OnDismissInviteButton", "wait 1");
			Assert.Contains("feedbackMessage: Invite deleted.", Screen);
			Assert.False(row.gameObject.activeSelf);
			// Game invites live in the invitee's read-only data, so dismissing the only one leaves
			// it empty.
			Assert.Empty(Account("ann").ReadOnlyData);
			Run(LeaveGame);

			Login("bob");
			HostAndInvite(false);
			// Leaving from the invite panel ends the hosted game, and the invite then shows as
			// closed.
			Run("call UIPanelInviteFriends.OnExitGameBtnClick", "wait 1", "call UIPanelExitGame.OnExitYesButton", "wait 5");
			Login("ann");
			Assert.False(UI.panelMainMenu.newInviteAlertBadge.activeSelf);
			row = OpenInvites();
			Assert.Equal(("Speed: Slow", "No longer available", false), (row.gameSpeedText.text, row.gameStatusText.text, row.joinGameButton.interactable));
			Run("call UIInviteElement.OnDismissInviteButton", "wait 1");
			Run(LeaveGame);

			Login("bob");
			HostAndInvite(false);
			Engine.Reset(); // bob's program stops without quitting, and he starts it again for a game of his own
			Start();
			// Single fails unless exactly one invite is stored. Stopping without quitting leaves
			// it open; starting a game of his own on the next run closes it.
			Assert.Contains("IsOpen|true", Account("ann").ReadOnlyData.Values.Single());
			Run("call UIPanelMainMenu.InitSinglePlayerGame", "wait 10");
			Assert.Contains("IsOpen|false", Account("ann").ReadOnlyData.Values.Single());
		}

		[Fact]
		public void TheInboxOpensAndDeletesMessagesAndKeepsTheirStateInTheAccount()
		{
			Start();
			CreateAccount("ann");
			// the title puts a message of its own in ann's inbox, after the welcome one
			var inbox = JsonUtility.FromJson<InboxMessageData>(Account("ann").Data["Inbox"]);
			inbox.MessageList.Add(new InboxMessageItemData { HeaderTxt = "Spring tournament", AccessType = InboxMessageItemData.MessageAccessType.UserAccountsOnly });
			Account("ann").Data["Inbox"] = JsonUtility.ToJson(inbox);
			Login("ann");
			Assert.True(UI.panelMainMenu.unreadMessagesAlertBadge.activeSelf);
			Run("call UIPanelMainMenu.ShowInboxPanel", "wait 3");
			Assert.Contains("InboxQuickMessage-0/HeaderTxt: Welcome to Birdie Bam!", Screen);
			Assert.Contains("InboxQuickMessage-1/HeaderTxt: Spring tournament", Screen);
			// Message 1 is deleted and message 0 opened. Opening it activates the welcome
			// message's own content object.
			Run("call InboxQuickMessage-1/InboxQuickMessageView.DeleteMessage", "call InboxQuickMessage-0/InboxQuickMessageView.OnBtnClick", "wait 1");
			Assert.Contains(Engine.Objects, go => go.activeInHierarchy && go.name == "InboxMessage-BBHands2017");
			Run("call UIPanelInbox.ReturnToInboxBtnClick", "wait 1");
			Assert.DoesNotContain("Spring tournament", Screen);
			Run("call UIPanelMainMenu.HideInboxPanel", "wait 2");
			// The badge goes off once every remaining message has been opened.
			Assert.False(UI.panelMainMenu.unreadMessagesAlertBadge.activeSelf);

			Restart();
			var saved = JsonUtility.FromJson<InboxMessageData>(Account("ann").Data["Inbox"]).MessageList;
			// After the restart the account holds only the welcome message, marked as opened; the
			// deleted one is gone.
			Assert.True(saved.Single().HasBeenOpened);
			Assert.False(UI.panelMainMenu.unreadMessagesAlertBadge.activeSelf);
			Run("call UIPanelMainMenu.ShowInboxPanel", "wait 3");
			Assert.Contains(Engine.Objects, go => go.activeInHierarchy && go.name == "Image-IconOpened");
			Assert.DoesNotContain("Spring tournament", Screen);
		}

		[Fact]
		public void AWinAndALossMovePointsAndFeathersKeptOfflineThenOnTheAccount()
		{
			Start();
			// C# evaluates left to right, so the loss is played before the win.
			int lost = PlayGame(false), won = PlayGame(true);
			Assert.True(lost < 0 && won > 0);
			int points = 10000 + lost + won;
			// Both games were played as a guest, so the totals, and the one feather they left,
			// live only on the device; the restart checks that they are kept.
			Assert.Equal((points, 1), (PF.GetLocalPoints(), PF.localFeathers));
			Restart();
			Assert.Equal((points, 1), (PF.GetLocalPoints(), PF.localFeathers));

			CreateAccount("ann");
			var data = Account("ann").Data;
			// Creating the account takes over the device's results: the win and the loss are
			// stored apart, and the loss as a negative number.
			Assert.Equal((won.ToString(), lost.ToString(), "1"), (data["PointsWon"], data["PointsLost"], data["Feathers"]));
			int lost2 = PlayGame(false);
			// A loss played while logged in adds to the account's PointsLost rather than replacing
			// it.
			Assert.Equal((lost + lost2).ToString(), Account("ann").Data["PointsLost"]);
			Restart();
			Assert.Equal((points + lost2, 1), (PF.GetLocalPoints(), PF.localFeathers));

			// A login saved but refused: the loss waits on the device for the account's next login.
			Login("ann", "wrong");
			Run("call UIPanelMainMenu.HideLoginPanel", "wait 2");
			int lost3 = PlayGame(false);
			Login("ann");
			// The correct login applies the loss kept on the device, so the total counts all three
			// losses.
			Assert.Equal(points + lost2 + lost3, PF.GetLocalPoints());
		}
	}
}

/*
 * Builds the main menu scene in code. A UI root holds a canvas with one object per panel. Each
 * panel's setup fills lists, prefabs and nested elements before Wire gives the still-empty fields
 * placeholders. The manager objects follow, then the debug log manager, then the inbox prefabs
 * registered as resources under path names. TileFaces is also the face list that the game scene's
 * deck is counted from.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
	/// <summary>
	/// MainMenuScene: the persistent UI root with every panel, the persistent managers, the log
	/// manager, and the prefabs and resources the panels load.
	/// </summary>
	public static class MainMenuScene
	{
		public const string Name = "MainMenuScene";

		/// <summary>
		/// The order sets the order of PlayFabManager.avatarImages; the open-seat avatar is made
		/// separately.
		/// </summary>
		static readonly string[] avatarIds = { "panda", "tiger", "crane", "bot1", "bot2", "bot3" };
		/// <summary>
		/// Each message is both the object's name and its text, so a script can run "click Good
		/// luck!".
		/// </summary>
		static readonly string[] quickChats = { "Hello!", "Good luck!", "Nice tile!", "Well played!" };

		public static void Build()
		{
			BuildUI();
			var managers = Make<ManagerInstantiator>("Managers", null, false);
			// The PlayFab, analytics, push and share managers are made under the shared "Managers"
			// object.
			Make<PlayFabManager>("PlayFabManager", managers.transform, false, playFab =>
			{
				playFab.avatarImages = avatarIds.Select(id => Avatar(id, playFab.transform)).ToArray();
				playFab.openSeatAvatarImage = Avatar("openseat", playFab.transform);
			});
			Make<AnalyticsManager>("AnalyticsManager", managers.transform, false);
			Make<PushNotificationManager>("PushNotificationManager", managers.transform, false);
			Make<ShareManager>("ShareManager", managers.transform, false);
			Make<DebugLogManager>("DebugLogManager", null, false);
			RegisterInboxResources();
		}

		static UIAvatarImage Avatar(string id, Transform parent)
		{
			return Make<UIAvatarImage>("Avatar-" + id, parent, true, a => a.avatarId = id);
		}

		static void BuildUI()
		{
			// The root is made with AddComponent rather than Make, so its fields are wired only
			// once, by Wire(root) at the end, after every panel has been assigned; only fields
			// still empty then get placeholders.
			var root = Obj("UIManagerMain", null, true).AddComponent<UIManagerMain>();
			var canvas = Make<Canvas>("Canvas", root.transform).transform;
			root.canvas = canvas.GetComponent<Canvas>();

			root.panelBground = Make<UIPanelBground>("panelBground", canvas);
			root.panelMainMenu = Make<UIPanelMainMenu>("panelMainMenu", canvas, true, menu =>
			{
				foreach (var mode in new[] { "SinglePlayerButton", "PlayWithFriendsButton", "QuickMatchButton" })
					menu.MainBtnsList.Add(UI(mode, menu.transform));
				foreach (var nav in new[] { "friendsNavButton", "inboxNavButton", "accountNavButton" })
					typeof(UIPanelMainMenu).GetField(nav).SetValue(menu, UI(nav, menu.transform));
				// Only the friends and account buttons are listed as signed-in buttons; the inbox
				// button is not.
				menu.buttonsWhenSignedIn = new[] { menu.friendsNavButton.AddComponent<Button>(), menu.accountNavButton.AddComponent<Button>() };
				Text<TextMeshProUGUI>("VersionNumber", menu.transform, "").gameObject.AddComponent<VersionNumberElement>();
			});
			root.panelLogin = Make<UIPanelLogin>("panelLogin", canvas);
			root.panelSinglePlayerNav = Make<UIPanelSinglePlayerNav>("panelSinglePlayerNav", canvas, true,
				nav => nav.speedtoggleButton = Toggle("speedtoggleButton", nav.transform).AddComponent<UIToggleNavButton>().gameObject);
			root.panelMultiplayerNav = Make<UIPanelMultiplayerNav>("panelMultiplayerNav", canvas, true,
				nav => nav.inviteElementPrefab = Prefab("InviteElement", go => Wire(go.AddComponent<UIInviteElement>())));
			root.panelQuickMatchNav = Make<UIPanelQuickMatchNav>("panelQuickMatchNav", canvas);
			root.panelGameplay = Make<UIPanelGameplay>("panelGameplay", canvas, true, gameplay =>
			{
				gameplay.guestsWaitingMessage = UI("guestsWaitingMessage", gameplay.transform);
				gameplay.guestsMessageText = Text<TextMeshProUGUI>("guestsMessageText", gameplay.guestsWaitingMessage.transform, "");
				gameplay.playerButtons = new UIButtonPlayer[4];
				// One player button per seat, four in all, each with an Image child named
				// playMarkerTimer.
				for (int i = 0; i < 4; i++)
					gameplay.playerButtons[i] = Make<UIButtonPlayer>("PlayerButton" + i, gameplay.transform, true,
						button => button.playMarkerTimer = UI("playMarkerTimer", button.transform).AddComponent<Image>().gameObject);
			});
			root.panelChat = Make<UIPanelChat>("panelChat", canvas, true, chat =>
			{
				foreach (var message in quickChats)
					chat.quickChatMessages.Add(Text<TextMeshProUGUI>(message, chat.transform, message).gameObject);
			});
			root.panelStealJoker = Make<UIPanelStealJoker>("panelStealJoker", canvas, true,
				steal => steal.stealJokerButtonPrefab = Prefab("StealJokerButton", go =>
					go.AddComponent<UIButtonStealJoker>().jokerInUI = UI("jokerInUI", go.transform).AddComponent<Tile>()));
			root.panelDefineJoker = Make<UIPanelDefineJoker>("panelDefineJoker", canvas, true, define =>
			{
				define.tilesHolder = UI("tilesHolder", define.transform);
				// One UITile-layer tile with a collider for each of the 35 distinct faces, named
				// like "UI-Crak-7".
				int layer = LayerMask.NameToLayer("UITile");
				foreach (var face in TileFaces())
				{
					var tile = UI("UI-" + face.suit + "-" + face.value, define.tilesHolder.transform).AddComponent<Tile>();
					tile.suit = face.suit;
					tile.value = face.value;
					tile.gameObject.layer = layer;
					tile.gameObject.AddComponent<BoxCollider>();
				}
			});
			root.panelInstructionsActions = Make<UIPanelInstructionsActions>("panelInstructionsActions", canvas);
			root.panelHands = Make<UIPanelHands>("panelHands", canvas, true, hands =>
			{
				hands.quickHandPrefab = Prefab("QuickHand", go => Wire(go.AddComponent<QuickHand>()));
				hands.handTypeHeaderTextPrefab = Prefab("HandTypeHeader", go =>
				{
					var header = go.AddComponent<QuickHandHeader>();
					for (int i = 0; i < 3; i++) header.headerArtObjs.Add(UI("HeaderArt" + i, go.transform));
					Wire(header);
				});
			});
			root.panelExitGame = Make<UIPanelExitGame>("panelExitGame", canvas);
			root.panelUserAccount = Make<UIPanelUserAccount>("panelUserAccount", canvas, true,
				account => account.loadingIdicator = SpinnerHolder(account.transform).AddComponent<UILoadingIndicator>());
			root.panelMultiplayerError = Make<UIPanelMultiplayerError>("panelMultiplayerError", canvas);
			root.panelFriends = Make<UIPanelFriends>("panelFriends", canvas, true, friends =>
			{
				friends.friendElementPrefab = FriendElementPrefab();
				friends.loadingSpinnerHolder = SpinnerHolder(friends.transform);
			});
			root.panelFeedback = Make<UIPanelFeedback>("panelFeedback", canvas);
			root.panelInviteFriends = Make<UIPanelInviteFriends>("panelInviteFriends", canvas, true,
				invite => invite.friendElementPrefab = FriendElementPrefab());
			root.panelFullScreenProgress = Make<UIPanelFullscreenProgress>("panelFullScreenProgress", canvas, true,
				progress => progress.loadingSpinnerHolder = SpinnerHolder(progress.transform));
			root.panelEndGame = Make<UIPanelEndGame>("panelEndGame", canvas, true, end =>
			{
				end.winnerTilesContainer = UI("winnerTilesContainer", end.transform);
				// Fourteen winner tile slots, filled in order WinnerTile0 to WinnerTile13.
				end.winnerTiles = Enumerable.Range(0, 14).Select(i => UI("WinnerTile" + i, end.winnerTilesContainer.transform).AddComponent<Tile>()).ToArray();
				// Elements follow the order bottom, right, top, left; each knows its screen
				// position.
				var screens = new[] { ScreenPosition.Bottom, ScreenPosition.Right, ScreenPosition.Top, ScreenPosition.Left };
				end.uiScoreOperationElements = screens.Select(screen =>
					Make<UIScoreOperation>("ScoreOperation-" + screen, end.transform, true, s => s.screenPosition = screen)).ToArray();
			});
			root.panelGrayMenuBlocker = Make<UIPanelGrayMenuBlocker>("panelGrayMenuBlocker", canvas);
			root.panelFromRight = Make<UIPanelFromRight>("panelFromRight", canvas);
			root.panelFromLeft = Make<UIPanelFromLeft>("panelFromLeft", canvas);
			root.panelSettings = Make<UIPanelSettings>("panelSettings", canvas, true, settings =>
			{
				// Both volumes start at full, 1.
				settings.musicVolume = 1;
				settings.sfxVolume = 1;
				foreach (var toggle in new[] { "musicToggleButton", "sfxToggleButton", "notificationsToggleButton" })
					typeof(UIPanelSettings).GetField(toggle).SetValue(settings, Toggle(toggle, settings.transform));
			});
			root.panelInbox = Make<UIPanelInbox>("panelInbox", canvas);
			root.panelGlobalBlocker = Make<UIPanelGlobalBlocker>("panelGlobalBlocker", canvas);
			// Wiring the root last leaves every panel assigned above untouched.
			Wire(root);
		}

		/// <summary>A toggle button with the ground and slider its toggle animation moves.</summary>
		static GameObject Toggle(string name, Transform parent)
		{
			var button = UI(name, parent);
			// The toggle's structure is button / Button-Toggle / ToggleSlider.
			UI("ToggleSlider", UI("Button-Toggle", button.transform).transform);
			return button;
		}

		static GameObject FriendElementPrefab()
		{
			// Each call makes a new prefab, so the friends panel and the invite panel get separate
			// FriendElement templates.
			return Prefab("FriendElement", go => Wire(go.AddComponent<UIFriendElement>()));
		}

		static GameObject SpinnerHolder(Transform parent)
		{
			// The holder has a single child named "Img".
			var holder = UI("loadingSpinnerHolder", parent);
			UI("Img", holder.transform);
			return holder;
		}

		/// <summary>Every distinct tile face: the numbers of the three suits, winds, dragons, the flower.</summary>
		public static IEnumerable<(Suit suit, int value)> TileFaces()
		{
			// 27 numbered faces (values 1 to 9 in three suits), winds 0 to 3, dragons 0 to 2, and
			// one flower with value 0: 35 faces.
			foreach (var suit in new[] { Suit.Bam, Suit.Crak, Suit.Dot })
				for (int value = 1; value <= 9; value++) yield return (suit, value);
			for (int value = 0; value < 4; value++) yield return (Suit.Wind, value);
			for (int value = 0; value < 3; value++) yield return (Suit.Dragon, value);
			yield return (Suit.Flower, 0);
		}

		static void RegisterInboxResources()
		{
			// The default message template is a bare UI object with five named children and no
			// components on them.
			Engine.RegisterResource("Inbox/Quick/DefaultMessage", Prefab("DefaultMessage", go =>
			{
				foreach (var child in new[] { "HeaderTxt", "SubTxt", "Button-Delete", "Image-IconOpened", "Image-IconClosed" })
					UI(child, go.transform);
			}));
			foreach (var detail in new[] { "InboxMessage-BBHands2017", "InboxMessage-TxtDefault" })
				Engine.RegisterResource("Inbox/Detail/" + detail, Prefab(detail, go => Wire(go.AddComponent<InboxDetailMessageView>())));
		}
	}
}

/*
 * Drives the main menu panel. It animates the logo and navigation buttons in and out. It also
 * shows the PlayFab login state on the login button, the username text and the signed-in buttons,
 * and it shows alert badges for friend invites and unread inbox items. Opening the inbox, friends
 * or login panel hides this menu first and shows the target after a short delay. Closing those
 * panels goes through commonMenuHide, which calls Show again. While the panel is open, Update
 * reruns the invite and message refresh every ten seconds, using PlayFab requests when logged in
 * and local inbox parsing otherwise. The game-start methods set static GlobalSettings values and
 * then load the game scene.
 */
using System;
using DG.Tweening;
using PlayFab.ClientModels;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIPanelMainMenu : UIPanel {
  /// <summary>
  /// Set by the first instance to run Awake; later instances leave it unchanged.
  /// </summary>
  public static UIPanelMainMenu Instance;

  public TextMeshProUGUI usernameText;

  // login stuff
  public TextMeshProUGUI loginButtonText;
  public TextMeshProUGUI loginButtonSubtext;
  public GameObject loadingSpinnerHolder;
  public GameObject loadingSpinner;

  public GameObject topLogo;
  public GameObject loginButton;

  public GameObject friendsNavButton, shareNavButton, inboxNavButton, accountNavButton, settingsNavButton;
  public GameObject accountUsername;

  public GameObject newInviteAlertBadge;
  public GameObject newFriendAlertBadge;
  public GameObject unreadMessagesAlertBadge;

  /// <summary>
  /// Buttons whose interactable flag follows the login state passed to SetUILoggedIn.
  /// </summary>
  public Button[] buttonsWhenSignedIn;

  /// <summary>
  /// Running delay that Show uses to stagger the entries of MainBtnsList.
  /// </summary>
  private float animDelay;
  /// <summary>
  /// Seconds accumulated while open since the last refresh; reset by Show and after each refresh in
  /// Update.
  /// </summary>
  private float inviteRefreshTimer;

  private float animTime = .25f;

  /// <summary>
  /// Extra menu buttons that Show animates in with staggered delays and HideMainNavBtns hides
  /// together.
  /// </summary>
  public System.Collections.Generic.List<GameObject> MainBtnsList = new System.Collections.Generic.List<GameObject>();

  #region functionality
  private void Awake() {
    if (Instance == null) {
      Instance = this;
    }
  }

  public void Show(float _time = .4f, float _delay = 0f, DG.Tweening.Ease _ease = DG.Tweening.Ease.OutBack) {
    base.Show(_time, _delay, _ease);

    // set up ui based on pf login state
    SetUILoggedIn(PlayFabManager.Instance.loggedIn);

    animDelay = 0f;
    inviteRefreshTimer = 0;

    // The logo and the fixed nav buttons start with no delay; the nav buttons animate over one
    // second.
    ComponentUtils.GetOrAddComponent<UIObject>(topLogo).Show(animTime, animDelay, DG.Tweening.Ease.OutQuad);
    ShowMainNavBtns(1f, animDelay, DG.Tweening.Ease.OutBack);
    // Each entry of MainBtnsList first raises animDelay by one and then waits a tenth of it, so
    // with three entries the delays are 0.2, 0.3 and 0.4 seconds.
    animDelay = 1f;

    for (int i = 0; i < MainBtnsList.Count; i++)
    {
      animDelay += 1;

      ComponentUtils.GetOrAddComponent<UIMenuNavButton>(MainBtnsList[i]).Show(0.75f, animDelay / 10f, DG.Tweening.Ease.OutBack);
    }


    // Badges start hidden and are turned back on only by the refresh callbacks.
    ShowInviteAlertBadge(false);
    ShowFriendAlertBadge(false);
    ShowUnreadMessagesAlertBadge(false);

    if (PlayFabManager.Instance.loggedIn) {
      RefreshPlayFabInvitesAndMessages();
    } else {
      RefreshOfflineMessages();
    }
  }

  public void ShowMainNavBtns(float _time = .4f, float _delay = 0f, DG.Tweening.Ease _ease = DG.Tweening.Ease.OutBack) {
    ComponentUtils.GetOrAddComponent<UIMenuNavButton>(friendsNavButton).Show(_time, _delay, _ease);
    ComponentUtils.GetOrAddComponent<UIMenuNavButton>(shareNavButton).Show(_time, _delay, _ease);
    ComponentUtils.GetOrAddComponent<UIMenuNavButton>(inboxNavButton).Show(_time, _delay, _ease);
    ComponentUtils.GetOrAddComponent<UIMenuNavButton>(accountNavButton).Show(_time, _delay, _ease);
    ComponentUtils.GetOrAddComponent<UIMenuNavButton>(settingsNavButton).Show(_time, _delay, _ease);
    ComponentUtils.GetOrAddComponent<UIMenuNavButton>(loginButton).Show(_time, _delay, _ease);
    ComponentUtils.GetOrAddComponent<UIObject>(accountUsername).Show(_time, _delay + .5f, DG.Tweening.Ease.Linear);
  }

  public void Hide(float _time = .35f, float _delay = 0f, DG.Tweening.Ease _ease = DG.Tweening.Ease.InBack) {
    // Returns at once if already closed. The nav buttons hide over _time with InBack, and only
    // after that same _time does the panel itself hide with OutCubic, so with the default .35 the
    // whole close takes about .7 seconds.
    if (!open) {
      return;
    }

    HideMainNavBtns(_time, 0f, DG.Tweening.Ease.InBack);

    DG.Tweening.DOVirtual.DelayedCall(_time, () =>
      {
        base.Hide(_time, _delay, DG.Tweening.Ease.OutCubic, true);
      });
  }

  public void HideMainNavBtns(float _time = .35f, float _delay = 0f, DG.Tweening.Ease _ease = DG.Tweening.Ease.InBack) {
    ComponentUtils.GetOrAddComponent<UIObject>(topLogo).Hide(_time, _delay, _ease, true);
    for (int i = 0; i < MainBtnsList.Count; i++) {
      ComponentUtils.GetOrAddComponent<UIMenuNavButton>(MainBtnsList[i]).Hide(_time, _delay, _ease);
    }
    ComponentUtils.GetOrAddComponent<UIMenuNavButton>(friendsNavButton).Hide(_time, _delay, _ease);
    ComponentUtils.GetOrAddComponent<UIMenuNavButton>(shareNavButton).Hide(_time, _delay, _ease);
    ComponentUtils.GetOrAddComponent<UIMenuNavButton>(inboxNavButton).Hide(_time, _delay, _ease);
    ComponentUtils.GetOrAddComponent<UIMenuNavButton>(accountNavButton).Hide(_time, _delay, _ease);
    ComponentUtils.GetOrAddComponent<UIMenuNavButton>(settingsNavButton).Hide(_time, _delay, _ease);
    ComponentUtils.GetOrAddComponent<UIMenuNavButton>(loginButton).Hide(_time, _delay, _ease);
    ComponentUtils.GetOrAddComponent<UIObject>(accountUsername).Hide(_time, _delay, DG.Tweening.Ease.Linear, true);
  }

  public void ShowSharePanel() {
    AnalyticsManager.Instance.LogMainMenuEvent(GoogleAnalyticsTypeEnum.EventsToTrack.NavClick_ShareApp);
    ShareManager.Instance.ShareApp();
  }

  public void ShowAccountPanel() {
    // for local player
    UIManagerMain.Instance.panelUserAccount.ShowForLocalPlayer(true);
  }

  public void HideAccountPanel() {
    if (!UIManagerMain.Instance.panelUserAccount.open) {
      return;
    }

    UIManagerMain.Instance.panelFromRight.Hide(.35f);
    UIManagerMain.Instance.panelUserAccount.Hide(.35f);
  }

  public void ShowSettingsPanel() {
    UIManagerMain.Instance.panelFromRight.Show(.4f);
    UIManagerMain.Instance.panelSettings.Show();
  }

  public void HideSettingsPanel() {
    UIManagerMain.Instance.panelFromRight.Hide(.35f);
    UIManagerMain.Instance.panelSettings.Hide(.35f);
  }

  /// <summary>
  /// Hides this menu, then after .4 seconds, just past the .35 second nav-button hide, shows the
  /// gray blocker and the inbox together.
  /// </summary>
  public void ShowInboxPanel() {
    Hide(.35f, 0f, DG.Tweening.Ease.InBack);
    DG.Tweening.DOVirtual.DelayedCall(.4f, () =>
      {
        UIManagerMain.Instance.panelGrayMenuBlocker.Show(.75f);
        UIManagerMain.Instance.panelInbox.Show(.75f);
      });
  }

  /// <summary>
  /// Also acts as the logout action: when not logged in it swaps to the login panel like the other
  /// nav methods, and otherwise it logs the logout click and calls Logout.
  /// </summary>
  public void ShowLoginPanel() {
    // check if logged in
    if (!PlayFabManager.Instance.loggedIn) {
      Hide(.35f, 0f, DG.Tweening.Ease.InBack);
      DG.Tweening.DOVirtual.DelayedCall(.4f, () =>
        {
          UIManagerMain.Instance.panelGrayMenuBlocker.Show(.75f);
          UIManagerMain.Instance.panelLogin.Show(.75f);
        });
    } else {
      AnalyticsManager.Instance.LogMainMenuEvent(GoogleAnalyticsTypeEnum.EventsToTrack.NavClick_Logout);
      PlayFabManager.Instance.Logout(true);
    }
  }

  /// <summary>
  /// Same timing as ShowInboxPanel, targeting the friends panel.
  /// </summary>
  public void ShowFriendsPanel() {
    Hide(.35f, 0f, DG.Tweening.Ease.InBack);
    DG.Tweening.DOVirtual.DelayedCall(.4f, () =>
      {
        UIManagerMain.Instance.panelGrayMenuBlocker.Show(.75f);
        UIManagerMain.Instance.panelFriends.Show(.75f);
      });
  }

  public void HideInboxPanel() {
    // The open check matters because SetUILoggedIn calls this on logout; without it,
    // commonMenuHide would reshow the menu even when the inbox was never open.
    if (!UIManagerMain.Instance.panelInbox.open) {
      return;
    }
    UIManagerMain.Instance.panelInbox.Hide();
    commonMenuHide();
  }

  public void HideFriendsPanel() {
    if (!UIManagerMain.Instance.panelFriends.open) {
      return;
    }

    UIManagerMain.Instance.panelFriends.Hide();
    print("HideFriendsPanel()");
    commonMenuHide();
  }

  /// <summary>
  /// Has no open check, so commonMenuHide runs on every call.
  /// </summary>
  public void HideLoginPanel() {
    UIManagerMain.Instance.panelLogin.Hide();
    commonMenuHide();
  }

  /// <summary>
  /// Hides the gray blocker and, after .45 seconds, animates the background branches and reopens
  /// this menu, which also resets its refresh timer and badges.
  /// </summary>
  private void commonMenuHide() {
    UIManagerMain.Instance.panelGrayMenuBlocker.Hide();
    DG.Tweening.DOVirtual.DelayedCall(.45f, () =>
      {
        UIManagerMain.Instance.panelBground.AnimInBranches(.4f, 0f, DG.Tweening.Ease.OutBack);
        Show(.4f, 0f, DG.Tweening.Ease.OutBack);
      });
  }

  // called by mobile build
  public void SetUILoggedIn(bool isLoggedIn) {
    // hide login nav item
    if (PlayFabManager.Instance.loggedIn != isLoggedIn) {
      // Runs only when the requested state differs from PlayFabManager's current flag, re-showing
      // the login button that SetUILoggingIn hides.
      ComponentUtils.GetOrAddComponent<UIMenuNavButton>(loginButton).Show(.35f);
    }

    // disable or enable right nav buttons
    foreach (Button button in buttonsWhenSignedIn) {
      button.interactable = isLoggedIn;
    }

    // set text
    ComponentUtils.GetOrAddComponent<UIObject>(loadingSpinnerHolder).Hide(.35f, 0f, DG.Tweening.Ease.OutQuad, true);
    // The spinner tween is killed only after the .35 second fade, so it keeps turning while still
    // visible.
    DG.Tweening.DOVirtual.DelayedCall(.35f, () =>
      {
        loadingSpinner.transform.DOKill();
      });

    // When logged out, the friends, inbox and account panels are closed; each of those hide
    // methods returns early if its panel is not open.
    if (isLoggedIn) {
      loginButtonText.text = "Logout";
      loginButtonSubtext.text = "of your Birdie Bam account";
      usernameText.text = PlayFabManager.Instance.localUserName;
    } else {
      loginButtonText.text = "Login";
      loginButtonSubtext.text = "to your Birdie Bam account";
      usernameText.text = "Guest Player";

      // close out any open panels
      HideFriendsPanel();
      HideInboxPanel();
      HideAccountPanel();
    }
  }

  /// <summary>
  /// Swaps the login button for the spinner; the rotation adds -360 degrees each second and loops
  /// until SetUILoggedIn kills it.
  /// </summary>
  public void SetUILoggingIn() {
    ComponentUtils.GetOrAddComponent<UIMenuNavButton>(loginButton).Hide(.35f, 0f, DG.Tweening.Ease.InBack);
    loadingSpinner.transform.DOLocalRotate(new Vector3(0f, 0f, -360f), 1f, RotateMode.LocalAxisAdd).SetLoops(-1).SetEase(DG.Tweening.Ease.Linear);
    ComponentUtils.GetOrAddComponent<UIObject>(loadingSpinnerHolder).Show(.25f, 0f, DG.Tweening.Ease.OutQuad);
  }

  public void ShowInviteAlertBadge(bool _show) {
    newInviteAlertBadge.SetActive(_show);
    if (_show) {
      PopAlertBadge(newInviteAlertBadge);
    }
  }

  public void ShowFriendAlertBadge(bool _show) {
    newFriendAlertBadge.SetActive(_show);
    if (_show) {
      PopAlertBadge(newFriendAlertBadge);
    }
  }

  public void ShowUnreadMessagesAlertBadge(bool _show) {
    unreadMessagesAlertBadge.SetActive(_show);
    if (_show) {
      PopAlertBadge(unreadMessagesAlertBadge);
    }
  }

  public void PopAlertBadge(GameObject _go) {
    // Punches the scale by 0.1 on each axis over .3 seconds with one vibration, giving a short pop
    // when a badge turns on.
    ComponentUtils.GetOrAddComponent<RectTransform>(_go).DOPunchScale(new Vector3(.1f, .1f, .1f), .3f, 1, 1f);
  }

  /// <summary>
  /// The timer advances only while the panel is open; a refresh fires on the first frame after more
  /// than ten seconds have accumulated.
  /// </summary>
  void Update() {
    if (open) {
      inviteRefreshTimer += Time.deltaTime;
      if (inviteRefreshTimer > 10f) {
        inviteRefreshTimer = 0f;
        if (PlayFabManager.Instance.loggedIn) {
          RefreshPlayFabInvitesAndMessages();
        } else {
          RefreshOfflineMessages();
        }
      }
    }
  }

  /// <summary>
  /// Starts three independent requests: the friends list, checked for received invites to drive the
  /// friend badge; game invites, handed to PlayFabManager.CheckForNewInvites; and inbox messages.
  /// </summary>
  private void RefreshPlayFabInvitesAndMessages() {
    PlayFabManager.Instance.GetFriendsList(FriendInvitesRecieved, FriendMenuType.FriendInvites);
    PlayFabManager.Instance.GetGameInvites(PlayFabManager.Instance.CheckForNewInvites);
    PlayFabManager.Instance.SearchForInboxMessages(SearchForInboxMessagesCallback);
  }

  /// <summary>
  /// The JSON payload is not read here; the inbox panel parses its own data and reports whether
  /// anything is unread.
  /// </summary>
  private void SearchForInboxMessagesCallback(string _jsonString) {
    UIManagerMain.Instance.panelInbox.ParseInboxDataForUnreadItems(ParseInboxDataForUnreadItemsCallback);
  }

  private void RefreshOfflineMessages() {
    // if any panel that uses the yellowCheckMark box is open it messes up its UI display
    // don't parse the info
    if (UIManagerMain.Instance.panelFriends.open
        || UIManagerMain.Instance.panelInbox.open
        || UIManagerMain.Instance.panelSettings.open
        || UIManagerMain.Instance.panelUserAccount.open) {
      return;
    }

    UIManagerMain.Instance.panelInbox.ParseInboxDataForUnreadItems(ParseInboxDataForUnreadItemsCallback);
  }

  public void ParseInboxDataForUnreadItemsCallback(bool _containsUnreadMessages) {
    ShowUnreadMessagesAlertBadge(_containsUnreadMessages);
  }

  /// <summary>
  /// A friend counts as a new invite when the first tag containing "InviteStatus" equals
  /// "InviteStatus:Recieved" exactly. For example, tags ["InviteStatus:Recieved"] set the badge,
  /// while ["InviteStatus:Sent"] do not. Friends with null Tags are skipped.
  /// </summary>
  private void FriendInvitesRecieved(bool _success, System.Collections.Generic.List<FriendInfo> _friendData, FriendMenuType _menuType) {
    // look for any FriendInfo containing the tag "InviteStatus:Recieved"
    bool _containsNewFriendInvite = false;
    foreach (FriendInfo friendinfo in _friendData) {
      if (friendinfo.Tags != null) {
        string _tagValue = Array.Find(friendinfo.Tags.ToArray(), (tag) => tag.Contains("InviteStatus"));
        if (_tagValue == "InviteStatus:Recieved") {
          _containsNewFriendInvite = true;
        }
      }
    }

    ShowFriendAlertBadge(_containsNewFriendInvite);
  }

  /// <summary>
  /// Fades in the global blocker over .8 seconds. Once it covers the screen, the method writes the
  /// static GlobalSettings, which outlive the scene change, clears playAgain and loads "GameScene".
  /// </summary>
  public void InitSinglePlayerGame() {
    UIManagerMain.Instance.panelGlobalBlocker.Show(.8f, 0f, DG.Tweening.Ease.OutQuad);
    DG.Tweening.DOVirtual.DelayedCall(.8f, () =>
      {
        GlobalSettings.isSingleplayer = true;
        GlobalSettings.playAgain = false;
        SceneManager.LoadScene("GameScene");
      });
  }

  /// <summary>
  /// Same flow as InitSinglePlayerGame, with the multiplayer type set to PlayWithFriends.
  /// </summary>
  public void InitPlayWithFriendsGame() {
    UIManagerMain.Instance.panelGlobalBlocker.Show(.8f, 0f, DG.Tweening.Ease.OutQuad);
    DG.Tweening.DOVirtual.DelayedCall(.8f, () =>
      {
        GlobalSettings.multiplayerGameType = MultiplayerGameType.PlayWithFriends;
        GlobalSettings.isSingleplayer = false;
        GlobalSettings.playAgain = false;
        SceneManager.LoadScene("GameScene");
      });
  }

  /// <summary>
  /// Same flow, with the multiplayer type set to QuickMatch.
  /// </summary>
  public void InitQuickMatchGame() {
    UIManagerMain.Instance.panelGlobalBlocker.Show(.8f, 0f, DG.Tweening.Ease.OutQuad);
    DG.Tweening.DOVirtual.DelayedCall(.8f, () =>
      {
        GlobalSettings.multiplayerGameType = MultiplayerGameType.QuickMatch;
        GlobalSettings.isSingleplayer = false;
        GlobalSettings.playAgain = false;
        SceneManager.LoadScene("GameScene");
      });
  }
  #endregion
}

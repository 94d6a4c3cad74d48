/*
 * Lists pending game invites in the multiplayer menu and lets the player host a new game at normal
 * or fast speed. Show resets the speed choice and completion flags, then PopulateMenuWithInvites
 * shows the spinner and asks PlayFabManager for invites. ReceivedGameInvites fills a pool of
 * reusable UIInviteElement rows, marks the invites as seen and toggles the nothing-pending notice.
 * While open, Update repeats the invite request every ten seconds. Hosting stores the speed in
 * GlobalSettings and moves on to the invite-friends panel.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class UIPanelMultiplayerNav : UIPanel {
  public static UIPanelMultiplayerNav Instance;

  /// <summary>
  /// Pool of rows; rows are deactivated rather than destroyed, and the pool only grows.
  /// </summary>
  public List<UIInviteElement> inviteElements = new List<UIInviteElement>();

  public GameObject loadingSpinnerHolder;
  public GameObject loadingSpinner;

  public GameObject nothingPending;

  public GameObject inviteElementPrefab;
  public RectTransform inviteElementsContainer;

  // instead of the timelimit setting, use the normal vs fast btns
  public GameObject speedtoggleButton;
  /// <summary>
  /// False means Slow; flipped by OnGameSpeedToggle and set from the toggle state in
  /// OnUpdateToggleBtnStateEvent.
  /// </summary>
  private bool m_IsFastGame = false;

  private float refreshTimerMax = 10f;
  /// <summary>
  /// Not reset in Show, so the ten second cycle carries over across openings.
  /// </summary>
  private float refreshTimer;

  /// <summary>
  /// Set when hosting or by SetMenuComplete; Show clears it.
  /// </summary>
  public bool m_MenuHasBeenCompleted = false;

  #region unityEvents
  void OnEnable() {
  }

  void OnDisable() {
  }
  #endregion

  #region functionality
  private void Awake() {
    if (Instance == null) {
      Instance = this;
    }
  }

  public void Show(float _time = .4f, float _delay = 0f, DG.Tweening.Ease _ease = DG.Tweening.Ease.OutBack) {
    // Each opening resets speed to Slow and clears the completion flags before fetching invites.
    base.Show(_time, _delay, _ease);

    ComponentUtils.GetOrAddComponent<UIObject>(nothingPending).HideImmediate();
    m_MenuHasBeenCompleted = false;
    m_IsFastGame = false;
    GlobalSettings.newGameSettingsCompleted = false;

    ComponentUtils.GetOrAddComponent<UIObject>(loadingSpinnerHolder).HideImmediate();

    PopulateMenuWithInvites();
  }

  public void Hide(float _time = .35f, float _delay = 0f, DG.Tweening.Ease _ease = DG.Tweening.Ease.InBack) {
    base.Hide(_time, _delay, _ease, true);
  }

  /// <summary>
  /// Pre-creates fifteen rows; ReceivedGameInvites adds more only when a response holds more
  /// invites than that.
  /// </summary>
  public void InitPanel() {
    for (int i = 0; i < 15; i++) {
      InstantiateInviteElement();
    }
  }

  private void InstantiateInviteElement() {
    GameObject _go = GameObject.Instantiate(inviteElementPrefab);
    // SetParent keeps the world transform by default, so the local scale is reset to one
    // afterwards.
    _go.transform.SetParent(inviteElementsContainer);
    _go.transform.localScale = Vector3.one;
    inviteElements.Add(_go.GetComponent<UIInviteElement>());
  }
  #endregion

  #region UI events
  public void OnHostGameButton() {
    // Converts the toggle into a GameSpeed. The invite-friends panel opens .4 seconds later, with
    // its done button disabled.
    GlobalSettings.gameSpeed = m_IsFastGame ? GameSpeed.Fast : GameSpeed.Slow;
    m_MenuHasBeenCompleted = true;
    Hide();
    GameManager.Instance.AnimInMPCamera();
    DG.Tweening.DOVirtual.DelayedCall(.4f, () =>
      {
        UIManagerMain.Instance.panelInviteFriends.AllowDoneButtonClicks(false);
        UIManagerMain.Instance.panelInviteFriends.Show();
        UIManagerMain.Instance.panelGameplay.ShowMultiplayerUI();
      });
  }

  #endregion

  #region PlayFab calls
  private void PopulateMenuWithInvites() {
    ClearResults();
    SetLoadingIndicator(true);
    PlayFabManager.Instance.GetGameInvites(ReceivedGameInvites);
  }

  private void RefreshGameInvites() {
    PlayFabManager.Instance.GetGameInvites(ReceivedGameInvites);
  }

  /// <summary>
  /// Each response clears all rows and refills them from index zero. With 15 pooled rows and 17
  /// invites, the last two iterations each add a row before filling it. Invites are marked seen on
  /// every successful response, including periodic refreshes.
  /// </summary>
  public void ReceivedGameInvites(bool _success, GameInvite[] _gameInvites) {
    ClearResults();
    SetLoadingIndicator(false);
    if (_success) {
      int index = 0;
      foreach (GameInvite _invite in _gameInvites) {
        if (index >= inviteElements.Count) {
          InstantiateInviteElement();
        }
        if (index < inviteElements.Count) {
          inviteElements[index].PopulateInviteElement(_invite);
        }
        index++;
      }
      PlayFabManager.Instance.SetInvitesAsSeen(_gameInvites);
      SetJoinAGameHeader();

      if (_gameInvites.Length == 0) {
        ComponentUtils.GetOrAddComponent<UIObject>(nothingPending).Show(.4f, 0f, DG.Tweening.Ease.OutQuad);
      } else {
        ComponentUtils.GetOrAddComponent<UIObject>(nothingPending).Hide(.35f, 0f, DG.Tweening.Ease.OutQuad, true);
      }
    } else {
      // On failure the rows stay cleared, and the nothing-pending notice is shown along with a
      // feedback message.
      UIManagerMain.Instance.panelFeedback.ShowFeedback("Could not refresh game invites. Please try again.", false);
      ComponentUtils.GetOrAddComponent<UIObject>(nothingPending).Show(.4f, 0f, DG.Tweening.Ease.OutQuad);
    }
  }

  private void SetJoinAGameHeader() {
  }

  /// <summary>
  /// Hides only the row whose invite id matches, and only after the delete call reports success;
  /// the next refresh rebuilds the list.
  /// </summary>
  public void DeleteInvite(string _playFabInviteId) {
    PlayFabManager.Instance.DeleteGameInvite(_playFabInviteId, (success) =>
      {
        if (success) {
          UIInviteElement _inviteElement = System.Array.Find(inviteElements.ToArray(), (ie) => ie.gameInvite.playFabInviteId == _playFabInviteId);
          if (_inviteElement != null) {
            _inviteElement.gameObject.SetActive(false);
          }
          SetJoinAGameHeader();
          UIManagerMain.Instance.panelFeedback.ShowFeedback("Invite deleted.", true);
        } else {
          UIManagerMain.Instance.panelFeedback.ShowFeedback("Failed to delete invite.", false);
        }
      });
  }
  #endregion

  void SetLoadingIndicator(bool _active) {
    if (_active) {
      loadingSpinner.transform.DOLocalRotate(new Vector3(0f, 0f, -360f), 1f, RotateMode.LocalAxisAdd).SetLoops(-1).SetEase(Ease.Linear);
      ComponentUtils.GetOrAddComponent<UIObject>(loadingSpinnerHolder).Show(.25f, 0f, DG.Tweening.Ease.OutQuad);
    } else {
      // The spinner tween is killed after the .35 second fade, so it keeps turning while still
      // visible.
      ComponentUtils.GetOrAddComponent<UIObject>(loadingSpinnerHolder).Hide(.35f, 0f, DG.Tweening.Ease.OutQuad, true);
      DG.Tweening.DOVirtual.DelayedCall(.35f, () =>
        {
          loadingSpinner.transform.DOKill();
        });
    }
  }

  #region Debug UI methods
  void ClearResults() {
    foreach (UIInviteElement _ie in inviteElements) {
      _ie.gameObject.SetActive(false);
    }
  }
  #endregion

  /// <summary>
  /// While open, refreshTimer climbs to ten seconds, then resets and re-requests invites; that
  /// rebuilds the rows without showing the spinner.
  /// </summary>
  void Update() {
    if (open) {
      // handle invite refreshing while on panel 
      if (refreshTimer < refreshTimerMax) {
        refreshTimer += Time.deltaTime;
      } else {
        refreshTimer = 0f;
        RefreshGameInvites();
      }
    }
  }

  /// <summary>
  /// Opens the exit panel once this panel's .35 second hide has run.
  /// </summary>
  public void OnCloseButton() {
    Hide();
    DG.Tweening.DOVirtual.DelayedCall(.35f, () =>
      {
        UIManagerMain.Instance.panelExitGame.Show();
      });
  }

  public void OnGameSpeedToggle() {
    m_IsFastGame = !m_IsFastGame;
  }

  // Used for toggling the time limit for NORMAL and FAST games
  private void OnUpdateToggleBtnStateEvent(UIToggleNavButton _btnTarget, UIToggleNavButton.ToggleState _toggleState) {
    // Ignores events from other toggle buttons; On maps to a normal game and Off to a fast one.
    if (_btnTarget == ComponentUtils.GetOrAddComponent<UIToggleNavButton>(speedtoggleButton)) {
      print("UIPanelPlayMultiplayerNav / OnUpdateToggleBtnStateEvent() = " + _btnTarget.m_ToggleState);

      switch (_btnTarget.m_ToggleState) {
        case (UIToggleNavButton.ToggleState.On):
          m_IsFastGame = false;
          break;

        case (UIToggleNavButton.ToggleState.Off):
          m_IsFastGame = true;
          break;
      }
    }
  }

  // called by the UIPanelInviteAFriend, to push up the new/rematch invite panel
  public void SetMenuComplete() {
    m_MenuHasBeenCompleted = true;
  }
}

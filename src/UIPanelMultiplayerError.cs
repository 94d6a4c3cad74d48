/*
 * Shows a multiplayer error dialog with a header, body text and optional quit and retry buttons.
 * SetContent fills these in before the panel animates in. Each button action first asks
 * MultiplayerManager to reconnect or GameManager to quit, then hides the dialog.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class UIPanelMultiplayerError : UIPanel {
  public static UIPanelMultiplayerError Instance;

  public TextMeshProUGUI header;
  public TextMeshProUGUI body;
  public GameObject quitButton;
  public GameObject retryButton;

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

  public void Show(string _header, string _body, bool _shouldShowQuitButton, bool _shouldShowRetryButton, float _time = .4f, float _delay = 0, Ease _ease = Ease.OutBack) {
    SetContent(_header, _body, _shouldShowQuitButton, _shouldShowRetryButton);
    base.Show(_time, _delay, _ease, false);
  }

  /// <summary>
  /// Chosen buttons animate in over .4 seconds; the others are hidden at once, so a button left
  /// from an earlier error does not linger.
  /// </summary>
  public void SetContent(string _header, string _body, bool _shouldShowQuitButton, bool _shouldShowRetryButton) {
    header.text = _header;
    body.text = _body;
    if (_shouldShowQuitButton) {
      ComponentUtils.GetOrAddComponent<UIMenuNavButton>(quitButton).Show(.4f);
    } else {
      ComponentUtils.GetOrAddComponent<UIMenuNavButton>(quitButton).HideImmediate();
    }

    if (_shouldShowRetryButton) {
      ComponentUtils.GetOrAddComponent<UIMenuNavButton>(retryButton).Show(.4f);
    } else {
      ComponentUtils.GetOrAddComponent<UIMenuNavButton>(retryButton).HideImmediate();
    }
  }

  /// <summary>
  /// Preset for a failed reconnect, offering both quit and retry.
  /// </summary>
  public void SetToErrorReconnect() {
    Show("Connection Error", "Reconnect failed, please try again.", true, true);
  }

  public void OnRetryButton() {
    MultiplayerManager.Instance.ReconnectToRoom();
    Hide(.35f, 0, Ease.OutQuad, true);
  }

  public void OnQuitButton() {
    GameManager.Instance.QuitGame();
    Hide(.35f, 0, Ease.OutQuad, true);
  }
  #endregion
}

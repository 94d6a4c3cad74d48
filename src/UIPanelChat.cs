/*
 * Shows a chat panel, sends chat lines over a Photon RPC and appends incoming lines to a single
 * text block. Typed messages and quick-chat messages are both prefixed with
 * GlobalSettings.givenName and sent as PUNSubmitChat on the MultiplayerManager's PhotonView to all
 * targets. RecieveMessage appends a line, scrolls the view, and shows and pops the notification
 * badge while the panel is closed. Opening the panel hides that badge.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelChat : UIPanel
{
    #region VARIABLES

    /// <summary>
    /// Assigned by the first instance to run Awake.
    /// </summary>
    public static UIPanelChat Instance;
    public TMP_InputField inputField;
    public TextMeshProUGUI chatText;

    public Scrollbar scrollBar;

    public GameObject newMessageNotification;

    public List<GameObject> quickChatMessages = new List<GameObject>();

    #endregion VARIABLES

    #region UNITY FUNCTIONS

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    public void InitPanel()
    {
        // Clears the shown history; the chat is held only in this text.
        chatText.text = string.Empty;
    }

    private void Awake()
    {
        if (Instance == null)
            Instance = this;
    }

    #endregion UNITY FUNCTIONS

    #region CUSTOM FUNCTIONS

    public void Show(float _time = .4f, float _delay = 0, Ease _ease = Ease.OutBack)
    {
        base.Show(_time, _delay, _ease, false);
        AnalyticsManager.Instance.LogGameEvent(GoogleAnalyticsTypeEnum.EventsToTrack.NavClick_OpenChat);
        AudioController.Play("DragStone-In");

        // Opening the panel counts as reading, so the unread badge is hidden.
        newMessageNotification.SetActive(false);
    }

    public void Hide(float _time = .4f, float _delay = 0, Ease _ease = Ease.InBack)
    {
        base.Hide(_time, _delay, _ease, true);
        AudioController.Play("DragStone-Out");
    }

    #endregion

    #region UI FUNCTIONS

    public void OnChatButton()
    {
        Show();
    }

    public void OnCloseChatBtnClick()
    {
        Hide();
    }

    public void OnQuickChatButton(TextMeshProUGUI _messageTxt)
    {
        // Built from the quick-chat button's label, e.g. a given name P and a label Hi give "P -
        // Hi".
        string userString = GlobalSettings.givenName + " - " + _messageTxt.text; // string to submit
        PhotonView photonView = PhotonView.Get(MultiplayerManager.Instance);
        // PhotonTargets.All also runs the RPC on this client, so no local copy of the line is
        // added here.
        photonView.RPC("PUNSubmitChat", PhotonTargets.All, userString);

        AnalyticsManager.Instance.LogGameEvent(
            GoogleAnalyticsTypeEnum.EventsToTrack.SubNavClick_SendQuickChatMessage);
    }

    public void OnSubmitButton()
    {
        // Empty input sends nothing; text made only of spaces still counts as non-empty.
        if (inputField.text.Length > 0)
        {
            string userString = GlobalSettings.givenName + " - " + inputField.text; // string to submit
            // Cleared only after its text has been copied into userString.
            inputField.text = string.Empty;
            PhotonView photonView = PhotonView.Get(MultiplayerManager.Instance);
            photonView.RPC("PUNSubmitChat", PhotonTargets.All, userString);

            AnalyticsManager.Instance.LogGameEvent(GoogleAnalyticsTypeEnum.EventsToTrack.SubNavClick_SendChatMessage);
        }
    }

    #region receive chat

    public void RecieveMessage(string message)
    {
        // Each message goes on its own line; the first one leaves a blank line at the top because
        // the text starts empty.
        chatText.text += "\n" + message; //add message to text
        // Tweens from the current scrollbar value to 0 over .5 s and passes each step to
        // OnUpdateScrollVal.
        DOVirtual.Float(scrollBar.value, 0, 0.5f, OnUpdateScrollVal);

        // open comes from UIPanel; while the panel is closed, the badge is shown and punched.
        if (!open)
        {
            newMessageNotification.SetActive(true);
            PopAlertBadge(newMessageNotification);
        }
    }

    private void OnUpdateScrollVal(float _val)
    {
        // With a lifetime percentage of 1, the eased result equals _val, so each update simply
        // assigns the tweened value.
        scrollBar.value = DOVirtual.EasedValue(scrollBar.value, _val, 1, Ease.InOutExpo);
    }

    #endregion receive chat

    #region animations/FX

    public void PopAlertBadge(GameObject _go)
    {
        // Punches the scale by .1 on each axis for .3 s with one vibration and elasticity 1, then
        // returns to the original scale.
        ComponentUtils.GetOrAddComponent<RectTransform>(_go).DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), .3f, 1, 1f);
    }

    #endregion animations/FX

    #endregion UI FUNCTIONS
}

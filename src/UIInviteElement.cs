/*
 * Fills one invite row from a GameInvite with the host name, a speed label, a status line and the
 * avatar sprite, then activates the row. The join handler logs an event, stores the invite id
 * globally and asks MultiplayerManager to join the invite's room. The dismiss handler logs an
 * event, asks the multiplayer navigation panel to delete the invite, and swaps the buttons for a
 * spinner. SetLoadingIndicator hides both buttons whichever way it is called, so
 * PopulateInviteElement must turn them back on after calling it.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

using DG.Tweening;

public class UIInviteElement : MonoBehaviour
{
    public Image avatarImage;

    public TextMeshProUGUI usernameText;

    public TextMeshProUGUI gameSpeedText;

    public TextMeshProUGUI gameStatusText;

    public Button joinGameButton;
    public Button dismissInviteButton;

    public GameInvite gameInvite;

    public GameObject loadingSpinnerHolder;
    public GameObject loadingSpinner;

    public void PopulateInviteElement(GameInvite _gameInvite)
    {
        // Called with false to stop any spinner left from an earlier dismiss; this also hides both
        // buttons, which is why they are reactivated further down.
        SetLoadingIndicator(false);

        gameInvite = _gameInvite;

        usernameText.text = _gameInvite.hostUserName;
        // Both branches below overwrite this text.
        gameStatusText.text = "Game Status";

        joinGameButton.interactable = true;

        // Any speed other than Fast is shown as Slow.
        if (_gameInvite.gameSpeed == GameSpeed.Fast) {
            gameSpeedText.text = "Speed: Fast";
        }
        else{
            gameSpeedText.text = "Speed: Slow";
        }

        if(gameInvite.isOpen){
            // The "g" format gives the short date and short time of the current culture.
            gameStatusText.text = "Sent: " + _gameInvite.timeSent.ToString("g");
        } 
        else 
        {
            gameStatusText.text = "No longer available";
            // A closed invite still shows its row and can be dismissed, but it cannot be joined.
            joinGameButton.interactable = false;
        }

        joinGameButton.gameObject.SetActive(true);
        dismissInviteButton.gameObject.SetActive(true);

        this.gameObject.SetActive(true);

        avatarImage.sprite = PlayFabManager.Instance.GetAvatarImage(_gameInvite.avatarId).bigSprite;
    }

    public void OnDismissInviteButton()
    {
        AnalyticsManager.Instance.LogGameEvent(GoogleAnalyticsTypeEnum.EventsToTrack.SubNavClick_DeclineGameInvite);

        // The buttons are replaced by the spinner, so the same invite cannot be dismissed or
        // joined again from this row while the deletion runs.
        UIManagerMain.Instance.panelMultiplayerNav.DeleteInvite(gameInvite.playFabInviteId);

        SetLoadingIndicator(true);
    }

    public void OnJoinGameButton()
    {
        AnalyticsManager.Instance.LogGameEvent(GoogleAnalyticsTypeEnum.EventsToTrack.SubNavClick_AcceptGameInvite);

        // JoinSpecificRoom only receives the room id, so the invite id has to be stored here
        // first.
        GlobalSettings.gameIdFromInviteJoined = gameInvite.playFabInviteId; //take the id and pass it along through join game steps

        UIManagerMain.Instance.panelMultiplayerNav.SetMenuComplete(); //tell the menu that we are joining a game
        MultiplayerManager.Instance.JoinSpecificRoom(gameInvite.gameRoomId); //join the game with the room code
    }

    public void SetLoadingIndicator(bool _active)
    {
        joinGameButton.gameObject.SetActive(false);
        dismissInviteButton.gameObject.SetActive(false);

        if (_active)
        {
            // This adds -360 degrees each second on the local axis with endless loops and linear
            // ease, so it spins steadily until killed. A spin or stop still pending is killed first.
            loadingSpinner.transform.DOKill();
            loadingSpinner.transform.DOLocalRotate(new Vector3(0,0,-360),1,RotateMode.LocalAxisAdd).SetLoops(-1).SetEase(Ease.Linear);
            // The holder fades and scales in over 0.25 seconds.
            ComponentUtils.GetOrAddComponent<UIObject>(loadingSpinnerHolder).Show(0.25f, 0f, Ease.OutQuad);
        } 
        else 
        {
            ComponentUtils.GetOrAddComponent<UIObject>(loadingSpinnerHolder).Hide(0.35f, 0f, Ease.OutQuad, true);

            // The spin is stopped only after the 0.35 second hide, so it keeps turning while it
            // fades out. Setting the spinner as the target lets the DOKill before a later spin
            // cancel this pending stop.
            DOVirtual.DelayedCall(0.35f, () => { loadingSpinner.transform.DOKill(); } ).SetTarget(loadingSpinner.transform);
        }
    }
}

/*
 * Fills and drives one row of the friends UI. PopulateFriendElement first hides all five action
 * buttons, then shows only those that fit the menu type, stores the PlayFab id and sets the texts
 * and avatar. Each action button forwards that id to a friends or invite panel. Most actions swap
 * the buttons for a loading spinner, and the buttons stay hidden until the row is populated again.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class UIFriendElement : MonoBehaviour
{
	public Image avatarImage;
	public TextMeshProUGUI usernameText;
	public TextMeshProUGUI onlineStatusText;
	public TextMeshProUGUI gameStatusText;

	public Button addFriendButton;
	public Button sendInviteButton;
	public Button removeFriendButton;
	public Button acceptFriendRequest;
	public Button declineFriendRequest;

	public GameObject friendAddedImage;

	public GameObject loadingSpinnerHolder;
	public GameObject loadingSpinnerImg;

	public FriendMenuType menuType;

	public string playFabId;

	public void PopulateFriendElement(FriendMenuType _menuType, 
									  string _playFabId, 
									  string _avatarImageId,
									  string _username, 
									  string _onlineStatus, 
									  string _gameStatus, 
									  string _avatarId, 
									  bool _allowAddFriendBtn = false)
	{
		SetLoadingIndicator(false);
		friendAddedImage.SetActive(false);
		addFriendButton.gameObject.GetOrAddComponent<UIMenuNavButton>().HideImmediate();
		sendInviteButton.gameObject.GetOrAddComponent<UIMenuNavButton>().HideImmediate();
		removeFriendButton.gameObject.GetOrAddComponent<UIMenuNavButton>().HideImmediate();
		acceptFriendRequest.gameObject.GetOrAddComponent<UIMenuNavButton>().HideImmediate();
		declineFriendRequest.gameObject.GetOrAddComponent<UIMenuNavButton>().HideImmediate();


		if(_menuType == FriendMenuType.FindNewFriends)
		{
			// A show time of 0 makes the button appear at once; in FindNewFriends it is shown even
			// when it isn't clickable.
			addFriendButton.gameObject.GetOrAddComponent<UIMenuNavButton>().Show(0, 0, Ease.OutBack);
			addFriendButton.interactable = _allowAddFriendBtn;
		}
		else if (_menuType == FriendMenuType.FriendsList)
		{ 
			removeFriendButton.gameObject.GetOrAddComponent<UIMenuNavButton>().Show(0, 0, Ease.OutBack);
		}
		else if(_menuType == FriendMenuType.InviteFriendsToGame)
        {
			sendInviteButton.gameObject.GetOrAddComponent<UIMenuNavButton>().Show(0, 0, Ease.OutBack);
        }
		else if(_menuType == FriendMenuType.FriendInvites)
        {
			acceptFriendRequest.gameObject.GetOrAddComponent<UIMenuNavButton>().Show(0, 0, Ease.OutBack);
			declineFriendRequest.gameObject.GetOrAddComponent<UIMenuNavButton>().Show(0, 0, Ease.OutBack);
		}

		playFabId = _playFabId;
		usernameText.text = _username;
		onlineStatusText.text = _onlineStatus;
		gameStatusText.text = _gameStatus;
		menuType = _menuType;

		// The status texts are filled in but kept hidden.
		onlineStatusText.gameObject.SetActive(false);
		gameStatusText.gameObject.SetActive(false);

		gameObject.SetActive(true);

		// The avatar comes from _avatarId.
		avatarImage.sprite = PlayFabManager.Instance.GetAvatarImage(_avatarId).bigSprite;
	}

	public void OnAddFriendButton()
	{
		// Disabled instead of showing the spinner; it becomes clickable again only through
		// PopulateFriendElement.
		addFriendButton.interactable = false;
		UIManagerMain.Instance.panelFriends.AddFriend(playFabId);
	}
	public void OnSendGameInviteButton()
    {
		SetLoadingIndicator(true);
		UIManagerMain.Instance.panelInviteFriends.SendGameInvite(playFabId);
	}
	public void OnRemoveFriendButton()
	{
		SetLoadingIndicator(true);
		UIManagerMain.Instance.panelFriends.DeleteFriend(playFabId);
	}
	public void OnAcceptFriendInviteButton()
    {
		SetLoadingIndicator(true);
		UIManagerMain.Instance.panelFriends.AcceptFriendInvite(playFabId);
	}
	public void OnDeclineFriendInviteButton()
    {
		SetLoadingIndicator(true);
		UIManagerMain.Instance.panelFriends.DeleteFriendInvite(playFabId);
	}

	public void OnShowUserProfileButton()
    {
		UIManagerMain.Instance.panelUserAccount.ShowForPlayer(playFabId);
	}


	public void SetLoadingIndicator(bool _active)
	{
		// All action buttons are hidden whether the spinner turns on or off.
		addFriendButton.gameObject.GetOrAddComponent<UIMenuNavButton>().HideImmediate();
		sendInviteButton.gameObject.GetOrAddComponent<UIMenuNavButton>().HideImmediate();
		removeFriendButton.gameObject.GetOrAddComponent<UIMenuNavButton>().HideImmediate();
		acceptFriendRequest.gameObject.GetOrAddComponent<UIMenuNavButton>().HideImmediate();
		declineFriendRequest.gameObject.GetOrAddComponent<UIMenuNavButton>().HideImmediate();

		if (_active)
		{
			// Adds -360° per second in an endless loop. It is only stopped by the delayed DOKill
			// when hiding; a spin or stop still pending is killed first.
			loadingSpinnerImg.transform.DOKill();
			loadingSpinnerImg.transform.DOLocalRotate(new Vector3(0, 0, -360), 1, RotateMode.LocalAxisAdd).SetLoops(-1).SetEase(Ease.Linear);
			loadingSpinnerHolder.GetOrAddComponent<UIObject>().Show(0.35f, 0, Ease.OutQuad, false);
		}
		else
		{
			loadingSpinnerHolder.GetOrAddComponent<UIObject>().Hide(0.35f, 0, Ease.OutQuad, true);

			// The delay matches the 0.35-second fade, so the spinner keeps turning until it can no
			// longer be seen.
			DOVirtual.DelayedCall(0.35f, () =>
			{
				loadingSpinnerImg.transform.DOKill();
				loadingSpinnerHolder.transform.DOKill();
			}).SetTarget(loadingSpinnerImg.transform);
		}
	}

	public void SetFriendAdded()
    {
		// Only shows the marker; nothing here hides it again except PopulateFriendElement.
		friendAddedImage.SetActive(true);
    }
}

/*
 * Shows a player's profile with avatar, name, points and feathers, either for the local player
 * from PlayFabManager's cached values or for another player fetched by Player or PlayFab id. Every
 * Show clears the fields and hides the optional buttons, and the fetch paths keep a loading
 * indicator on until their callback runs. PopulateWithPlayerInfo fills the text and, for other
 * players, checks the local friends list to decide whether the add-friend button appears. Avatar
 * editing swaps between the image holder and the options holder, with delays that match the hide
 * tweens.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core.Easing;
using UnityEngine.UI;
using TMPro;
using PlayFab.ClientModels;

public class UIPanelUserAccount : UIPanel
{
	//----------------------------------------------------------------------
	// PUBLIC MEMBERS
	//----------------------------------------------------------------------
	//the instance
	public static UIPanelUserAccount Instance;
	public Image avatarImage;
	public GameObject addFriendButton;
	public TextMeshProUGUI usernameText;
	public TextMeshProUGUI pointsText;
	public TextMeshProUGUI featherText;
	public UILoadingIndicator loadingIdicator;
	public GameObject avatarImgHolder;
	public GameObject avatarOptionsHolder;
	public GameObject changeAvatarButton;
	public GameObject usePhotoButton;

	//----------------------------------------------------------------------
	// PRIVATE MEMBERS
	//----------------------------------------------------------------------
	private string activePlayFabId;
	private bool isLocalPlayer;
	/// <summary>
	/// This name is compared against the friends list in CheckIfAlreadyAcceptedFriend.
	/// </summary>
	private string requestedFriendUsername;
	private bool allowPicEditBtn;

	//----------------------------------------------------------------------
	// MONOBEHAVIOUR METHODS
	//----------------------------------------------------------------------
	void OnEnable()
	{
	}

	void OnDisable()
	{
	}

	void Awake()
	{
		//set the instance
		if (Instance == null)
		{
			Instance = this;
		}
	}

	//----------------------------------------------------------------------
	// MENU METHODS
	//----------------------------------------------------------------------
	public void Show(float _time = 0.4f, float _delay = 0f, Ease _ease = Ease.OutBack)
	{
		base.Show(_time, _delay, _ease, false);

		AnalyticsManager.Instance.LogMainMenuEvent(GoogleAnalyticsTypeEnum.EventsToTrack.NavClick_UserAccountMenu);

		// Clearing here means every entry path starts from blank text, no sprite and hidden
		// buttons before its own data arrives.
		ClearUI();

		//show main menu panel
		UIManagerMain.Instance.panelFromRight.Show(0.4f, 0f, Ease.OutBack);

		//show avatar
		ComponentUtils.GetOrAddComponent<UIObject>(avatarImgHolder).Show();

		//hide chat
		UIManagerMain.Instance.panelChat.Hide();
	}

	public void Hide(float _time = 0.35f, float _delay = 0f, Ease _ease = Ease.InBack)
	{
		base.Hide(_time, _delay, _ease, true);
		// Stops the loading indicator even if a fetch callback has not yet run.
		loadingIdicator.SetLoadingIndicator(false);
	}

	//----------------------------------------------------------------------
	// OTHER METHODS
	//----------------------------------------------------------------------
	public void ShowForLocalPlayer(bool _allowPicEditBtn = true)
	{
		Show();

		// The change-avatar button appears only when the caller allows it; ClearUI has already
		// hidden it.
		allowPicEditBtn = _allowPicEditBtn;
		if (allowPicEditBtn)
		{
			ComponentUtils.GetOrAddComponent<UIMenuNavButton>(changeAvatarButton).Show(0.4f, 0f, Ease.OutBack);
		}

		// Local data comes straight from PlayFabManager, so no loading indicator is shown.
		PopulateWithPlayerInfo(true, PlayFabManager.Instance.localUserName, PlayFabManager.Instance.GetLocalPoints(), PlayFabManager.Instance.localFeathers, PlayFabManager.Instance.localAvatarId);
	}

	private void ClearUI()
	{
		ComponentUtils.GetOrAddComponent<UIMenuNavButton>(changeAvatarButton).HideImmediate();
		ComponentUtils.GetOrAddComponent<UIMenuNavButton>(addFriendButton).HideImmediate();
		ComponentUtils.GetOrAddComponent<UIObject>(avatarOptionsHolder).HideImmediate();
		ComponentUtils.GetOrAddComponent<UIMenuNavButton>(usePhotoButton).HideImmediate();

		usernameText.text = string.Empty;
		pointsText.text = string.Empty;
		featherText.text = string.Empty;

		avatarImage.sprite = null;
		activePlayFabId = string.Empty;
	}

	public void ShowForPlayer(Player _player)
	{
		Show();
		loadingIdicator.SetLoadingIndicator(true);

		// Cached info fills the panel at once. Otherwise the fetch calls RecievedOtherPlayerData
		// later with its success flag.
		if (_player.pulledPlayFabInfo)
		{
			RecievedOtherPlayerData(true, _player);
		}
		else
		{
			PlayFabManager.Instance.GetOtherPlayerAccountInfo(_player, RecievedOtherPlayerData);
		}
	}
	public void ShowForPlayer(string _playFabId)
	{
		Show();
		loadingIdicator.SetLoadingIndicator(true);
		// The id is stored before the request because the PlayFabInfo callback does not set it.
		activePlayFabId = _playFabId;

		PlayFabManager.Instance.GetOtherPlayUserData(_playFabId, RecievedOtherPlayerDataPlayFabInfo);
	}

	public void RecievedOtherPlayerData(bool _success, Player _player)
	{
		loadingIdicator.SetLoadingIndicator(false);

		if (_success)
		{
			activePlayFabId = _player.playFabId;

			PopulateWithPlayerInfo(false, _player.playerName, _player.GetPoints(), _player.playFabFeathers, _player.playFabAvatarImageId);
		}
		else
		{
			// On failure the panel shows feedback and closes itself.
			UIManagerMain.Instance.panelFeedback.ShowFeedback("An error occured. Could not load player's profile", false);
			Hide();
		}
	}

	public void RecievedOtherPlayerDataPlayFabInfo(bool _success, PlayFabInfo _playFabInfo)
	{
		loadingIdicator.SetLoadingIndicator(false);

		if (_success)
		{
			PopulateWithPlayerInfo(false, _playFabInfo.username, _playFabInfo.points, _playFabInfo.feathers, _playFabInfo.avatarId);
		}
		else
		{
			UIManagerMain.Instance.panelFeedback.ShowFeedback("An error occured. Could not load player's profile", false);
			Hide();
		}
	}

	public void PopulateWithPlayerInfo(bool _localPlayer, string _username, int _points, int _feathers, string _avatarId)
	{
		// Passing false for _setFromButton only shows the sprite and does not save the avatar.
		ChangeAvatarImage(PlayFabManager.Instance.GetAvatarImage(_avatarId), _setFromButton: false);
		isLocalPlayer = _localPlayer;
		requestedFriendUsername = _username;

		if (!isLocalPlayer)
		{
			// Uses the cached friends list when one exists. Otherwise the list is requested, with
			// CheckIfAlreadyAcceptedFriend as the callback.
			if (PlayFabManager.Instance.localPlayerFriendsList != null)
			{
				CheckIfAlreadyAcceptedFriend(true, PlayFabManager.Instance.localPlayerFriendsList, FriendMenuType.FindNewFriends);
			}
			else
			{
				PlayFabManager.Instance.GetFriendsList(CheckIfAlreadyAcceptedFriend, FriendMenuType.FindNewFriends);
			}
		}

		usernameText.text = _username;
		// The "n0" format adds group separators and no decimals, so 12345 becomes 12,345 in an
		// en-US culture.
		pointsText.text = _points.ToString("n0");
		featherText.text = _feathers.ToString("n0");
	}

	public void CheckIfAlreadyAcceptedFriend(bool _success, List<FriendInfo> _friendData, FriendMenuType _menuType)
	{
		// The button stays shown unless a friend's Username equals requestedFriendUsername; a null
		// or empty list leaves it shown.
		bool showAddFriendButton = true;
		if (_friendData != null && _friendData.Count > 0)
		{
			foreach (FriendInfo info in _friendData)
			{
				if (info.Username == requestedFriendUsername)
				{
					showAddFriendButton = false;
				}
			}
		}

		if (showAddFriendButton)
		{
			ComponentUtils.GetOrAddComponent<UIMenuNavButton>(addFriendButton).Show(0.4f, 0f, Ease.OutBack);
			ComponentUtils.GetOrAddComponent<Button>(addFriendButton).interactable = true;
		}
		else
		{
			ComponentUtils.GetOrAddComponent<UIMenuNavButton>(addFriendButton).Hide(0.35f, 0f, Ease.InBack);
			ComponentUtils.GetOrAddComponent<Button>(addFriendButton).interactable = false;
		}
	}

	public void ChangeAvatarImage(UIAvatarImage _avatarImage, bool _setFromButton)
	{
		if (_avatarImage != null)
		{
			avatarImage.sprite = _avatarImage.bigSprite;
		}

		if (_setFromButton)
		{
			// The avatar is saved only for a choice made through a button.
			PlayFabManager.Instance.SetAvatarImage(_avatarImage.avatarId);
		}
	}

	public void ChangeAvatarBtnClick()
	{
		AnalyticsManager.Instance.LogMainMenuEvent(GoogleAnalyticsTypeEnum.EventsToTrack.SubNavClick_UserAccount_EditUserIcon);

		ComponentUtils.GetOrAddComponent<UIMenuNavButton>(changeAvatarButton).Hide(0.35f, 0f, Ease.InBack);
		ComponentUtils.GetOrAddComponent<UIObject>(avatarImgHolder).Hide(0.35f, 0f, Ease.InBack);

		// The 0.35 s delay matches the hide tweens, so the options appear after the avatar and
		// button are gone.
		DOVirtual.DelayedCall(0.35f, () =>
		{
			ComponentUtils.GetOrAddComponent<UIObject>(avatarOptionsHolder).Show(0.4f, 0f, Ease.OutBack);
		});
	}

	public void SelectStockAvatarBtnClick(int _index)
	{
		// _index selects from PlayFabManager.avatarImages, and the choice is saved through
		// SetAvatarImage.
		ChangeAvatarImage(PlayFabManager.Instance.avatarImages[_index], _setFromButton: true);

		ComponentUtils.GetOrAddComponent<UIObject>(avatarOptionsHolder).Hide(0.35f, 0f, Ease.InBack);

		DOVirtual.DelayedCall(0.35f, () =>
		{
			ComponentUtils.GetOrAddComponent<UIMenuNavButton>(changeAvatarButton).Show(0.4f, 0f, Ease.OutBack);
			ComponentUtils.GetOrAddComponent<UIObject>(avatarImgHolder).Show(0.4f, 0f, Ease.OutBack);
		});
	}

	public void UsePhotoBtnClick()
	{
        print("load photo from device");
	}

	public void AddFriendBtnClick()
	{
		AnalyticsManager.Instance.LogMainMenuEvent(GoogleAnalyticsTypeEnum.EventsToTrack.SubNavClick_UserAccount_AddFriend);

		// The button is disabled before the request, so further taps send nothing while this
		// profile stays on screen.
		ComponentUtils.GetOrAddComponent<Button>(addFriendButton).interactable = false;
		UIManagerMain.Instance.panelFriends.AddFriend(activePlayFabId);
	}
}

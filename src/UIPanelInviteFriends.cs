/*
 * Shows a single panel that lists friends who have accepted an invite to the current game, and
 * lets the player send new invites. Show runs Init, which clears the flags, shows a spinner and
 * asks PlayFabManager for the friend list. The reply arrives in ReceivedFriendsForFriendsList, and
 * PopulateMenuWithFriends fills a pool of UIFriendElement rows, growing the pool when needed and
 * hiding unused rows. While the component is active, Update asks for the list again every ten
 * seconds. InviteFriendResult updates the matching row and enables the Done button after a
 * successful invite.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;
using DG.Tweening;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;

public class UIPanelInviteFriends : UIPanel
{
    public static UIPanelInviteFriends Instance;
    public GameObject loadingSpinnerHolder;
    public GameObject loadingSpinner;
    public GameObject nothingPending;
    public GameObject buttonDoneInviting;
    public TextMeshProUGUI header;

    [Header("Friend Elements")]
    public bool anInviteHasBeenSent;
    public GameObject friendElementPrefab;
    public RectTransform friendElementsContainer;
    private List<PlayFab.ClientModels.FriendInfo> friendsList = new List<PlayFab.ClientModels.FriendInfo>();
    public List<UIFriendElement> friendElements = new List<UIFriendElement>();
    /// <summary>
    /// Accumulates frame time; Update fires a refresh each time it passes 10 seconds.
    /// </summary>
    private float listRefreshTimer;
    /// <summary>
    /// Set only by OnDoneInvitingBtnClick and cleared by Init on each show.
    /// </summary>
    public bool m_MenuHasBeenCompleted;
    public bool m_AllowDoneBtnClicks;


    void OnEnable()
    {

    }

    void OnDisable()
    {

    }

    void Awake()
    {
        if (Instance == null)
            Instance = this;
    }

    #region ***** INIT / CLEANUP ********

    public void Init()
    {
        anInviteHasBeenSent = false;
        m_MenuHasBeenCompleted = false;
        
        // The empty-list message stays hidden until a friend-list response decides whether to show
        // it.
        ComponentUtils.GetOrAddComponent<UIObject>(nothingPending).HideImmediate();

        PlayFabManager.Instance.GetFriendsList(ReceivedFriendsForFriendsList, FriendMenuType.InviteFriendsToGame);
        SetLoadingIndicator(true);
        // Restarting the clock makes the first automatic refresh come ten seconds after this
        // request.
        listRefreshTimer = 0f;
    }

    public void AllowDoneButtonClicks(bool _allow)
    {
        m_AllowDoneBtnClicks = _allow;
        ComponentUtils.GetOrAddComponent<Button>(buttonDoneInviting).interactable = m_AllowDoneBtnClicks;
    }

    public void Show(float _time = 0.4f, float _delay = 0f, Ease _ease = Ease.OutBack)
    {
        base.Show(_time, _delay, _ease);
        // Init runs after base.Show, so every showing fetches the list again and resets the flags.
        Init();
    }

    public void Hide(float _time = 0.35f, float _delay = 0f, Ease _ease = Ease.InBack)
    {
        base.Hide(_time, _delay, _ease);
    }

    #endregion

    #region ***** PUBLIC EVENTS ******

    /// <summary>
    /// Creates 50 inactive rows up front; PopulateMenuWithFriends adds more one at a time when a
    /// list is longer.
    /// </summary>
    public void InitPanel()
    {
        // Initialize (bloat) the elements
        for (var i = 0; i < 50; i++)
        {
            InstantiateFriendElement();
        }
    }

    void InstantiateFriendElement()
    {
        var el = Instantiate(friendElementPrefab);
        el.transform.SetParent(friendElementsContainer);
        el.transform.localScale = Vector3.one;
        friendElements.Add(el.GetComponent<UIFriendElement>());
        el.SetActive(false);
    }

    void PopulateMenuWithFriends()
    {
        SetLoadingIndicator(false);

        int elementIndex = 0;
        foreach (var friend in friendsList)
        {
            // We're only interested in displaying Friends that have been invited to game, and have accepted/joined
            string inviteStatusTag = friend.Tags.FirstOrDefault(tag => tag.Contains("InviteStatus"));

            // Only an exact accepted tag takes a row. For [Accepted, Pending, Accepted], the two
            // accepted friends fill rows 0 and 1.
            if (inviteStatusTag == "InviteStatus:Accepted")
            {
                // Make sure we have enough friend elements for this friend

                if (elementIndex >= friendElements.Count)
                {
                    // Growing the pool by one here means the check below always passes for the
                    // current index.
                    InstantiateFriendElement();
                }

                if (elementIndex < friendElements.Count)
                {
                    //SPOOFING IMAGE ID
                    friendElements[elementIndex].PopulateFriendElement(FriendMenuType.InviteFriendsToGame, friend.FriendPlayFabId, "imageId", friend.Username, "OnlineStatus", "GameStatus", friend.TitleDisplayName);
                }

                // Counts only accepted friends; after the loop this is the number of rows in use.
                elementIndex++;
            }
        }

        // Rows past the number of accepted friends are hidden, so no row from a longer earlier
        // list remains.
        for (int i = elementIndex; i < friendElements.Count; i++)
        {
            friendElements[i].gameObject.SetActive(false);
        }

        // Zero covers both an empty list and a list with no accepted friends.
        if (elementIndex == 0)
        {
            ComponentUtils.GetOrAddComponent<UIObject>(nothingPending).Show();
        }
        else
        {
            ComponentUtils.GetOrAddComponent<UIObject>(nothingPending).Hide();
        }
    }

    public void ReceivedFriendsForFriendsList(bool _success, List<PlayFab.ClientModels.FriendInfo> _friendData, FriendMenuType _menuType)
    {
        // The spinner is hidden whichever way the response turned out.
        SetLoadingIndicator(false);

        // Only null data counts as failure; _success is not checked, so a non-null empty list just
        // shows the empty message.
        if (_friendData != null)
        {
            friendsList = _friendData;
            PopulateMenuWithFriends();
        }
        else
        {
            Debug.Log("Error - No friend data");
            ComponentUtils.GetOrAddComponent<UIObject>(nothingPending).Show();
            // The Done button is disabled after a failed fetch until a later invite succeeds.
            AllowDoneButtonClicks(false);
        }
    }

    void SetLoadingIndicator(bool _active)
    {
        if (_active == true)// show
        {
            // Endless linear spin of -360 degrees per second, added to the current rotation.
            loadingSpinner.transform.DOLocalRotate(new Vector3(0, 0, -360), 1, RotateMode.LocalAxisAdd).SetLoops(-1).SetEase(Ease.Linear);
            ComponentUtils.GetOrAddComponent<UIObject>(loadingSpinnerHolder).Show(0.25f);
        }
        else
        {
            ComponentUtils.GetOrAddComponent<UIObject>(loadingSpinnerHolder).Hide();
            // The tween is killed 0.35 s later so the spinner keeps turning while its holder
            // hides.
            DOVirtual.DelayedCall(0.35f, () => {
                loadingSpinner.transform.DOKill();
            });
        }
    }

    public void SendGameInvite(string _playFabId)
    {
        AnalyticsManager.Instance.LogGameEvent(GoogleAnalyticsTypeEnum.EventsToTrack.SubNavClick_SendGameInvite);
        // The room name comes from PhotonNetwork.room, so this needs the client to be in a room.
        PlayFabManager.Instance.SendGameInvite(_playFabId, PhotonNetwork.room.Name, GlobalSettings.gameSpeed, InviteFriendResult);
    }

    public void InviteFriendResult(bool _success, string _playFabId)
    {
        // Its possible while we were waiting, the user backed out of this
        UIFriendElement fe = friendElements.FirstOrDefault(element => element.playFabId == _playFabId);
        // Unity's bool conversion is false for a null or destroyed row. Rows hidden by a refresh
        // since the invite are skipped.
        if (fe && fe.gameObject.activeSelf)
        {
            fe.SetLoadingIndicator(false);
            if (_success)
            {
                fe.friendAddedImage.SetActive(true);
                anInviteHasBeenSent = true;
                // Done becomes clickable only after at least one invite succeeds or Init's fetch
                // path allows it.
                AllowDoneButtonClicks(true);
            }
            else
            {
                // On failure the add button comes back so the player can try again.
                fe.addFriendButton.gameObject.SetActive(true);
            }
        }
    }

    public void OnExitGameBtnClick()
    {
        Hide();
        // The 0.35 s wait matches Hide's default duration, so the exit panel appears once this one
        // is gone.
        DOVirtual.DelayedCall(0.35f, () => {
            UIManagerMain.Instance.panelExitGame.Show();
        });
    }

    public void OnDoneInvitingBtnClick()
    {
        Hide();
        // Marks the new-game settings as finished in global state before the surrounding menus
        // close.
        GlobalSettings.newGameSettingsCompleted = true;
        m_MenuHasBeenCompleted = true;
        UIManagerMain.Instance.panelGrayMenuBlocker.Hide();
        UIManagerMain.Instance.panelFromLeft.Hide();
    }

    void Update()
    {
        listRefreshTimer += Time.deltaTime;
        // The check is strictly greater than 10, and the timer resets to zero, so any extra beyond
        // 10 seconds is dropped.
        if (listRefreshTimer > 10)
        {
            listRefreshTimer = 0;
            RefreshLists();
        }
    }

    void RefreshLists()
    {
        PlayFabManager.Instance.GetFriendsList(ReceivedFriendsForFriendsList, FriendMenuType.InviteFriendsToGame);
    }
    #endregion

    #region ***** PRIVATE METHODS *****
    #endregion
}

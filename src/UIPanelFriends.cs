/*
 * Runs a friends panel with three tabs: a friends list, a player search and pending invites. Show
 * sets up the buttons and opens the invites tab if the main menu's alert badge is on, otherwise
 * the friends list, then calls SetMenuType after the intro animation. SetMenuType and the
 * ten-second poll in Update ask PlayFabManager for the friends list and tag each request with the
 * tab. A reply for a tab that is no longer current is dropped; any other reply rebuilds a pool of
 * UIFriendElement rows. Row actions go to PlayFabManager, and their result callbacks only change a
 * row that is still shown in the same tab.
 */
using PlayFab.ClientModels;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelFriends : UIPanel
{
    /// <summary>
    /// Set by the first instance whose Awake runs; a later instance leaves it unchanged.
    /// </summary>
    public static UIPanelFriends Instance;
    public TextMeshProUGUI headerFriendsList, error;
    public GameObject blossomsLeft, blossomsRight, closeButton, noFriendsYet, noSearchResultsYet, noPendingInvites, loadingSpinnerHolder;
    private GameObject loadingSpinnerImg;
    public GameObject friendsListButton, findNewFriendsButton, friendsInvitesButton;
    public GameObject searchForFriendsSubmitButton;
    public TMP_InputField searchForFriendsInput;
    public GameObject findFriendsSubmitButton;
    public TMP_InputField findFriendsInput;
    public GameObject friendsListObjects, findNewFriendsObjects, friendsInvitesObjects;
    public GameObject newFriendInviteAlertBadge;
    public GameObject friendElementPrefab;
    /// <summary>
    /// Pool of row elements, reused on every rebuild and grown on demand; index 0 also shows the
    /// single search result.
    /// </summary>
    public List<UIFriendElement> friendElements = new List<UIFriendElement>();
    public RectTransform friendElementsContainer;
    /// <summary>
    /// Last list received by either friends-list callback; the search callback also reads it to
    /// disable the add button for players already listed.
    /// </summary>
    private List<FriendInfo> friendsList;
    /// <summary>
    /// Tab each request is tagged with; callbacks compare against it to drop replies and results
    /// meant for a tab the user has left.
    /// </summary>
    FriendMenuType currentMenuType;
    /// <summary>
    /// Seconds since the last poll in Update; Show resets it, so the first poll comes about ten
    /// seconds after opening.
    /// </summary>
    float listRefreshTimer;

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// loadingSpinnerImg is assigned only here and SetLoadingIndicator uses it, so this must run
    /// before any tab starts loading.
    /// </summary>
    public void InitPanel()
    {
        // Creates 50 rows up front; PopulateMenuWithFriends creates more if a list is longer.
        for (int i = 0; i < 50; i++)
        {
            InstantiateFriendElement();
        }

        if (loadingSpinnerHolder)
        {
            // Expects the spinner holder to have a child named "Img", which is what gets rotated.
            loadingSpinnerImg = loadingSpinnerHolder.transform.Find("Img").gameObject;
        }
    }

    void InstantiateFriendElement()
    {
        GameObject friendElementGameObject = Instantiate(friendElementPrefab);
        // SetParent keeps world transform by default, which can change the local scale under a
        // scaled canvas, so the scale is reset right after.
        friendElementGameObject.transform.SetParent(friendElementsContainer);
        friendElementGameObject.transform.localScale = Vector3.one;
        friendElements.Add(friendElementGameObject.GetComponent<UIFriendElement>());
    }

    public override void Show(float _time = 0.4f, float _delay = 0f, Ease _ease = Ease.OutBack, bool _shouldPulseScale = false)
    {
        // The pulse flag is always passed as false, whatever the caller asks for.
        base.Show(_time, _delay, _ease, false);
        AnalyticsManager.Instance.LogMainMenuEvent(GoogleAnalyticsTypeEnum.EventsToTrack.NavClick_FriendsMenu);

        ClearResults();
        listRefreshTimer = 0;

        // The search tab is never the highlighted one on open; the badge decides whether the
        // invites tab or the friends list is highlighted.
        ComponentUtils.GetOrAddComponent<UIMenuNavButton>(findNewFriendsButton).SwapBtnSpriteAndColor(false, UIMenuNavButton.ButtonSwapState.Default);
        if (UIPanelMainMenu.Instance.newFriendAlertBadge.activeSelf)
        {
            ComponentUtils.GetOrAddComponent<UIMenuNavButton>(friendsListButton).SwapBtnSpriteAndColor(false, UIMenuNavButton.ButtonSwapState.Default);
            ComponentUtils.GetOrAddComponent<UIMenuNavButton>(friendsInvitesButton).SwapBtnSpriteAndColor(false, UIMenuNavButton.ButtonSwapState.Swapped);
        }
        else
        {
            ComponentUtils.GetOrAddComponent<UIMenuNavButton>(friendsListButton).SwapBtnSpriteAndColor(false, UIMenuNavButton.ButtonSwapState.Swapped);
            ComponentUtils.GetOrAddComponent<UIMenuNavButton>(friendsInvitesButton).SwapBtnSpriteAndColor(false, UIMenuNavButton.ButtonSwapState.Default);
        }
        
        // All three tab groups are hidden first, then only the starting tab is shown instantly
        // below.
        ComponentUtils.GetOrAddComponent<UIObject>(friendsListObjects).HideImmediate();
        ComponentUtils.GetOrAddComponent<UIObject>(findNewFriendsObjects).HideImmediate();
        ComponentUtils.GetOrAddComponent<UIObject>(friendsInvitesObjects).HideImmediate();

        ComponentUtils.GetOrAddComponent<UIObject>(noFriendsYet).HideImmediate();
        ComponentUtils.GetOrAddComponent<UIObject>(noPendingInvites).HideImmediate();
        ComponentUtils.GetOrAddComponent<UIObject>(noSearchResultsYet).HideImmediate();
        ComponentUtils.GetOrAddComponent<UIObject>(blossomsLeft).Show(_time, 0.35f, _ease, false);
        ComponentUtils.GetOrAddComponent<UIObject>(blossomsRight).Show(_time, 0.35f, _ease, false);

        ComponentUtils.GetOrAddComponent<UIMenuNavButton>(closeButton).Show(_time, 0.5f, _ease);

        ComponentUtils.GetOrAddComponent<UIMenuNavButton>(friendsListButton).Show(_time, 0.65f, _ease);
        ComponentUtils.GetOrAddComponent<UIMenuNavButton>(findNewFriendsButton).Show(_time, 0.65f, _ease);
        ComponentUtils.GetOrAddComponent<UIMenuNavButton>(friendsInvitesButton).Show(_time, 0.65f, _ease);

        ComponentUtils.GetOrAddComponent<UIObject>(loadingSpinnerHolder).HideImmediate();
        // The panel's invite badge mirrors the main menu's badge when the panel opens.
        newFriendInviteAlertBadge.SetActive(UIPanelMainMenu.Instance.newFriendAlertBadge.activeSelf);

        if (UIPanelMainMenu.Instance.newFriendAlertBadge.activeSelf)
        {
            ComponentUtils.GetOrAddComponent<UIObject>(friendsInvitesObjects).Show(0, 0, Ease.OutQuad, false);
        }
        else
        {
            ComponentUtils.GetOrAddComponent<UIObject>(friendsListObjects).Show(0, 0, Ease.OutQuad, false);
        }

        // Data loads only after the intro finishes: with the default _time of 0.4 that is 0.8 s,
        // on unscaled time. The badge is read again when the call fires.
        DOVirtual.DelayedCall(_time + 0.4f, () =>
        {
            if (UIPanelMainMenu.Instance.newFriendAlertBadge.activeSelf)
            {
                SetMenuType(FriendMenuType.FriendInvites);
            }
            else
            {
                SetMenuType(FriendMenuType.FriendsList);
            }
        }, true);
    }

    /// <summary>
    /// Every element animates out with the same timing, and the panel is always deactivated on
    /// completion.
    /// </summary>
    public override void Hide(float _time = 0.35f, float _delay = 0f, Ease _ease = Ease.InBack, bool _deactivateOnComplete = true)
    {
        ComponentUtils.GetOrAddComponent<UIMenuNavButton>(closeButton).Hide(_time, _delay, _ease);
        ComponentUtils.GetOrAddComponent<UIMenuNavButton>(friendsListButton).Hide(_time, _delay, _ease);
        ComponentUtils.GetOrAddComponent<UIMenuNavButton>(findNewFriendsButton).Hide(_time, _delay, _ease);
        ComponentUtils.GetOrAddComponent<UIMenuNavButton>(friendsInvitesButton).Hide(_time, _delay, _ease);
        ComponentUtils.GetOrAddComponent<UIObject>(blossomsLeft).Hide(_time, _delay, _ease, true);
        ComponentUtils.GetOrAddComponent<UIObject>(blossomsRight).Hide(_time, _delay, _ease, true);
        base.Hide(_time, _delay, _ease, true);
    }

    /// <summary>
    /// Switches tabs: clears both inputs and all rows, shows the tab's objects, sets the button
    /// highlights and, for the two list tabs, starts a fetch.
    /// </summary>
    void SetMenuType(FriendMenuType _menuType)
    {
        currentMenuType = _menuType;
        searchForFriendsInput.text = "";
        findFriendsInput.text = "";
        ClearResults();

        switch (currentMenuType)
        {
            case FriendMenuType.FriendsList:
                ComponentUtils.GetOrAddComponent<UIObject>(noSearchResultsYet).HideImmediate();
                ComponentUtils.GetOrAddComponent<UIObject>(noPendingInvites).HideImmediate();
                ComponentUtils.GetOrAddComponent<UIObject>(friendsListObjects).Show(0.2f, 0.1f, Ease.OutBack, false);
                ComponentUtils.GetOrAddComponent<UIObject>(findNewFriendsObjects).Hide(0.2f, 0f, Ease.OutBack, true);
                ComponentUtils.GetOrAddComponent<UIObject>(friendsInvitesObjects).Hide(0.2f, 0f, Ease.OutBack, true);
                SetLoadingIndicator(true);
                // The reply comes back to ReceivedFriendsForFriendsList tagged with this tab, so
                // it is ignored if the user switches tabs first.
                PlayFabManager.Instance.GetFriendsList(ReceivedFriendsForFriendsList, currentMenuType);
                ComponentUtils.GetOrAddComponent<UIMenuNavButton>(friendsListButton).SwapBtnSpriteAndColor(false, UIMenuNavButton.ButtonSwapState.Swapped);
                ComponentUtils.GetOrAddComponent<UIMenuNavButton>(findNewFriendsButton).SwapBtnSpriteAndColor(false, UIMenuNavButton.ButtonSwapState.Default);
                ComponentUtils.GetOrAddComponent<UIMenuNavButton>(friendsInvitesButton).SwapBtnSpriteAndColor(false, UIMenuNavButton.ButtonSwapState.Default);
                break;
            case FriendMenuType.FindNewFriends:
                ComponentUtils.GetOrAddComponent<UIObject>(noFriendsYet).HideImmediate();
                ComponentUtils.GetOrAddComponent<UIObject>(noPendingInvites).HideImmediate();
                // The search tab makes no fetch; its empty prompt stays until a search returns a
                // player.
                ComponentUtils.GetOrAddComponent<UIObject>(noSearchResultsYet).Show(0.2f, 0f, Ease.Linear, false);
                ComponentUtils.GetOrAddComponent<UIObject>(friendsListObjects).Hide(0.2f, 0f, Ease.OutBack, true);
                ComponentUtils.GetOrAddComponent<UIObject>(findNewFriendsObjects).Show(0.2f, 0.1f, Ease.OutBack, false);
                ComponentUtils.GetOrAddComponent<UIObject>(friendsInvitesObjects).Hide(0.2f, 0f, Ease.OutBack, true);
                ComponentUtils.GetOrAddComponent<UIMenuNavButton>(friendsListButton).SwapBtnSpriteAndColor(false, UIMenuNavButton.ButtonSwapState.Default);
                ComponentUtils.GetOrAddComponent<UIMenuNavButton>(findNewFriendsButton).SwapBtnSpriteAndColor(false, UIMenuNavButton.ButtonSwapState.Swapped);
                ComponentUtils.GetOrAddComponent<UIMenuNavButton>(friendsInvitesButton).SwapBtnSpriteAndColor(false, UIMenuNavButton.ButtonSwapState.Default);
                break;
            case FriendMenuType.FriendInvites:
                ComponentUtils.GetOrAddComponent<UIObject>(noFriendsYet).HideImmediate();
                ComponentUtils.GetOrAddComponent<UIObject>(noSearchResultsYet).HideImmediate();
                ComponentUtils.GetOrAddComponent<UIObject>(friendsListObjects).Hide(0.2f, 0f, Ease.OutBack, true);
                ComponentUtils.GetOrAddComponent<UIObject>(findNewFriendsObjects).Hide(0.2f, 0f, Ease.OutBack, true);
                ComponentUtils.GetOrAddComponent<UIObject>(friendsInvitesObjects).Show(0.2f, 0.1f, Ease.OutBack, false);
                SetLoadingIndicator(true);
                PlayFabManager.Instance.GetFriendsList(ReceivedFriendsForFriendsList, currentMenuType);
                ComponentUtils.GetOrAddComponent<UIMenuNavButton>(friendsListButton).SwapBtnSpriteAndColor(false, UIMenuNavButton.ButtonSwapState.Default);
                ComponentUtils.GetOrAddComponent<UIMenuNavButton>(findNewFriendsButton).SwapBtnSpriteAndColor(false, UIMenuNavButton.ButtonSwapState.Default);
                ComponentUtils.GetOrAddComponent<UIMenuNavButton>(friendsInvitesButton).SwapBtnSpriteAndColor(false, UIMenuNavButton.ButtonSwapState.Swapped);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Rebuilds rows from friendsList. For each friend with tags it reads the first tag containing
    /// "InviteStatus". Example: three friends tagged Accepted, Recieved and Seen. The friends list
    /// tab shows one row, the header reads "Friends List (1)" and the badge pops for the pending
    /// invite. The invites tab shows two rows, marks invites as seen and clears both badges.
    /// </summary>
    void PopulateMenuWithFriends(FriendMenuType _menuType)
    {
        if (_menuType != currentMenuType)
        {
            return;
        }

        SetLoadingIndicator(false);
        // numFriends counts accepted friends only while building the friends list tab, so a
        // rebuild of the invites tab resets the header to plain "Friends List".
        int numFriends = 0, numFriendElements = 0;

        bool newInviteReceived = false, inviteReceived = false;

        foreach (FriendInfo friend in friendsList)
        {
            // Friends with null Tags are skipped and never get a row.
            if (friend.Tags != null)
            {
                string friendInviteStatus = friend.Tags.FirstOrDefault(tag => tag.Contains("InviteStatus"));

                bool showElement = false;
                if (_menuType == FriendMenuType.FriendsList && friendInviteStatus == "InviteStatus:Accepted")
                {
                    showElement = true;
                    numFriends++;
                }

                if (_menuType == FriendMenuType.FriendInvites)
                {
                    switch (friendInviteStatus)
                    {
                        case "InviteStatus:Recieved":
                            showElement = true;
                            newInviteReceived = true;
                            break;
                        case "InviteStatus:Seen":
                            showElement = true;
                            break;
                    }
                }

                // A new invite found while on the friends list tab turns the badge on instead of
                // clearing it.
                if (_menuType != FriendMenuType.FriendInvites && friendInviteStatus == "InviteStatus:Recieved")
                {
                    inviteReceived = true;
                }

                if (showElement)
                {
                    // The empty-state messages are hidden as soon as any row is shown.
                    ComponentUtils.GetOrAddComponent<UIObject>(noFriendsYet).HideImmediate();
                    ComponentUtils.GetOrAddComponent<UIObject>(noSearchResultsYet).HideImmediate();
                    ComponentUtils.GetOrAddComponent<UIObject>(noPendingInvites).HideImmediate();
                    // Grows the pool by one when the list is longer than the rows already created.
                    if (numFriendElements >= friendElements.Count)
                    {
                        InstantiateFriendElement();
                    }
                    if (numFriendElements < friendElements.Count)
                    {
                        friendElements[numFriendElements].PopulateFriendElement(_menuType, friend.FriendPlayFabId, "imageId", friend.Username, "OnlineStatus", "GameStatus", friend.TitleDisplayName, false);
                    }
                    numFriendElements++;
                }
            }
        }

        // The empty message depends on the tab; the search tab has none here.
        if (numFriendElements == 0)
        {
            //Show no friends text
            switch (currentMenuType)
            {
                case FriendMenuType.FriendsList:
                    ComponentUtils.GetOrAddComponent<UIObject>(noFriendsYet).Show(0.2f, 0f, Ease.Linear, false);
                    break;
                case FriendMenuType.FriendInvites:
                    ComponentUtils.GetOrAddComponent<UIObject>(noPendingInvites).Show(0.2f, 0f, Ease.Linear, false);
                    break;
                default:
                    break;
            }
        }

        // Update Friends List title with number of accepted friends
        if (numFriends > 0)
        {
            headerFriendsList.text = "Friends List (" + numFriends + ")";
        }
        else
        {
            headerFriendsList.text = "Friends List";
        }

        // Only an unseen ("Recieved") invite marks invites as seen and clears the main menu and
        // panel badges; "Seen" invites alone leave them as they are.
        if (_menuType == FriendMenuType.FriendInvites && newInviteReceived)
        {
            PlayFabManager.Instance.SetFriendInvitesAsSeen();
            UIPanelMainMenu.Instance.ShowFriendAlertBadge(false);
            newFriendInviteAlertBadge.SetActive(false);
        }

        if (inviteReceived)
        {
            newFriendInviteAlertBadge.SetActive(true);
            PopAlertBadge(newFriendInviteAlertBadge);
        }
    }

    /// <summary>
    /// Briefly pulses the object's scale by 0.1 over 0.3 s, with one bounce.
    /// </summary>
    public void PopAlertBadge(GameObject _go)
    {
        ComponentUtils.GetOrAddComponent<RectTransform>(_go).DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 0.3f, 1, 1f);
    }

    /// <summary>
    /// Check-only pass used by the poll on the search tab: it can turn the invite badge on but
    /// never hides it and never touches the rows.
    /// </summary>
    void CheckForNewFriendInvites(FriendMenuType _menuType)
    {
        if (_menuType != currentMenuType)
        {
            return;
        }
        bool newInvitesFound = false;
        foreach (FriendInfo friend in friendsList)
        {
            if (friend.Tags != null)
            {
                string friendInviteStatus = friend.Tags.FirstOrDefault(tag => tag.Contains("InviteStatus"));

                if (friendInviteStatus == "InviteStatus:Recieved")
                {
                    newInvitesFound = true;
                }
            }
        }
        if (newInvitesFound)
        {
            newFriendInviteAlertBadge.SetActive(true);
            PopAlertBadge(newFriendInviteAlertBadge);
        }
    }

    public void ReceivedFriendsForFriendsList(bool _success, List<FriendInfo> _friendData, FriendMenuType _menuType)
    {
        // The spinner is stopped before the tab check, so a stale reply still stops it.
        SetLoadingIndicator(false);
        // A reply for a tab the user has already left is dropped before anything is cleared.
        if (_menuType != currentMenuType)
        {
            return;
        }
        ClearResults();
        if (_friendData != null)
        {
            // On null data the previous friendsList is kept and the rows stay cleared.
            friendsList = _friendData;
            PopulateMenuWithFriends(_menuType);
        }
        else
        {
            Debug.Log("Error - No friend data");
        }
    }

    /// <summary>
    /// Unlike ReceivedFriendsForFriendsList, this keeps the rows and spinner as they are, so a
    /// shown search result survives the poll.
    /// </summary>
    public void ReceivedFriendsToCheckForNewInvites(bool _success, List<FriendInfo> _friendData, FriendMenuType _menuType)
    {
        if (_friendData != null)
        {
            friendsList = _friendData;
            CheckForNewFriendInvites(_menuType);
        }
        else
        {
            Debug.Log("Error - No friend data");
        }
    }

    public void OnFriendsListButton()
    {
        // Pressing the current tab again neither logs analytics nor reloads.
        if (currentMenuType == FriendMenuType.FriendsList)
        {
            return;
        }
        AnalyticsManager.Instance.LogMainMenuEvent(GoogleAnalyticsTypeEnum.EventsToTrack.SubNavClick_Friends_FriendsList);
        SetMenuType(FriendMenuType.FriendsList);
    }

    public void OnNewFriendsButton()
    {
        if (currentMenuType == FriendMenuType.FindNewFriends)
        {
            return;
        }
        AnalyticsManager.Instance.LogMainMenuEvent(GoogleAnalyticsTypeEnum.EventsToTrack.SubNavClick_Friends_FindNewFriends);
        SetMenuType(FriendMenuType.FindNewFriends);
    }

    public void OnFriendInvitesButton()
    {
        if (currentMenuType == FriendMenuType.FriendInvites)
        {
            return;
        }
        AnalyticsManager.Instance.LogMainMenuEvent(GoogleAnalyticsTypeEnum.EventsToTrack.SubNavClick_Friends_FriendInvites);
        SetMenuType(FriendMenuType.FriendInvites);
    }

    public void OnSearchForFriendsButton()
    {
        // Searches with findFriendsInput; the result arrives in SearchForFriendsCallback.
        SetLoadingIndicator(true);
        ClearResults();
        PlayFabManager.Instance.SearchForFriend(SearchForFriendsCallback, findFriendsInput.text, true);
    }

    void SearchForFriendsCallback(string _playFabId, string _username, string _avatarId)
    {
        SetLoadingIndicator(false);
        bool addFriendButtonActive = true;
        // A null or empty id means no player was found: nothing is shown and the empty prompt
        // stays as it was.
        if (_playFabId != string.Empty && _playFabId != null)
        {
            if (friendsList != null)
            {
                if (friendsList.Count > 0)
                {
                    foreach (FriendInfo friendInfo in friendsList)
                    {
                        // Any entry with the same id disables adding, whatever its invite status,
                        // because friendsList holds invites as well as accepted friends.
                        if (friendInfo.FriendPlayFabId == _playFabId)
                        {
                            addFriendButtonActive = false;
                            break;
                        }
                    }
                }
            }
            // The result always goes in the first pooled row, so InitPanel must already have
            // filled the pool.
            friendElements[0].PopulateFriendElement(FriendMenuType.FindNewFriends, _playFabId, "", _username, "", "", _avatarId, addFriendButtonActive);
            ComponentUtils.GetOrAddComponent<UIObject>(noSearchResultsYet).HideImmediate();
        }
    }

    /// <summary>
    /// Clears the error text and hides every pooled row; rows are never destroyed.
    /// </summary>
    void ClearResults()
    {
        error.text = "";
        foreach (UIFriendElement friendElement in friendElements)
        {
            friendElement.gameObject.SetActive(false);
        }
    }

    private void SetLoadingIndicator(bool _active)
    {
        if (_active)
        {
            // Adds a -360° turn each second, looping forever on the local axis.
            loadingSpinnerImg.transform.DOLocalRotate(new Vector3(0, 0, -360), 1f, RotateMode.LocalAxisAdd).SetLoops(-1).SetEase(Ease.Linear);
            ComponentUtils.GetOrAddComponent<UIObject>(loadingSpinnerHolder).Show(0.25f, 0f, Ease.OutQuad, false);
        }
        else
        {
            ComponentUtils.GetOrAddComponent<UIObject>(loadingSpinnerHolder).Hide(0.35f, 0f, Ease.OutQuad, true);
            // The spin goes on while the holder fades over 0.35 s and is killed only then, on
            // unscaled time.
            DOVirtual.DelayedCall(0.35f, () =>
            {
                loadingSpinnerImg.transform.DOKill();
            }, true);
        }
    }

    public void AddFriend(string _playFabId)
    {
        // The result arrives in SendFriendInviteResult.
        PlayFabManager.Instance.SendFriendInvite(_playFabId, SendFriendInviteResult);
    }

    public void SendFriendInviteResult(bool _success, string _playFabId)
    {
        // Results are matched to a row by player id, and the row is changed only if it is still
        // active and in the current tab. This guards against the row having been hidden or reused
        // since the request.
        UIFriendElement friendElement = friendElements.FirstOrDefault(fe => fe.playFabId == _playFabId);

        if (friendElement && friendElement.gameObject.activeSelf && friendElement.menuType == currentMenuType)
        {
            if (_success)
            {
                // Success leaves the add button disabled; failure makes it clickable again.
                friendElement.addFriendButton.interactable = false;
            }
            else
            {
                friendElement.addFriendButton.interactable = true;
            }
        }
    }

    public void AcceptFriendInvite(string _playFabId)
    {
        // The result arrives in AddFriendResult.
        PlayFabManager.Instance.AcceptFriendInvite(_playFabId, AddFriendResult);
    }

    public void AddFriendResult(bool _success, string _playFabId)
    {
        UIFriendElement recentlyAddedFriendElement = friendElements.FirstOrDefault(fe => fe.playFabId == _playFabId);

        if (recentlyAddedFriendElement && recentlyAddedFriendElement.gameObject.activeSelf && recentlyAddedFriendElement.menuType == currentMenuType)
        {
            // The row's spinner stops at once; the row's added image or its add button appears
            // after 0.35 s of unscaled time.
            recentlyAddedFriendElement.SetLoadingIndicator(false);
            if (_success)
            {
                DOVirtual.DelayedCall(0.35f, () =>
                {
                    recentlyAddedFriendElement.friendAddedImage.SetActive(true);
                }, true);
            }
            else
            {
                DOVirtual.DelayedCall(0.35f, () =>
                {
                    recentlyAddedFriendElement.addFriendButton.gameObject.SetActive(true);
                }, true);
            }
        }
    }

    public void DeleteFriend(string _playFabId)
    {
        // The flag is true for an accepted friend and false for an invite; both report to
        // DeleteFriendResult.
        PlayFabManager.Instance.DeleteFriend(_playFabId, DeleteFriendResult, true);
    }

    public void DeleteFriendInvite(string _playFabId)
    {
        PlayFabManager.Instance.DeleteFriend(_playFabId, DeleteFriendResult, false);
    }

    public void DeleteFriendResult(bool _success, string _playFabId)
    {
        UIFriendElement friendElementToDelete = friendElements.FirstOrDefault(fe => fe.playFabId == _playFabId);

        if (friendElementToDelete && friendElementToDelete.gameObject.activeSelf && friendElementToDelete.menuType == currentMenuType)
        {
            if (_success)
            {
                // Success only hides the row; the list is rebuilt on the next fetch or poll.
                friendElementToDelete.gameObject.SetActive(false);
            }
            else
            {
                //Re-display the remove friend button
                friendElementToDelete.SetLoadingIndicator(false);
                DOVirtual.DelayedCall(0.35f, () =>
                {
                    friendElementToDelete.removeFriendButton.gameObject.SetActive(true);
                }, true);
            }
        }
    }

    public void AcceptFriendRequest(string _playFabId)
    {
        // Same PlayFab call as AcceptFriendInvite, but with a result handler that removes the row.
        PlayFabManager.Instance.AcceptFriendInvite(_playFabId, AcceptFriendRequestResult);
    }

    public void AcceptFriendRequestResult(bool _success, string _playFabId)
    {
        UIFriendElement friendElementToAccept = friendElements.FirstOrDefault(fe => fe.playFabId == _playFabId);

        if (friendElementToAccept && friendElementToAccept.gameObject.activeSelf && friendElementToAccept.menuType == currentMenuType)
        {
            friendElementToAccept.SetLoadingIndicator(false);
            if (_success)
            {
                // On success the added image shows at once, then the row hides 0.35 s later.
                friendElementToAccept.friendAddedImage.SetActive(true);
                DOVirtual.DelayedCall(0.35f, () =>
                {
                    friendElementToAccept.gameObject.SetActive(false);
                }, true);
            }
            else
            {
                DOVirtual.DelayedCall(0.35f, () =>
                {
                    // On failure both the accept and decline buttons come back.
                    friendElementToAccept.acceptFriendRequest.gameObject.SetActive(true);
                    friendElementToAccept.declineFriendRequest.gameObject.SetActive(true);
                }, true);
            }
        }
    }

    void Update()
    {
        // Uses scaled time and runs only while the panel's GameObject is active.
        listRefreshTimer += Time.deltaTime;
        if (listRefreshTimer > 10)
        {
            listRefreshTimer = 0;
            // On the list tabs the poll does a full rebuild; on the search tab it only checks
            // invites, so the search result stays.
            if (currentMenuType != FriendMenuType.FindNewFriends)
            {
                PlayFabManager.Instance.GetFriendsList(ReceivedFriendsForFriendsList, currentMenuType);
            }
            else
            {
                PlayFabManager.Instance.GetFriendsList(ReceivedFriendsToCheckForNewInvites, currentMenuType);
            }
        }
    }
}

/*
 * Inbox menu that loads a list of message items from JSON, shows a quick view for each item the
 * player may see, and opens a detail view when a quick view raises its event. Data comes from
 * GlobalSettings.inboxJSONString when cached, otherwise from PlayFabManager, falling back to one
 * built-in item. m_AllowMessageViews decides whether loading also builds views:
 * ParseInboxDataForUnreadItems clears it to count unread items without touching the UI, and Show
 * sets it after the open tween. On hide the data is written back to the cache and saved, and the
 * main menu learns whether unread items remain.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using VoxelBusters.NativePlugins;

public class UIPanelInbox : UIPanel
{
    public static UIPanelInbox Instance;

    // UI
    public GameObject blossomsLeft;
    public GameObject blossomsRight;
    public GameObject closeButton;
    public GameObject returnToInboxButton;
    public GameObject shortButton;
    public GameObject extendedButton;
    public GameObject inboxMessageHolder;

    public CanvasGroup loadingBlockerCG;

    // Loading Spinner
    public GameObject loadingSpinnerHolder;
    public GameObject loadingSpinnerImg;

    /// <summary>
    /// Shared by every method; null until the first InitMessageDataList, which the null checks in
    /// SerializeJsonData and DoMessageContainUnreadItems allow for.
    /// </summary>
    InboxMessageData m_InboxMessageData;
    string m_MessageDataJSON;

    /// <summary>
    /// Position of the last quick view created; reset to -1 before each rebuild so the first view
    /// gets 0.
    /// </summary>
    int m_TempQuickItemIndex;

    /// <summary>
    /// False until Show's delayed call; while false, loading data builds no views.
    /// </summary>
    bool m_AllowMessageViews;

    void OnEnable()
    {
        // The events are static, so unsubscribing in OnDisable keeps a disabled panel from
        // reacting to quick view opens or deletes.
        InboxQuickMessageView.InitDetailMessageViewEvent += OnInitDetailMessageViewEvent;
        InboxQuickMessageView.DeleteQuickMessageViewEvent += OnDeleteQuickMessageViewEvent;
    }

    void OnDisable()
    {
        InboxQuickMessageView.InitDetailMessageViewEvent -= OnInitDetailMessageViewEvent;
        InboxQuickMessageView.DeleteQuickMessageViewEvent -= OnDeleteQuickMessageViewEvent;
    }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    // Let's get some stuffs done...
    public void InitMessageDataList(string _rawJSONDataStr = "")
    {
        // Hides the spinner started by Show. An empty string selects the default item; null is not
        // treated as empty here, so callers check for it first.
        SetLoadingIndicator(false);

        if (_rawJSONDataStr != string.Empty)
        {
            parseMessageData(_rawJSONDataStr);
        }
        else
        {
            initDefaultMessageData();
        }

        // Show disables the close button, so it becomes usable only once data is in.
        ComponentUtils.GetOrAddComponent<Button>(closeButton).interactable = true;
    }

    /// <summary>
    /// A single item with access type Both, so it appears whether or not the player is logged in.
    /// </summary>
    void initDefaultMessageData()
    {
        m_InboxMessageData = new InboxMessageData();
        m_InboxMessageData.MessageList = new List<InboxMessageItemData>();

        InboxMessageItemData _inboxMessageItemData = new InboxMessageItemData();
        _inboxMessageItemData.DetailMessagePrefabToLoadID = "InboxMessage-BBHands2017";
        _inboxMessageItemData.HeaderTxt = "Welcome to Birdie Bam!";
        _inboxMessageItemData.SubTxt = "View the Bullfinch Hands List here.";
        _inboxMessageItemData.AccessType = InboxMessageItemData.MessageAccessType.Both;
        _inboxMessageItemData.IsLocked = true;

        m_InboxMessageData.MessageList.Add(_inboxMessageItemData);

        initMessageViews();
    }

    void parseMessageData(string _rawJSONDataStr)
    {
        // JsonUtility builds a new data object, so opened and deleted flags come only from the
        // JSON.
        m_InboxMessageData = JsonUtility.FromJson<InboxMessageData> (_rawJSONDataStr);

        initMessageViews();
    }

    void initMessageViews()
    {
        if (m_AllowMessageViews == false)
        {
            return;
        }

        // The first loop marks every item -1 and the second numbers only the items shown: for
        // three items with the middle one VisitorsOnly and a logged-in player, positions end as 0,
        // -1, 1.
        m_TempQuickItemIndex = -1;

        clearScrollViewItems();

        int i;
        int _listCount = m_InboxMessageData.MessageList.Count;

        for (i = 0 ; i < _listCount ; i++)
        {
            m_InboxMessageData.MessageList[i].PositionInList = m_TempQuickItemIndex;
        }

        for (i = 0 ; i < _listCount ; i++)
        {
            filterMessagesByUserStatus(m_InboxMessageData.MessageList[i]);
        }
    }

    /// <summary>
    /// Rebuilds the quick views from the in-memory data, keeping flags set while viewing, instead
    /// of parsing JSON again.
    /// </summary>
    public void ReturnToInboxBtnClick()
    {
        m_TempQuickItemIndex = -1;

        clearScrollViewItems();
        ComponentUtils.GetOrAddComponent<UIMenuNavButton>(returnToInboxButton).Hide(0.35f, 0.0f, Ease.OutQuad);

        int i;
        int _listCount = m_InboxMessageData.MessageList.Count;

        for (i = 0 ; i < _listCount ; i++)
        {
            filterMessagesByUserStatus(m_InboxMessageData.MessageList[i]);
        }
    }

    void filterMessagesByUserStatus(InboxMessageItemData _inboxMessageItemData)
    {
        // Deleted items get no view; an access type with no case of its own falls to the default
        // branch and is shown to everyone.
        if (_inboxMessageItemData.HasBeenDeleted == false)
        {
            switch (_inboxMessageItemData.AccessType)
            {
                case InboxMessageItemData.MessageAccessType.UserAccountsOnly: 	// User accounts only
                    if (PlayFabManager.Instance.loggedIn == true)
                    {
                        initQuickMessageView(_inboxMessageItemData);
                    }
                    break;

                case InboxMessageItemData.MessageAccessType.VisitorsOnly: 	// Visitors (anyone not logged in) only
                    if (PlayFabManager.Instance.loggedIn == false)
                    {
                        initQuickMessageView(_inboxMessageItemData);
                    }
                    break;

                case InboxMessageItemData.MessageAccessType.Both: 		// Everyone
                default:
                    initQuickMessageView(_inboxMessageItemData);
                    break;
            }
        }
    }

    void initQuickMessageView(InboxMessageItemData _inboxMessageItemData)
    {
        // Incremented before use, so after the reset to -1 the first view gets 0 and its object
        // name ends in the same number.
        m_TempQuickItemIndex ++;
        _inboxMessageItemData.PositionInList = m_TempQuickItemIndex;

        GameObject go = Instantiate(Resources.Load("Inbox/Quick/DefaultMessage")) as GameObject;
        go.transform.SetParent(inboxMessageHolder.transform);
        go.transform.name = "InboxQuickMessage-" + _inboxMessageItemData.PositionInList;

        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;

        ComponentUtils.GetOrAddComponent<InboxQuickMessageView>(go).Init(_inboxMessageItemData);
    }

    void OnInitDetailMessageViewEvent(InboxMessageItemData _inboxMessageItemData)
    {
        AnalyticsManager.Instance.LogMainMenuEvent(GoogleAnalyticsTypeEnum.EventsToTrack.SubNavClick_Inbox_ViewMessageNumber_ + _inboxMessageItemData.DetailMessagePrefabToLoadID);

        clearScrollViewItems();
        ComponentUtils.GetOrAddComponent<UIMenuNavButton>(returnToInboxButton).Show(0.4f, 0.0f, Ease.OutBack);

        // Marking the item opened is what removes it from the unread count in
        // DoMessageContainUnreadItems.
        _inboxMessageItemData.HasBeenOpened = true;

        // The detail prefab is looked up by the item's DetailMessagePrefabToLoadID under the
        // Inbox/Detail resources folder.
        GameObject go = Instantiate(Resources.Load("Inbox/Detail/" + _inboxMessageItemData.DetailMessagePrefabToLoadID)) as GameObject;
        go.transform.SetParent(inboxMessageHolder.transform);
        go.transform.name = _inboxMessageItemData.DetailMessagePrefabToLoadID;

        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;

        ComponentUtils.GetOrAddComponent<InboxDetailMessageView>(go).Init(_inboxMessageItemData);
    }

    void clearScrollViewItems()
    {
        foreach (Transform child in inboxMessageHolder.transform)
        {
            // Tweens are killed before Destroy so none keeps driving an object being removed;
            // Destroy is deferred to the end of the frame, so the loop still visits every child.
            child.DOKill(false);
            Destroy(child.gameObject);
        }
    }

    void OnDeleteQuickMessageViewEvent(InboxMessageItemData _inboxMessageItemData, GameObject _go)
    {
        _inboxMessageItemData.HasBeenDeleted = true;

        // Closes the gap in the visible numbering: deleting position 1 of 0, 1, 2, 3 moves 2 to 1
        // and 3 to 2, while items at -1 stay put.
        int index = _inboxMessageItemData.PositionInList;
        int i;
        int _listCount = m_InboxMessageData.MessageList.Count;

        for (i = 0 ; i < _listCount ; i++)
        {
            if (m_InboxMessageData.MessageList[i].PositionInList > index)
            {
                m_InboxMessageData.MessageList[i].PositionInList--;
            }
        }

        m_InboxMessageData.MessageList.Remove(_inboxMessageItemData);

        Destroy(_go); 	// Remove this from the scrollview...
    }


    //==============================================================================================
    //
    // Lets get some stuffs done...
    //
    //==============================================================================================
    public void Show(float _time = 0.4f, float _delay = 0.0f, Ease _ease = Ease.OutBack)
    {
        base.Show(_time, _delay, _ease, false);

        AnalyticsManager.Instance.LogMainMenuEvent(GoogleAnalyticsTypeEnum.EventsToTrack.NavClick_InboxMenu);

        // Resets the blocker at once with a zero-length fade and hides it; the close button stays
        // inert until InitMessageDataList runs.
        loadingBlockerCG.DOFade(0.0f, 0.0f);
        loadingBlockerCG.gameObject.SetActive(false);
        ComponentUtils.GetOrAddComponent<Button>(closeButton).interactable = false;

        // Staggered entrances: blossoms after 0.35 seconds, close at 0.5, the short-list button at
        // 0.65.
        ComponentUtils.GetOrAddComponent<UIObject>(blossomsLeft).Show(_time, 0.35f, _ease, false);
        ComponentUtils.GetOrAddComponent<UIObject>(blossomsRight).Show(_time, 0.35f, _ease, false);
        ComponentUtils.GetOrAddComponent<UIMenuNavButton>(closeButton).Show(_time, 0.5f, _ease);
        ComponentUtils.GetOrAddComponent<UIMenuNavButton>(shortButton).Show(_time, 0.65f, _ease);

        // With the default 0.4 second tween, views are allowed and the spinner starts at 0.75
        // seconds; cached data is then built 0.4 seconds later, at 1.15 seconds, and fetched data
        // likewise waits 0.4 seconds in SearchForSavedMessagesCallback.
        DOVirtual.DelayedCall (_time + 0.35f, () => {
            m_AllowMessageViews = true;
            SetLoadingIndicator(true);

            if (GlobalSettings.inboxJSONString != string.Empty && GlobalSettings.inboxJSONString != null)
            {
                DOVirtual.DelayedCall(0.4f, () => {
                    InitMessageDataList(GlobalSettings.inboxJSONString);
                });
            }
            else
            {
                PlayFabManager.Instance.SearchForInboxMessages(SearchForSavedMessagesCallback); // We're going to get all the inbox messages only on open...	
            }
        });
    }

    public void Hide(float _time = 0.35f, float _delay = 0.0f, Ease _ease = Ease.InBack)
    {
        // Only if the loading blocker is showing does it fade out over the hide time, and it is
        // deactivated when the fade ends.
        if (loadingBlockerCG.gameObject.activeSelf == true)
        {
            loadingBlockerCG.DOFade(0.0f, _time).OnComplete(() => {
                loadingBlockerCG.gameObject.SetActive(false);
            });
        }

        ComponentUtils.GetOrAddComponent<UIMenuNavButton>(closeButton).Hide(_time, _delay, _ease);
        ComponentUtils.GetOrAddComponent<UIMenuNavButton>(returnToInboxButton).Hide(_time, _delay, _ease);
        ComponentUtils.GetOrAddComponent<UIMenuNavButton>(shortButton).Hide(_time, _delay, _ease);
        ComponentUtils.GetOrAddComponent<UIObject>(blossomsLeft).Hide(_time, _delay, _ease, true);
        ComponentUtils.GetOrAddComponent<UIObject>(blossomsRight).Hide(_time, _delay, _ease, true);

        // Runs after the hide animation: the data is saved, the main menu gets the unread result,
        // and only then are the views destroyed.
        DOVirtual.DelayedCall(_time + _delay, () => {

            SerializeJsonData();
            UIManagerMain.Instance.panelMainMenu.ParseInboxDataForUnreadItemsCallback(DoMessageContainUnreadItems());
            clearScrollViewItems();
        });

        base.Hide(_time, _delay, _ease, true);
    }

    public void SerializeJsonData()
    {
        // Also hides the spinner, so both the hide path and ParseInboxDataForUnreadItems end with
        // it stopped.
        SetLoadingIndicator(false);

        if (m_InboxMessageData != null)
        {
            int i;
            int _listCount = m_InboxMessageData.MessageList.Count;

            // PositionInList is reset to -1 on every item so the saved JSON carries no view
            // positions; they are assigned again on the next build.
            for (i = 0 ; i < _listCount ; i++)
            {
                m_InboxMessageData.MessageList[i].PositionInList = -1;
            }

            m_MessageDataJSON = JsonUtility.ToJson(m_InboxMessageData);

            // The cache is updated before the save call, so later reads in this session see the
            // same data.
            GlobalSettings.inboxJSONString = m_MessageDataJSON;
            PlayFabManager.Instance.SetPlayFabPlayersUserData(false);
        }
    }

    void SetLoadingIndicator(bool _active)
    {
        if (_active)
        {
            // Adds -360 degrees each second, looping until the DOKill in the other branch.
            loadingSpinnerImg.transform.DOLocalRotate(new Vector3(0, 0, -360), 1, RotateMode.LocalAxisAdd).SetLoops(-1).SetEase(Ease.Linear);
            ComponentUtils.GetOrAddComponent<UIObject>(loadingSpinnerHolder).Show(0.25f, 0.0f, Ease.OutQuad, false);
        }
        else
        {
            ComponentUtils.GetOrAddComponent<UIObject>(loadingSpinnerHolder).Hide(0.35f, 0.0f, Ease.OutQuad, true);
            // Waits out the holder's 0.35 second hide before stopping the spin, so it does not
            // freeze while still visible.
            DOVirtual.DelayedCall(0.35f, () => {
                loadingSpinnerImg.transform.DOKill();
            });
        }
    }

    void SearchForSavedMessagesCallback(string _jsonString)
    {
        // A null or empty result falls back to the default item; both branches wait 0.4 seconds
        // first.
        DOVirtual.DelayedCall(0.4f, () => {
            if (_jsonString != string.Empty && _jsonString != null)
            {
                InitMessageDataList(_jsonString);
            }
            else
            {
                InitMessageDataList(string.Empty);
            }
        });
    }

    public void ParseInboxDataForUnreadItems(System.Action<bool> OnResult)
    {
        // Turning views off makes the loads below only parse data; Show's delayed call turns them
        // on again.
        m_AllowMessageViews = false;

        if (GlobalSettings.inboxJSONString != string.Empty && GlobalSettings.inboxJSONString != null)
        {
            InitMessageDataList(GlobalSettings.inboxJSONString);
        }
        else
        {
            // With nothing cached, the default item is built and saved straight away, so the cache
            // holds it from then on.
            InitMessageDataList(string.Empty);
            SerializeJsonData();
        }

        bool _containsUnreadItems = DoMessageContainUnreadItems();

        // OnResult is called before returning, and a null callback is skipped.
        if (OnResult != null)
        {
            OnResult(_containsUnreadItems);
        }
    }

    /// <summary>
    /// True if any item visible at the current login status is unopened: when logged in,
    /// UserAccountsOnly and Both items count, otherwise VisitorsOnly and Both. Null data or an
    /// empty list gives false.
    /// </summary>
    bool DoMessageContainUnreadItems()
    {
        bool _doMessageContainUnreadItems = false;

        if (m_InboxMessageData != null)
        {
            int i;
            int _listCount = m_InboxMessageData.MessageList.Count;

            if (PlayFabManager.Instance.loggedIn == true)
            {
                for (i = 0 ; i < _listCount ; i++)
                {
                    if (m_InboxMessageData.MessageList[i].AccessType == InboxMessageItemData.MessageAccessType.UserAccountsOnly ||
                        m_InboxMessageData.MessageList[i].AccessType == InboxMessageItemData.MessageAccessType.Both)
                    {
                        if (m_InboxMessageData.MessageList[i].HasBeenOpened == false)
                        {
                            _doMessageContainUnreadItems = true;
                        }
                    }
                }
            }
            else
            {
                for (i = 0 ; i < _listCount ; i++)
                {
                    if (m_InboxMessageData.MessageList[i].AccessType == InboxMessageItemData.MessageAccessType.VisitorsOnly ||
                        m_InboxMessageData.MessageList[i].AccessType == InboxMessageItemData.MessageAccessType.Both)
                    {
                        if (m_InboxMessageData.MessageList[i].HasBeenOpened == false)
                        {
                            _doMessageContainUnreadItems = true;
                        }
                    }
                }
            }
        }

        return _doMessageContainUnreadItems;
    }

    public void OnShortHandsDownloadBtn()
    {
        AnalyticsManager.Instance.LogMainMenuEvent(GoogleAnalyticsTypeEnum.EventsToTrack.SubNavClick_Inbox_PrintHands);

        // Opens the hands page only with a connection; otherwise a single-button alert is shown
        // whose handler does nothing.
        if (NPBinding.NetworkConnectivity.IsConnected)
        {
            Application.OpenURL("http://www.handsguide.example#faq");
        }
        else
        {
            NPBinding.UI.ShowAlertDialogWithSingleButton("An error occured.", "Please check your device's network settings and try again.", "Ok", (string _buttonPressed) => {
            });
        }
    }

    public void OnDownloadHandsComplete()
    {
        SetLoadingIndicator(false);
    }

    public void OnUserResponseHandsComplete()
    {
        // Fades the loading blocker out over 0.25 seconds and deactivates it once the fade ends.
        loadingBlockerCG.DOFade(0.0f, 0.25f).OnComplete(() => {
            loadingBlockerCG.gameObject.SetActive(false);
        });
    }

    public void OnLongHandsDownloadBtn()
    {
    }
}

/*
 * Runs a single instruction panel that tells the local player what the current Charleston or
 * courtesy-pass step asks for, and collects their votes. Each SetUpFor method picks which
 * vote-button group is visible. In multiplayer it also resets the play marker, and then it writes
 * the header and instruction text. The vote handlers log an analytics event chosen by game mode,
 * then hand the choice to CharlestonManager for the local player. Show and
 * SetInstructionsToWaiting switch two LayoutElements off and back on shortly after, so Unity's
 * layout recalculates around the changed content.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

public class UIPanelInstructionsActions : UIPanel
{
    public static UIPanelInstructionsActions Instance;
    public TextMeshProUGUI header;
    public TextMeshProUGUI instructionsText;
    public GameObject secondCharlestonVoteButtons;
    public GameObject courtesyPassVoteButtons;
    public GameObject playAgainButtons;
    public GameObject playMarkerHolder;
    public EnergyBar playMarkerEnergyBar;
    

    void OnEnable()
    {
    }
    void OnDisable()
    {
    }

    void Awake()
    {
        // Only the first panel to wake becomes Instance; a later copy's Awake leaves the reference
        // pointing at the first.
        if (Instance == null)
            Instance = this;
    }

    #region ***** INIT / CLEANUP ********

    public void Show(float _time = 0.4f, float _delay = 0f, Ease _ease = Ease.OutBack)
    {
        base.Show(_time, _delay, _ease);

        // GetOrAddComponent guarantees a LayoutElement exists, so this toggle works even when the
        // object has none.
        var instructionsTextLayout = ComponentUtils.GetOrAddComponent<LayoutElement>(
            instructionsText.gameObject);
        instructionsTextLayout.enabled = false;

        var courtesyButtonLayout = ComponentUtils.GetOrAddComponent<LayoutElement>(
            courtesyPassVoteButtons);
        courtesyButtonLayout.enabled = false;

        // After 0.01 s both LayoutElements are re-enabled, which marks the layout dirty again once
        // the panel has started showing.
        DOVirtual.DelayedCall(0.01f, () => {
            instructionsTextLayout.enabled = true;
            courtesyButtonLayout.enabled = true;
        });
    }

    public void Hide(float _time = 0.35f, float _delay = 0f, Ease _ease = Ease.InBack)
    {
        base.Hide(_time, _delay, _ease);
    }

    public void SetHeader(string _text)
    {
        // In single-player the marker is hidden on every header change, so it cannot stay visible
        // from an earlier state.
        if (GlobalSettings.isSingleplayer)
        {
            playMarkerHolder.SetActive(false);
        }
        header.text = _text;
    }

    public void SetIntructions(string _instructions)
    {
        if (GlobalSettings.isSingleplayer)
        {
            playMarkerHolder.SetActive(false);
        }
        instructionsText.text = _instructions;
    }

    /// <summary>
    /// The bar shows the inverse of _percent: 1 gives 0, 0.25 gives 75, and 0.333 truncates to 33
    /// and gives 67. Values outside 0 to 1 yield bar values outside 0 to 100.
    /// </summary>
    public void UpdatePlayMarkerValue(float _percent = 1f)
    {
        if (GlobalSettings.isSingleplayer)
        {
            // Single-player returns before the holder is activated, so the marker never appears
            // there.
            return;
        }
        playMarkerHolder.SetActive(true);
        playMarkerEnergyBar.SetValueCurrent(100 - (int)(_percent * 100f));
    }

    #endregion
    #region ***** PUBLIC EVENTS ******

    /// <summary>
    /// The marker and both vote groups are hidden here, in every game mode.
    /// </summary>
    public void SetUpForHandsReviewCompleteVote()
    {
        playMarkerHolder.SetActive(false);
        courtesyPassVoteButtons.SetActive(false);
        secondCharlestonVoteButtons.SetActive(false);

        SetHeader("Time to review");
        SetIntructions("Take a moment to select your target hand from the menu above.");
    }

    public void SetUpForFirstPassRight()
    {
        if (!GlobalSettings.isSingleplayer)
        {
            UpdatePlayMarkerValue(1f);
        }

        SetHeader("Charleston");
        SetIntructions("Choose 3 tiles to pass right");
    }

    public void SetUpForSecondCharlestonVote()
    {
        if (!GlobalSettings.isSingleplayer)
        {
            UpdatePlayMarkerValue(1f);
        }
        courtesyPassVoteButtons.SetActive(false);
        secondCharlestonVoteButtons.SetActive(true);

        SetHeader("Charleston");
        SetIntructions("Do you want another Charleston?");
    }

    public void SetUpForCourtesyPassVote()
    {
        if (!GlobalSettings.isSingleplayer)
        {
            UpdatePlayMarkerValue(1f);
        } 
        courtesyPassVoteButtons.SetActive(true);
        secondCharlestonVoteButtons.SetActive(false);

        SetHeader("Courtesy Pass");
        SetIntructions("How many tiles would you\nlike to pass across?");
    }
    
    /// <summary>
    /// Header and instructions are left as they were; only the marker and button groups change.
    /// </summary>
    public void SetUpForNormalCharleston()
    {
        if (!GlobalSettings.isSingleplayer)
        {
            UpdatePlayMarkerValue(1f);
        }
        courtesyPassVoteButtons.SetActive(false);
        secondCharlestonVoteButtons.SetActive(false);
    }

    public void OnSecondCharlestonVoteButton(bool _vote)
    {
        // bool.ToString appends "True" or "False", so each vote value logs as its own event name.
        string eventName = GoogleAnalyticsTypeEnum.EventsToTrack.NavClick_VoteSecondCharleston.ToString() + _vote.ToString();
        if (GlobalSettings.isSingleplayer)
        {
            AnalyticsManager.Instance.LogEvent(GoogleAnalyticsTypeEnum.EventTypes.SinglePlayer_Game, eventName);
        }
        else
        {
            // Any multiplayer type other than PlayWithFriends is logged under RandomMatch_Game.
            if (GlobalSettings.multiplayerGameType == MultiplayerGameType.PlayWithFriends)
                AnalyticsManager.Instance.LogEvent(GoogleAnalyticsTypeEnum.EventTypes.PlayWithFriends_Game, eventName);
            else
                AnalyticsManager.Instance.LogEvent(GoogleAnalyticsTypeEnum.EventTypes.RandomMatch_Game, eventName);
        }
        CharlestonManager.Instance.SubmitSecondCharlestonVote(PlayerManager.Instance.localPlayer, _vote, true);
    }

    public void OnSelectCourtesyNumber(int _courtesyTileCount)
    {
        // The tile count is appended, so a choice of 2 logs an event name ending in "2".
        string eventName = GoogleAnalyticsTypeEnum.EventsToTrack.NavClick_VoteSecondCharleston.ToString() + _courtesyTileCount.ToString();
        if (GlobalSettings.isSingleplayer)
        {
            AnalyticsManager.Instance.LogEvent(GoogleAnalyticsTypeEnum.EventTypes.SinglePlayer_Game, eventName);
        }
        else
        {
            if (GlobalSettings.multiplayerGameType == MultiplayerGameType.PlayWithFriends)
                AnalyticsManager.Instance.LogEvent(GoogleAnalyticsTypeEnum.EventTypes.PlayWithFriends_Game, eventName);
            else
                AnalyticsManager.Instance.LogEvent(GoogleAnalyticsTypeEnum.EventTypes.RandomMatch_Game, eventName);
        }
        CharlestonManager.Instance.SubmitCourtesyPassVote(PlayerManager.Instance.localPlayer, _courtesyTileCount);
    }

    public void SetInstructionsToWaiting()
    {
        // Only the instruction text changes; the header keeps whatever the last SetUpFor call
        // wrote.
        instructionsText.text = "Waiting for other player(s)";
        courtesyPassVoteButtons.SetActive(false);
        secondCharlestonVoteButtons.SetActive(false);
        var instructionsTextLayout = ComponentUtils.GetOrAddComponent<LayoutElement>(
            instructionsText.gameObject);
        instructionsTextLayout.enabled = false;

        var courtesyButtonLayout = ComponentUtils.GetOrAddComponent<LayoutElement>(
            courtesyPassVoteButtons);
        courtesyButtonLayout.enabled = false;

        DOVirtual.DelayedCall(0.01f, () => {
            instructionsTextLayout.enabled = true;
            courtesyButtonLayout.enabled = true;
        });
    }

    #endregion
    #region ***** PRIVATE METHODS *****
    #endregion
}

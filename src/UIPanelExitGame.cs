/*
 * A quit-confirmation panel that shows and hides with fixed tween timings and handles the two
 * answers. Yes hides the panel, logs a navigation event, hides the left panel and asks the game
 * manager to quit. No hides the panel. If new-game settings are not yet completed, it waits 0.35
 * seconds and then reopens the screen matching the current mode. Otherwise it just hides the left
 * panel.
 */
using DG.Tweening;

public class UIPanelExitGame : UIPanel
{
    public static UIPanelExitGame Instance;

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    void Awake()
    {
        // Only the first panel to wake becomes Instance; later copies leave it unchanged.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Declared with new, so a call through a UIPanel reference reaches the base Show rather than
    /// these defaults of 0.4 s and OutBack.
    /// </summary>
    public new void Show(float _time = 0.4f, float _delay = 0, Ease _ease = Ease.OutBack)
    {
        base.Show(_time, _delay, _ease, false);
    }

    public new void Hide(float _time = 0.35f, float _delay = 0, Ease _ease = Ease.InBack)
    {
        base.Hide(_time, _delay, _ease, true);
    }

    public void OnExitYesButton()
    {
        Hide();
        AnalyticsManager.Instance.LogGameEvent(
            GoogleAnalyticsTypeEnum.EventsToTrack.NavClick_ExitGame);
        UIManagerMain.Instance.panelFromLeft.Hide();
        GameManager.Instance.QuitGame();
    }

    public void OnExitNoButton()
    {
        Hide();

        if (!GlobalSettings.newGameSettingsCompleted)
        {
            // The 0.35 s delay equals this panel's default hide duration, so the follow-up screen
            // opens once the hide tween has run its length.
            DOVirtual.DelayedCall(0.35f, delegate ()
            {
                if (GlobalSettings.isSingleplayer)
                {
                    UIManagerMain.Instance.panelFromLeft.Hide();
                }
                else
                {
                    if (GlobalSettings.multiplayerGameType == MultiplayerGameType.PlayWithFriends)
                    {
                        // In friends games the multiplayer nav reopens until its menu is marked
                        // completed; after that, the invite-friends panel is shown instead.
                        if (!UIManagerMain.Instance.panelMultiplayerNav.m_MenuHasBeenCompleted)
                        {
                            UIManagerMain.Instance.panelMultiplayerNav.Show();
                        }
                        else
                        {
                            bool allowDoneButtonClick =
                                UIManagerMain.Instance.panelInviteFriends.m_AllowDoneBtnClicks;

                            UIManagerMain.Instance.panelInviteFriends.
                                AllowDoneButtonClicks(allowDoneButtonClick);

                            UIManagerMain.Instance.panelInviteFriends.Show();
                        }
                    }
                    else
                    {
                        UIManagerMain.Instance.panelFromLeft.Hide();
                    }
                }
            });
        }
        else
        {
            // With settings completed, nothing is reopened and the left panel hides at once, with
            // no delay.
            UIManagerMain.Instance.panelFromLeft.Hide();
        }
    }
}

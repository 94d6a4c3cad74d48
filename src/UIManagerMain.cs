using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using DG.Tweening;
using PlayFab;
using VoxelBusters.NativePlugins;

/// <summary>
/// Keeps the app's UI panels alive across scenes; other scripts reach it through Instance.
/// </summary>
public class UIManagerMain : MonoBehaviour
{
	public static UIManagerMain Instance;

	public UIPanelBground panelBground;
    public UIPanelMainMenu panelMainMenu;
    public UIPanelLogin panelLogin;
    public UIPanelSinglePlayerNav panelSinglePlayerNav;
	public UIPanelMultiplayerNav panelMultiplayerNav;
    public UIPanelQuickMatchNav panelQuickMatchNav;
	public UIPanelGameplay panelGameplay;
	public UIPanelChat panelChat;
	public UIPanelStealJoker panelStealJoker;
	public UIPanelDefineJoker panelDefineJoker;
	public UIPanelInstructionsActions panelInstructionsActions;
	public UIPanelHands panelHands;
	public UIPanelExitGame panelExitGame;
	public UIPanelUserAccount panelUserAccount;
	public UIPanelMultiplayerError panelMultiplayerError;
	public UIPanelFriends panelFriends;
	public UIPanelFeedback panelFeedback;
	public UIPanelInviteFriends panelInviteFriends;
	public UIPanelFullscreenProgress panelFullScreenProgress;
	public UIPanelEndGame panelEndGame;
	public UIPanelGrayMenuBlocker panelGrayMenuBlocker;
	public UIPanelFromRight panelFromRight;
	public UIPanelFromLeft panelFromLeft;
	public UIPanelSettings panelSettings;
	public UIPanelInbox panelInbox;
	public UIPanelGlobalBlocker panelGlobalBlocker;
	public UIObject panelIntroBlocker;

	public Camera uiCamera;
	public Canvas canvas;

	private bool introComplete = false;
	private bool autoLoginAttemptCompleted = false;
	private bool isLoggedIn = false;
	private float autoLoginTimer = 0f;
    
	private bool audioInited = false;

	/// <summary>
	/// Subscribed only while enabled, so a disabled manager gets no connectivity changes.
	/// </summary>
	private void OnEnable()
	{
		NetworkConnectivity.NetworkConnectivityChangedEvent += OnNetworkConnectivityChangedEvent;
	}

	private void OnDisable()
	{
		NetworkConnectivity.NetworkConnectivityChangedEvent -= OnNetworkConnectivityChangedEvent;
	}

	private void Awake()
	{
		Application.targetFrameRate = 60;
		NPBinding.NetworkConnectivity.Initialise();

        // make it into a singleton
        // - a lot of other scripts reference this thru the Instance call
        if(Instance != null)
        {
            // Destroy is deferred to the end of the frame, so the panel setup below still runs on
            // this copy.
            Destroy(gameObject);
        }
        else
        {
    		Instance = this;
    		DontDestroyOnLoad(gameObject);
		}

       	// force friends and invite friends panels to init before anything else so that it can listen for events in AppEventHandler.cs
		panelFriends.InitPanel();
		panelInviteFriends.InitPanel();
		// Multiplayer nav and chat are also initialised here, before any Start runs.
		panelMultiplayerNav.InitPanel();
		panelChat.InitPanel();
	}

    private void Start()
    {
		if(!audioInited)
		{
			panelSettings.InitPanel();
			audioInited = true;
			panelSettings.InitMainMenuAudio();
		}

        // Multiplies the intro delays; 1 keeps normal timing.
        float devSpeedUpIntroTimeScale = 1f;

        // The intro sequence only runs when the app starts in the main menu scene.
        if (SceneManager.GetActiveScene().name == "MainMenuScene")
        {
            AnalyticsManager.Instance.LogMainMenuEvent(GoogleAnalyticsTypeEnum.EventsToTrack.Init);

            // Zero durations make the covers appear at once, hiding the screen while the intro
            // starts.
            panelIntroBlocker.Show(0f, 0f, Ease.OutQuad, false);
            panelGlobalBlocker.Show(0f, 0f, Ease.OutCubic);
            panelBground.Show(0f, 0f, Ease.OutBack);

            // After 1 s the intro cover fades and the loading indicator shows; after another 1 s
            // the login check runs.
            DOVirtual.DelayedCall(1f * devSpeedUpIntroTimeScale, () =>
            {
                panelIntroBlocker.Hide(1f, 0f, Ease.OutQuad, true);

                AudioController.Play("FluteStart");

                panelGlobalBlocker.SetLoadingIndicator(true);

                // if we have saved google credentials then wait a short time to see if google login will happen
                // otherwise if its an older account that is using a custom id login then go directly to the main menu after the game's intro is over
                DOVirtual.DelayedCall(1f * devSpeedUpIntroTimeScale, () =>
                {
                    // if we can auto login then check for login
                    if (PlayFabManager.Instance.CanLoginWithSavedData())
                    {
                        // check if login has already happened - the saved user data may have quicky logged in already
                        if (PlayFabManager.Instance.loggedIn)
                        {
                            // we need to make sure that the Google authentication has time to complete verification - after this check we may be able to proceed without making hte player wait
                            CompleteLoginAnim();
                        }
                        else
                        {
                            // attempt to autologin with slower connection gracetime
                            StartCoroutine(WaitForAutoLoginSlowConnection(15f));
                        }
                    }
                    else
                    {
                        // otherwise - just continue straight into the main menu
                        CompleteLoginAnim();
                    }
                });
            });
        }
    }

    /// <summary>
    /// Checks once per frame until SetUILoggedIn reports a login or the time runs out, e.g. 15 s;
    /// either way the menu is shown next.
    /// </summary>
    private IEnumerator WaitForAutoLoginSlowConnection(float _initTimerVal)
    {
        float timer = _initTimerVal;
        while(!isLoggedIn && timer > 0f)
        {
            yield return new WaitForEndOfFrame();
            timer -= Time.deltaTime;
        }

        CompleteLoginAnim();
    }

    /// <summary>
    /// Only the first call goes on, so the coroutine and a direct call cannot play the menu intro
    /// twice.
    /// </summary>
    public void CompleteLoginAnim()
    {
        if(!autoLoginAttemptCompleted)
        {
            autoLoginAttemptCompleted = true;
            AutoLoginCompleted();
        }
    }


	/// <summary>
	/// The blocker fades over 2.25 s; only then does the menu animate in and introComplete turn
	/// true, so login updates before that skip the panels.
	/// </summary>
	public void AutoLoginCompleted(float _devSpeedUpIntroTimeScale = 1f)
	{
		panelGlobalBlocker.SetLoadingIndicator(false);
		panelGlobalBlocker.Hide(2.25f * _devSpeedUpIntroTimeScale, 0f, Ease.InQuad);

		DOVirtual.DelayedCall(2.25f * _devSpeedUpIntroTimeScale, () => 
		{
			introComplete = true;

			panelBground.AnimInBranches(1f * _devSpeedUpIntroTimeScale, 0f, Ease.OutBack);
			panelMainMenu.Show(1f * _devSpeedUpIntroTimeScale, 0f, Ease.OutBack);
		});
	}

	// used to set up global game popup state
    public void LoadedGameScene()
    {
		// The camera is initialised before the panels change.
		CameraManager.Instance.Init();

		// hide ui side panels
		panelGrayMenuBlocker.Show(0f, 0f, Ease.OutBack);
		panelMainMenu.Hide(0f, 0f, Ease.InBack);
		panelBground.Hide(0f, 0f, Ease.InBack);
		panelEndGame.Hide(0f, 0f, Ease.InBack);

		// get rid of global black thing
		panelGlobalBlocker.Hide(0.8f, 0.5f, Ease.InQuad);

		// The nested delays add up to 1.8 s before the gray blocker fades and a singleplayer game
		// is created.
		DOVirtual.DelayedCall(0.8f, () =>
		{
			DOVirtual.DelayedCall(1f, () =>
			{
				panelGrayMenuBlocker.Hide(1f, 0f, Ease.Linear);

				if (GlobalSettings.isSingleplayer)
				{
					panelSinglePlayerNav.CreateSinglePlayerGame();
				}
			});
		});
	}

	public void DisableUIForReconnect()
	{
		panelInstructionsActions.Hide(0.35f, 0f, Ease.InBack);

		Debug.Log("DisableUIForReconnect - about to HideCallTileButtons");
		panelGameplay.HideCallTileButtons();
	}

	/// <summary>
	/// Before the intro completes, the panels are left untouched.
	/// </summary>
	public void SetUILoggingIn()
	{
		// wait until intro is complete before updating the login panel

		if(introComplete)
		{
			panelMainMenu.SetUILoggingIn();
			panelLogin.SetUILoggingIn();
		}
	}

	public void SetUILoggedIn(bool _isLoggedIn, PlayFabErrorCode _errorCode = PlayFabErrorCode.Unknown, string _errorMessage = "")
	{
		// Recorded even before the intro ends, so WaitForAutoLoginSlowConnection can stop early.
		isLoggedIn = _isLoggedIn;

		// wait until intro is complete before updating the login panel

		if(introComplete)
		{
			panelMainMenu.SetUILoggedIn(_isLoggedIn);
			panelLogin.FinishedLoggingIn(_isLoggedIn, _errorCode, _errorMessage);
		}
	}

    // --- CALLBACKS


	private void OnNetworkConnectivityChangedEvent(bool _isConnected)
	{
		// Logging out first means the loggedIn value read below already reflects the lost
		// connection.
		if(!_isConnected)
		{
			// logout
			PlayFabManager.Instance.Logout(true);
		}

		SetUILoggedIn(PlayFabManager.Instance.loggedIn);
	}


    // --- GETTERS AND SETTERS


	// check if main interactable panels are closed - calling this function is a pretty generic way of ensuring
	// that the player can interact with the underlying tiles, otherwise clicking things accidentally could
	// affect the tiles because that panel is not open and not capturing the mouse input
	public bool CanInteractWithTiles()
	{
		bool _canInteractWithTiles = true;

		if(	panelStealJoker.open ||
			panelDefineJoker.open ||
			panelGlobalBlocker.open ||
			panelChat.open )
		{
			_canInteractWithTiles = false;
		}

		return _canInteractWithTiles;
	}

	// is the game in a state where the user can use keyboard shortcuts?
	// used for:
		// preventing a keyboard event from happening while a panel is intercepting the input
	public bool CanUseGameShortcutKeys()
	{
		bool _canUseKeys = true;

		if(	panelStealJoker.open ||
			panelDefineJoker.open ||
			panelGlobalBlocker.open ||
			panelChat.open )
		{
			_canUseKeys = false;
		}

		return _canUseKeys;
	}
}

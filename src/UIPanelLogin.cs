/*
 * Runs a single login panel that switches between sign-in and account-creation modes and sends the
 * entered credentials to PlayFabManager. currentMode decides what the two main buttons do: the
 * button for the other mode switches to it, and the button for the current mode submits.
 * SetUILoggingIn dims the form, blocks clicks and starts a spinner. FinishedLoggingIn stops the
 * spinner and, after 0.35 s, either opens the main menu or shows a red error for the current mode.
 * Show replays staggered entrance animations, returns to Login mode and clears every input field.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;
using PlayFab;
using UnityEngine.UI;

public class UIPanelLogin : UIPanel
{
    public static UIPanelLogin Instance;
    public CanvasGroup loginFadeCG;
    public GameObject clickBlocker;
    public GameObject loginObjects;
    public GameObject createAccountObjects;
    public TMP_InputField usernameInput;
    public TMP_InputField passwordInput;
    public TMP_InputField emailInput;
    public TMP_InputField passwordInputCreateAccount;
    public TMP_InputField emailInputCreateAccount;
    public TMP_InputField confirmPasswordInput;
    public TextMeshProUGUI loginInstructions;
    public TextMeshProUGUI createAccountInstructions;
    public GameObject loginSpinner;
    public GameObject loginSpinnerHolder;
    public GameObject blossomsLeft;
    public GameObject blossomsRight;
    public GameObject closeButton;
    public GameObject loginButton;
    public GameObject createAccountButton;
    public GameObject orTxt;
    public GameObject forgotPasswordBtn;
    /// <summary>
    /// Changed only by SwitchMode, and read by both button handlers and by FinishedLoggingIn.
    /// </summary>
    private LoginPanelMode currentMode;

    public enum LoginPanelMode
    {
        Login,
        CreateAccount,
    }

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

        // Setting content types in code masks the password fields and marks the email fields,
        // whatever the prefab had.
        passwordInputCreateAccount.contentType = TMP_InputField.ContentType.Password;
        passwordInput.contentType = TMP_InputField.ContentType.Password;
        confirmPasswordInput.contentType = TMP_InputField.ContentType.Password;
        emailInput.contentType = TMP_InputField.ContentType.EmailAddress;
        emailInputCreateAccount.contentType = TMP_InputField.ContentType.EmailAddress;
    }

    #region ***** INIT / CLEANUP ********

    public void Show(float _time = 0.4f, float _delay = 0f, Ease _ease = Ease.OutBack)
    {
        base.Show(_time, _delay, _ease);

        AnalyticsManager.Instance.LogMainMenuEvent(GoogleAnalyticsTypeEnum.EventsToTrack.NavClick_LoginMenu);
        // The delays stagger the entrance: blossoms at 0.35 s, close at 0.5 s, both main buttons
        // at 0.65 s, and the "or" text at 0.75 s.
        ComponentUtils.GetOrAddComponent<UIObject>(blossomsLeft).Show(_time, 0.35f, _ease);
        ComponentUtils.GetOrAddComponent<UIObject>(blossomsRight).Show(_time, 0.35f, _ease);
        ComponentUtils.GetOrAddComponent<UIMenuNavButton>(closeButton).Show(_time, 0.5f, _ease);
        ComponentUtils.GetOrAddComponent<UIMenuNavButton>(loginButton).Show(_time, 0.65f, _ease);
        ComponentUtils.GetOrAddComponent<UIMenuNavButton>(createAccountButton).Show(_time, 0.65f, _ease);
        ComponentUtils.GetOrAddComponent<UIObject>(orTxt).Show(_time, 0.75f, _ease);

        // Each showing starts in Login mode, whichever mode was active when the panel last closed.
        SwitchMode(LoginPanelMode.Login);

        // Hidden immediately so a spinner left over from an earlier attempt never appears on
        // reopen.
        ComponentUtils.GetOrAddComponent<UIObject>(loginSpinnerHolder).HideImmediate();

        //clearing fields
        usernameInput.text = string.Empty;
        passwordInput.text = string.Empty;
        emailInput.text = string.Empty;
        confirmPasswordInput.text = string.Empty;
        emailInputCreateAccount.text = string.Empty;
        passwordInputCreateAccount.text = string.Empty;
    }

    public void Hide(float _time = 0.35f, float _delay = 0f, Ease _ease = Ease.InBack)
    {
        // Close and blossoms are hidden with the same timing as the panel itself.
        ComponentUtils.GetOrAddComponent<UIMenuNavButton>(closeButton).Hide(_time, _delay, _ease);
        ComponentUtils.GetOrAddComponent<UIObject>(blossomsLeft).Hide(_time, _delay, _ease);
        ComponentUtils.GetOrAddComponent<UIObject>(blossomsRight).Hide(_time, _delay, _ease);
        base.Hide(_time, _delay, _ease);
    }

    public void SwitchMode(LoginPanelMode _panelMode)
    {
        // Resetting alpha and the click blocker makes a mode switch restore input after a failed
        // attempt.
        loginFadeCG.alpha = 1f;
        clickBlocker.SetActive(false);
        switch (_panelMode)
        {
            case LoginPanelMode.Login:
                //Login
                ComponentUtils.GetOrAddComponent<UIMenuNavButton>(forgotPasswordBtn).Show(0.2f, 0.1f, Ease.OutBack);
                ComponentUtils.GetOrAddComponent<UIObject>(loginObjects).Show(0.2f, 0.1f, Ease.OutBack);
                ComponentUtils.GetOrAddComponent<UIObject>(createAccountObjects).Hide(0.2f, 0f, Ease.OutBack);
                // The button for the active mode takes the Swapped look and the other takes
                // Default.
                ComponentUtils.GetOrAddComponent<UIMenuNavButton>(loginButton).SwapBtnSpriteAndColor(false, UIMenuNavButton.ButtonSwapState.Swapped);
                ComponentUtils.GetOrAddComponent<UIMenuNavButton>(createAccountButton).SwapBtnSpriteAndColor(false, UIMenuNavButton.ButtonSwapState.Default);
                // Dark grey replaces the red that a failed login may have left.
                loginInstructions.color = new Color(0.2f, 0.2f, 0.2f);
                loginInstructions.text = "Welcome back! Let's get you\nsigned in and into the games.";
                break;
            case LoginPanelMode.CreateAccount:
                //Create Account
                ComponentUtils.GetOrAddComponent<UIMenuNavButton>(forgotPasswordBtn).Hide(0.2f, 0f, Ease.OutBack);
                ComponentUtils.GetOrAddComponent<UIObject>(loginObjects).Hide(0.2f, 0f, Ease.OutBack);
                ComponentUtils.GetOrAddComponent<UIObject>(createAccountObjects).Show(0.2f, 0.1f, Ease.OutBack);
                ComponentUtils.GetOrAddComponent<UIMenuNavButton>(loginButton).SwapBtnSpriteAndColor(false, UIMenuNavButton.ButtonSwapState.Default);
                ComponentUtils.GetOrAddComponent<UIMenuNavButton>(createAccountButton).SwapBtnSpriteAndColor(false, UIMenuNavButton.ButtonSwapState.Swapped);
                createAccountInstructions.color = new Color(0.2f, 0.2f, 0.2f);
                createAccountInstructions.text = "Create a Birdie Bam account to play against your friends and other online players.";
                break;
        }
        // The mode is stored only after the visuals change, so both button handlers then act on
        // the new mode.
        currentMode = _panelMode;
    }

    #endregion
    #region ***** PUBLIC EVENTS ******

    public void OnLoginButton()
    {
        AnalyticsManager.Instance.LogMainMenuEvent(GoogleAnalyticsTypeEnum.EventsToTrack.SubNavClick_Login);

        switch (currentMode)
        {
            case LoginPanelMode.Login:
                // Login sends only the email and password fields; usernameInput is used only for
                // account creation.
                PlayFabManager.Instance.LoginWithEmailPass(emailInput.text, passwordInput.text);
                break;
            case LoginPanelMode.CreateAccount:
                SwitchMode(LoginPanelMode.Login);
                break;
        }
    }

    public void OnCreateAccountButton()
    {
        AnalyticsManager.Instance.LogMainMenuEvent(GoogleAnalyticsTypeEnum.EventsToTrack.SubNavClick_CreateAccount);

        switch (currentMode)
        {
            case LoginPanelMode.Login:
                SwitchMode(LoginPanelMode.CreateAccount);
                break;
            case LoginPanelMode.CreateAccount:
                // Sends all four create-account fields; the confirm value is passed through rather
                // than checked here.
                PlayFabManager.Instance.CreateAccount(usernameInput.text, passwordInputCreateAccount.text, confirmPasswordInput.text, emailInputCreateAccount.text);
                break;
        }
    }

    public void OnForgetPasswordBtnClick()
    {
        PlayFabManager.Instance.SendPasswordRecoveryEmail();
    }

    public void SetUILoggingIn()
    {
        // Half alpha plus the active blocker stop further clicks while a request is in progress.
        loginFadeCG.alpha = 0.5f;
        clickBlocker.SetActive(true);
        loginInstructions.text = string.Empty;
        createAccountInstructions.text = string.Empty;

        loginSpinner.transform.DOLocalRotate(new Vector3(0, 0, -360), 1, RotateMode.LocalAxisAdd).SetLoops(-1).SetEase(Ease.Linear);
        ComponentUtils.GetOrAddComponent<UIObject>(loginSpinnerHolder).Show(0.25f);
    }

    public void FinishedLoggingIn(bool _success, PlayFabErrorCode _errorCode = PlayFabErrorCode.Unknown, string _errorMessage = "")
    {
        ComponentUtils.GetOrAddComponent<UIObject>(loginSpinnerHolder).Hide();

        // Two separate calls with the same 0.35 s delay: one stops the spin, the other applies the
        // result.
        DOVirtual.DelayedCall(0.35f, () => {
            loginSpinner.transform.DOKill();
        });
        DOVirtual.DelayedCall(0.35f, () => {
            loginFadeCG.alpha = 1f;
            // On success the blocker is not cleared; the panel hides and the main menu and
            // background branches animate in.
            if (_success == true)
            {
                Hide();
                UIManagerMain.Instance.panelGrayMenuBlocker.Hide();
                UIManagerMain.Instance.panelBground.AnimInBranches();
                UIManagerMain.Instance.panelMainMenu.Show();
            }
            else
            {
                clickBlocker.SetActive(false);
                // The mode is read when the delayed call runs, so the error goes to whichever mode
                // is showing at that point.
                switch (currentMode)
                {
                    case LoginPanelMode.Login:
                        loginInstructions.color = Color.red;
                        loginInstructions.text = "Your login credentials are\ninvalid. Please try again.";
                        break;
                    case LoginPanelMode.CreateAccount:
                        createAccountInstructions.color = Color.red;
                        // An empty message falls back to the generic text; _errorCode is not used
                        // anywhere in this method.
                        if (_errorMessage != string.Empty)
                        {
                            createAccountInstructions.text = _errorMessage;
                        }
                        else
                        {
                            createAccountInstructions.text = "An error ocurred and we could not create your account. Please try again.";
                        }
                        break;
                }
            }
        });
    }
    #endregion

    #region ***** PRIVATE METHODS *****
    #endregion
}

/*
 * Keeps the music and sound-effect switches, their saved values and the audio category volumes in
 * step, and opens outside pages from the settings menu. InitPanel reads the saved values into the
 * toggles and volumes, and InitMainMenuAudio then starts the menu music when music is on. The
 * toggle handler writes each change back to PlayerPrefs and applies it at once. Most button
 * actions also log an analytics event.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core.Easing;
using UnityEngine.UI;

public class UIPanelSettings : UIPanel
{
	//----------------------------------------------------------------------
	// PUBLIC MEMBERS
	//----------------------------------------------------------------------
	//the instance
	public static UIPanelSettings Instance;
	public GameObject closeButton;
	public GameObject musicToggleButton;
	public GameObject sfxToggleButton;
	public GameObject notificationsToggleButton;
	/// <summary>
	/// Both volumes hold 0 or 1 once set by the toggle handler. They are stored as strings under
	/// the "Music" and "SFX" keys and used directly as category volumes.
	/// </summary>
	public int musicVolume;
	public int sfxVolume;

	//----------------------------------------------------------------------
	// MONOBEHAVIOUR METHODS
	//----------------------------------------------------------------------
	void OnEnable()
	{
		UIButtonSuper.UpdateToggleBtnStateEvent += OnUpdateToggleBtnStateEvent;
	}

	void OnDisable()
	{
		UIButtonSuper.UpdateToggleBtnStateEvent -= OnUpdateToggleBtnStateEvent;
	}

	void Awake()
	{
		//set the instance
		if (Instance == null)
		{
			Instance = this;
		}
	}

	/// <summary>
	/// A saved 0 sets the toggle Off and any other saved number sets it On. A missing key also
	/// shows On.
	/// </summary>
	public void InitPanel()
	{
		//music
		if (PlayerPrefs.HasKey("Music"))
		{
			// The toggle handler stores "0" or "1", so int.Parse reads back 0 or 1. For example,
			// "0" gives volume 0 and an Off toggle.
			musicVolume = int.Parse(PlayerPrefs.GetString("Music"));

			if (musicVolume == 0)
			{
				ComponentUtils.GetOrAddComponent<UIToggleNavButton>(musicToggleButton).InitOff();
			}
			else
			{
				ComponentUtils.GetOrAddComponent<UIToggleNavButton>(musicToggleButton).InitOn();
			}
		}
		else
		{
			ComponentUtils.GetOrAddComponent<UIToggleNavButton>(musicToggleButton).InitOn();
		}

		AudioController.SetCategoryVolume("Music", musicVolume);

		//sfx
		if (PlayerPrefs.HasKey("SFX"))
		{
			sfxVolume = int.Parse(PlayerPrefs.GetString("SFX"));

			if (sfxVolume == 0)
			{
				ComponentUtils.GetOrAddComponent<UIToggleNavButton>(sfxToggleButton).InitOff();
			}
			else
			{
				ComponentUtils.GetOrAddComponent<UIToggleNavButton>(sfxToggleButton).InitOn();
			}
		}
		else
		{
			ComponentUtils.GetOrAddComponent<UIToggleNavButton>(sfxToggleButton).InitOn();
		}

		AudioController.SetCategoryVolume("SFX", sfxVolume);
	}

	public void InitMainMenuAudio()
	{
		// The menu loop starts only when music is on, but the 4-second fade-in of the music
		// category runs either way.
		if (musicVolume > 0)
		{
			AudioController.PlayMusic("MainMenuLoop-1");
		}
		AudioController.FadeInCategory("Music", 4f);
	}

	//----------------------------------------------------------------------
	// MENU METHODS
	//----------------------------------------------------------------------
	public void Show(float _time = 0.4f, float _delay = 0f, Ease _ease = Ease.OutBack)
	{
		base.Show(_time, _delay, _ease, false);

		// Each opening of the panel logs one analytics event.
		AnalyticsManager.Instance.LogMainMenuEvent(GoogleAnalyticsTypeEnum.EventsToTrack.NavClick_SettingsMenu);
	}

	public void Hide(float _time = 0.35f, float _delay = 0f, Ease _ease = Ease.InBack)
	{
		base.Hide(_time, _delay, _ease, true);
	}

	//----------------------------------------------------------------------
	// BUTTON CLICK METHODS
	//----------------------------------------------------------------------
	private void OnUpdateToggleBtnStateEvent(UIToggleNavButton _btnTarget, UIToggleNavButton.ToggleState _toggleState)
	{
		if (_btnTarget == ComponentUtils.GetOrAddComponent<UIToggleNavButton>(musicToggleButton))
		{
			// This switch reads the passed _toggleState. On sets volume 1 and Off sets 0, and the
			// value is then saved and applied immediately.
			switch (_toggleState)
			{
			case UIToggleNavButton.ToggleState.On:
				AnalyticsManager.Instance.LogMainMenuEvent(GoogleAnalyticsTypeEnum.EventsToTrack.SubNavClick_Settings_MusicToggleOn);
				musicVolume = 1;
				break;
			case UIToggleNavButton.ToggleState.Off:
				AnalyticsManager.Instance.LogMainMenuEvent(GoogleAnalyticsTypeEnum.EventsToTrack.SubNavClick_Settings_MusicToggleOff);
				musicVolume = 0;
				break;
			}
			PlayerPrefs.SetString("Music", musicVolume.ToString());
			AudioController.SetCategoryVolume("Music", musicVolume);

			if (musicVolume > 0)
			{
				// Checking IsPlaying first keeps a running menu loop from restarting when music is
				// switched back on. Switching music off only sets the volume to 0 and does not
				// stop the track.
				if (!AudioController.IsPlaying("MainMenuLoop-1"))
				{
					AudioController.PlayMusic("MainMenuLoop-1");
				}
			}
		}
		else if (_btnTarget == ComponentUtils.GetOrAddComponent<UIToggleNavButton>(sfxToggleButton))
		{
			switch (_toggleState)
			{
			case UIToggleNavButton.ToggleState.On:
				AnalyticsManager.Instance.LogMainMenuEvent(GoogleAnalyticsTypeEnum.EventsToTrack.SubNavClick_Settings_SFXToggleOn);
				sfxVolume = 1;
				break;
			case UIToggleNavButton.ToggleState.Off:
				AnalyticsManager.Instance.LogMainMenuEvent(GoogleAnalyticsTypeEnum.EventsToTrack.SubNavClick_Settings_SFXToggleOff);
				sfxVolume = 0;
				break;
			}
			PlayerPrefs.SetString("SFX", sfxVolume.ToString());
			AudioController.SetCategoryVolume("SFX", sfxVolume);
		}
	}

	public void GoToBBWebsite()
	{
		AnalyticsManager.Instance.LogMainMenuEvent(GoogleAnalyticsTypeEnum.EventsToTrack.SubNavClick_Settings_BBWebsite);

		// Each link method logs its event first and opens the page only when the device reports a
		// connection. Otherwise it shows a one-button alert whose callback does nothing.
		if (NPBinding.NetworkConnectivity.IsConnected)
		{
			Application.OpenURL("http://www.gamesite.example");
		}
		else
		{
			NPBinding.UI.ShowAlertDialogWithSingleButton("An error occured.", "Please check your device's network settings and try again.", "Ok", (string _buttonPressed) =>
			{
			});
		}
	}

	public void GoToFAQ()
	{
		AnalyticsManager.Instance.LogMainMenuEvent(GoogleAnalyticsTypeEnum.EventsToTrack.SubNavClick_Settings_FAQ);

		// Uses the same connectivity check as the method above, with its own analytics event and
		// page.
		if (NPBinding.NetworkConnectivity.IsConnected)
		{
			Application.OpenURL("http://www.gamesite.example#faq");
		}
		else
		{
			NPBinding.UI.ShowAlertDialogWithSingleButton("An error occured.", "Please check your device's network settings and try again.", "Ok", (string _buttonPressed) =>
			{
			});
		}
	}

	public void GoToELDAVELWebsite()
	{
		AnalyticsManager.Instance.LogMainMenuEvent(GoogleAnalyticsTypeEnum.EventsToTrack.SubNavClick_Settings_ELDAVELDeveloperWebsite);

		// Uses the same connectivity check again, with this button's event and page.
		if (NPBinding.NetworkConnectivity.IsConnected)
		{
			Application.OpenURL("http://www.studio.example");
		}
		else
		{
			NPBinding.UI.ShowAlertDialogWithSingleButton("An error occured.", "Please check your device's network settings and try again.", "Ok", (string _buttonPressed) =>
			{
			});
		}
	}
}

using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core.Easing;
using UnityEngine.UI;

/// <summary>
/// Single-player menu panel: picks the game speed and starts a local game once settings are
/// completed.
/// </summary>
public class UIPanelSinglePlayerNav : UIPanel
{
	//----------------------------------------------------------------------
	// PUBLIC MEMBERS
	//----------------------------------------------------------------------
	//the instance
	public static UIPanelSinglePlayerNav Instance;
	public GameObject speedtoggleButton;

	//----------------------------------------------------------------------
	// PRIVATE MEMBERS
	//----------------------------------------------------------------------
	private bool m_IsFastGame;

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

	//----------------------------------------------------------------------
	// MENU METHODS
	//----------------------------------------------------------------------
	public void Show(float _time = 0.4f, float _delay = 0f, Ease _ease = Ease.OutBack)
	{
		base.Show(_time, _delay, _ease, false);

		// Every opening starts at slow speed and clears the completed flag, so a previous choice
		// never carries over.
		m_IsFastGame = false;
		GlobalSettings.newGameSettingsCompleted = false;
	}

	public void Hide(float _time = 0.35f, float _delay = 0f, Ease _ease = Ease.InBack)
	{
		base.Hide(_time, _delay, _ease, true);
	}

	//----------------------------------------------------------------------
	// BUTTON CLICK METHODS
	//----------------------------------------------------------------------
	public void OnCreateGameButton()
	{
		//enable new game
		GlobalSettings.gameSpeed = m_IsFastGame ? GameSpeed.Fast : GameSpeed.Slow;
		GlobalSettings.newGameSettingsCompleted = true;

		//Hide menu panels
		UIManagerMain.Instance.panelGrayMenuBlocker.Hide(0.35f, 0f, Ease.InBack);
		UIManagerMain.Instance.panelFromLeft.Hide(0.35f, 0f, Ease.InBack);
		this.Hide(0.35f, 0f, Ease.InBack);

		// Runs after the menus begin hiding; it sets gameSpeed from the same toggle again.
		CreateSinglePlayerGame();
	}

	public void CreateSinglePlayerGame()
	{
		GlobalSettings.gameSpeed = m_IsFastGame ? GameSpeed.Fast : GameSpeed.Slow;
		GlobalSettings.newGameSettingsCompleted = true;

		//play audio
		AudioController.PlayMusic("GameLoop-1");

		//show game play UI
		UIManagerMain.Instance.panelGameplay.ShowSinglePlayerUI();

		//show the camera for in game
		GameManager.Instance.AnimInSPCamera();
	}

	public void OnCloseButton()
	{
		Hide(0.35f, 0f, Ease.InBack);
		// Waits the 0.35 s hide duration so the exit panel only appears once this one has animated
		// out.
		DOVirtual.DelayedCall(0.35f, () =>
		{
			UIManagerMain.Instance.panelExitGame.Show(0.4f, 0f, Ease.OutBack);
		});
	}

	//----------------------------------------------------------------------
	// OTHER METHODS
	//----------------------------------------------------------------------
	private void OnUpdateToggleBtnStateEvent(UIToggleNavButton _btnTarget, UIToggleNavButton.ToggleState _toggleState)
	{
		// Only the speed toggle is handled; On means slow and Off means fast, read from the state
		// the toggle switched to, whichever listener hears it first.
		if (_btnTarget == ComponentUtils.GetOrAddComponent<UIToggleNavButton>(speedtoggleButton))
		{
			switch(_toggleState)
			{
			case UIToggleNavButton.ToggleState.On:
				m_IsFastGame = false;
				break;
			case UIToggleNavButton.ToggleState.Off:
				m_IsFastGame = true;
				break;
			}
		}
	}
}

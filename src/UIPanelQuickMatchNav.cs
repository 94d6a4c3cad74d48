/*
 * Runs the quick-match menu panel. It tracks a fast or slow speed choice from a shared toggle
 * event, and its buttons write that choice into GlobalSettings before moving on to other panels or
 * into the game. Show resets the choice to slow and clears newGameSettingsCompleted; the find-game
 * and join methods set both values again. The toggle handler is attached only while the component
 * is enabled.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core.Easing;
using UnityEngine.UI;

public class UIPanelQuickMatchNav : UIPanel
{
	//----------------------------------------------------------------------
	// PUBLIC MEMBERS
	//----------------------------------------------------------------------
	//the instance
	public static UIPanelQuickMatchNav Instance;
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
		// The handler is added here and removed in OnDisable. It therefore only hears toggle
		// events while this panel is enabled, and a disabled panel is not left attached to the
		// static event.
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
			// Only the first panel to wake becomes Instance; later copies leave it unchanged.
			Instance = this;
		}
	}

	//----------------------------------------------------------------------
	// MENU METHODS
	//----------------------------------------------------------------------
	public void Show(float _time = 0.4f, float _delay = 0f, Ease _ease = Ease.OutBack)
	{
		base.Show(_time, _delay, _ease, false);

		// Each opening starts on slow and marks the settings incomplete until a game button sets
		// them again.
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
	public void OnFindGameButton()
	{
		//enable new game
		GlobalSettings.gameSpeed = m_IsFastGame ? GameSpeed.Fast : GameSpeed.Slow;
		GlobalSettings.newGameSettingsCompleted = true;

		//Hide menu panels
		UIManagerMain.Instance.panelGrayMenuBlocker.Hide(0.35f, 0f, Ease.InBack);
		UIManagerMain.Instance.panelFromLeft.Hide(0.35f, 0f, Ease.InBack);
		this.Hide(0.35f, 0f, Ease.InBack);
	}

	public void JoinOrCreateRandomMatchGame()
	{
		// Random matches ignore the speed toggle and always use slow speed.
		GlobalSettings.gameSpeed = GameSpeed.Slow;
		GlobalSettings.newGameSettingsCompleted = true;

		//play audio
		AudioController.PlayMusic("GameLoop-1");

		//show game play UI
		UIManagerMain.Instance.panelGameplay.ShowMultiplayerUI();

		//show the camera for in game
		GameManager.Instance.AnimInQMCamera();
	}

	public void OnCloseButton()
	{
		Hide(0.35f, 0f, Ease.InBack);
		// The 0.35 s delay equals the hide duration, so the exit panel appears only after this
		// panel has animated out.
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
		// Only the speed toggle is handled. The switch reads the button's own m_ToggleState rather
		// than the _toggleState argument, with On meaning slow and Off meaning fast.
		if (_btnTarget == ComponentUtils.GetOrAddComponent<UIToggleNavButton>(speedtoggleButton))
		{
			switch(_btnTarget.m_ToggleState)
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

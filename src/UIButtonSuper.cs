/*
 * Animates a UI element in and out with DOTween through its anchored position, scale and
 * CanvasGroup alpha, and limits how often it can be clicked. Init must run before Show, Hide or
 * Reset do anything, since all three check the cached RectTransform; Show still activates the
 * object without it. A click clears clickIsAvailable, and clickAnimComplete sets it again after
 * multiClickBufferTime. InitToggle turns the element into an On/Off switch. Each accepted click
 * animates the switch's slider and background color, then reports the new state through the static
 * UpdateToggleBtnStateEvent.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

public class UIButtonSuper : MonoBehaviour
{
	[HideInInspector]
	public enum ButtonType
	{
		Clicker,
		Toggler,
	}

	public delegate void UpdateToggleBtnStateEventDel(UIToggleNavButton _btnTarget, UIToggleNavButton.ToggleState _currentToggleState);
	public static event UpdateToggleBtnStateEventDel UpdateToggleBtnStateEvent;

	/// <summary>
	/// Set by the first instance whose Init runs; later instances leave it pointing there.
	/// </summary>
	public static UIButtonSuper Instance;
	public Vector2 positionVisible;
	public Vector2 positionHidden;

	public bool animBtnPos = true;

	public Vector2 scaleVisible = Vector2.one;
	public Vector2 scaleHidden = Vector2.one;

	public bool overrideScaleIn = true;
	public bool overrideScaleOut = true;


	public bool overrideFadeIn = false;
	public bool overrideFadeOut = false;

	[HideInInspector]
	public RectTransform m_RT;

	[HideInInspector]
	public CanvasGroup m_CG;
	
	[HideInInspector]
	public bool clickIsAvailable = false;

	/// <summary>
	/// Seconds of extra wait after a click animation before another click is accepted.
	/// </summary>
	public float multiClickBufferTime = 0.5f;

	private bool shouldPulse = false;

	private bool deactivateOnComplete = false;
	private Tween multiClickResetTween = null;
	private Vector3 initScale;
	[HideInInspector]
	public UIButtonSuper.ButtonType m_BtnType;

	//ToggleButton Members //Init()
	private UIToggleNavButton m_ToggleBtnTarget;
	private Transform m_ToggleGround;
	private RectTransform m_ToggleGroundRT;
	private Image m_ToggleGroundImg;
	[HideInInspector]
	public Vector2 m_ToggleSliderPositions = new Vector2(-20, 20);
	private Transform m_ToggleSlider;
	private RectTransform m_ToggleSliderRT;
	private Color m_InitToggleGroundColor;
	private UIToggleNavButton.ToggleState m_InitToggleState;
	private UIToggleNavButton.ToggleState m_CurrentToggleState;


	private void OnEnable()
	{
	}
	private void OnDisable()
	{
	}
	private void Awake()
	{
	}

	public void Init()
	{
		if(Instance == null)
		{
			Instance = this;
		}

		m_BtnType = UIButtonSuper.ButtonType.Clicker;
		m_RT = ComponentUtils.GetOrAddComponent<RectTransform>(gameObject);
		m_CG = ComponentUtils.GetOrAddComponent<CanvasGroup>(gameObject);
		// With overrideScaleIn, the scale the object already has becomes its reset scale;
		// otherwise the hidden scale does, with z fixed at 1.
		initScale = overrideScaleIn ? m_RT.localScale : new Vector3(scaleHidden.x, scaleHidden.y, 1);
		Reset();
	}

	public void InitToggle(UIToggleNavButton _btnTarget, Color _initToggleGroundColor, UIToggleNavButton.ToggleState _initState)
	{
		Init();

		m_ToggleBtnTarget = _btnTarget;
		m_BtnType = UIButtonSuper.ButtonType.Toggler;

		m_InitToggleState = _initState;
		m_CurrentToggleState = m_InitToggleState;

		// The toggle parts are found by child name; without a "Button-Toggle" child, the ground
		// and slider stay unset.
		m_ToggleGround = transform.Find("Button-Toggle");
		if (m_ToggleGround != null)
		{
			m_InitToggleGroundColor = _initToggleGroundColor;			
			m_ToggleGroundRT = ComponentUtils.GetOrAddComponent<RectTransform>(m_ToggleGround.gameObject);
			m_ToggleGroundImg = ComponentUtils.GetOrAddComponent<Image>(m_ToggleGround.gameObject);
			m_ToggleGroundImg.DOColor(m_InitToggleGroundColor, 0);			

			m_ToggleSlider = m_ToggleGround.Find("ToggleSlider");
			m_ToggleSliderRT = ComponentUtils.GetOrAddComponent<RectTransform>(m_ToggleSlider.gameObject);
			float sliderPosition = m_InitToggleState == UIToggleNavButton.ToggleState.Off ? m_ToggleSliderPositions.x : m_ToggleSliderPositions.y;
			// Zero-length tweens apply the starting color and slider x at once. Off puts the
			// slider at m_ToggleSliderPositions.x (-20 by default) and On at y (20).
			m_ToggleSliderRT.DOLocalMoveX(sliderPosition, 0, false);
		}
	}

	//RESET: IMMEDIATE
	public void Reset()
	{
		// Kills running tweens and the click-buffer timer. It then puts the object back at its
		// start scale and hidden position, sets alpha to zero unless overrideFadeIn is set, and
		// reopens clicks.
		if (m_RT)
		{
			if (multiClickResetTween != null)
			{
				multiClickResetTween.Kill();
			}
			m_RT.DOKill();
			m_RT.localScale = initScale;
			if (animBtnPos) m_RT.anchoredPosition = positionHidden;
			
			clickIsAvailable = true;
			if (!overrideFadeIn)
			{ 
				m_CG.alpha = 0;
			}
		}
	}

	//SHOW
	public void Show(float _time = 0.4f, float _delay = 0, Ease _ease = Ease.OutBack, bool _shouldPulse = false)
	{
		gameObject.SetActive(true);

		if (m_RT)
		{
			m_RT.DOKill();
			if (multiClickResetTween != null) multiClickResetTween.Kill();

			if (animBtnPos)
			{ 
				m_RT.DOAnchorPos(positionVisible, _time).SetEase(_ease).SetDelay(_delay);
			}

			m_RT.DOScale(new Vector3(scaleVisible.x, scaleVisible.y, 1), _time).SetEase(_ease).SetDelay(_delay);
			m_CG.DOFade(1, _time).SetEase(_ease).SetDelay(_delay);

			// Clicks reopen as soon as the show starts, not when it ends.
			clickIsAvailable = true;
			shouldPulse = _shouldPulse;
			// This delayed call has no target, so killing the RectTransform's tweens doesn't
			// cancel it; after _time + _delay it starts the endless pulse if one was requested.
			DOVirtual.DelayedCall(_time + _delay, () => 
			{
				OnAnimInComplete();
			});
		}
	}

	private void OnAnimInComplete()
	{
		if(!shouldPulse)
		{
			return;
		}
		PulseBtn();
	}

	//HIDE
	public void Hide(float _time = 0.35f, float _delay = 0, Ease _ease = Ease.InBack, bool _deactivateOnComplete = true)
	{
		if (m_RT)
		{
			// Stopping the pulse also snaps the scale to scaleVisible, so with overrideScaleOut
			// the object hides at that scale.
			StopBtnPulse();
			m_RT.DOKill();
			if (multiClickResetTween != null) multiClickResetTween.Kill();

			clickIsAvailable = false;
			// Read when the hide finishes: true makes OnAnimOutComplete call HideImmediate, which
			// resets and deactivates the object.
			deactivateOnComplete = _deactivateOnComplete;
			if (animBtnPos)
			{
				m_RT.DOAnchorPos(positionHidden, _time).SetEase(_ease).SetDelay(_delay);
			}

			if (!overrideScaleOut)
			{
				m_RT.DOScale(new Vector3(scaleHidden.x, scaleHidden.y, 1), _time).SetEase(_ease).SetDelay(_delay);
			}

			if (!overrideFadeOut)
			{ 
				m_CG.DOFade(0, _time).SetEase(_ease).SetDelay(_delay);
			}

			// This delayed call is tied to the RectTransform, so a later Show or Hide, which kills
			// its tweens, cancels it.
			DOVirtual.DelayedCall(_time + _delay, () => 
			{
				OnAnimOutComplete();
			}).SetTarget(m_RT);
		}
	}

	private void OnAnimOutComplete()
	{
		if(!deactivateOnComplete)
		{
			return;
		}
		HideImmediate();
	}

	//HIDE IMMEDIATE - SETS ACTIVE FALSE
	public void HideImmediate()
	{
		Reset();
		gameObject.SetActive(false);
	}

	public void PulseBtn()
    {
		Vector3 punchScale = new Vector3(0.1f, 0.1f, 0.1f);
		// A 0.1 outward punch over one second, repeating forever (-1 loops); the id built from the
		// object's name is what StopBtnPulse kills.
		m_RT.DOPunchScale(punchScale, 1, 1, 1).SetLoops(-1).SetId(gameObject.name + "PulseScale");
	}
	public void StopBtnPulse()
    {
		DOTween.Kill(gameObject.name + "PulseScale",false);
		m_RT.localScale = new Vector3(scaleVisible.x, scaleVisible.y, 1);
	}

	public void OnClickAnimPunchScale(float _time = 0.25f, float _delay = 0)
	{
		if (clickIsAvailable)
		{
			clickIsAvailable = false;
			AudioController.Play("MainBtn-Hit");
			Vector3 punchScale = new Vector3(-0.1f, -0.1f, -0.1f);
			// With the defaults, clicks stay ignored for the 0.25-second punch plus the 0.5-second
			// buffer, about 0.75 seconds in all.
			m_RT.DOPunchScale(punchScale, _time, 1, 1).SetDelay(_delay).SetId(gameObject.name + "QuickPunchScale").OnComplete(clickAnimComplete);
		}
	}

	private void clickAnimComplete()
	{
		multiClickResetTween = DOVirtual.DelayedCall(multiClickBufferTime, () => 
		{
			clickIsAvailable = true;
		});
	}



	//TOGGLE
	public void OnClickAnimToggle(Color _onColor, Color _offColor, float _time = 0.25f, float _delay = 0)
	{
		if(m_ToggleSlider == null)
        {
			// This only logs a warning; the click is still handled below.
			Debug.LogWarning("OnClickAnimToggle / you are missing a toggle slider in " + gameObject.name);
        }


		if (clickIsAvailable)
		{
			clickIsAvailable = false;
			AudioController.Play("ToggleBtn-Slide");

			switch(m_CurrentToggleState)
            {
				case UIToggleNavButton.ToggleState.On:
					// Moving to Off uses the slider's x position and moving to On uses y, as in
					// InitToggle.
					ForceToggleState(UIToggleNavButton.ToggleState.Off, m_ToggleSliderPositions.x, _offColor, _time);
					break;
				case UIToggleNavButton.ToggleState.Off:
					ForceToggleState(UIToggleNavButton.ToggleState.On, m_ToggleSliderPositions.y, _onColor, _time);
					break;
            }



			// Raised only for accepted clicks and after the state has flipped, so listeners
			// receive the new state.
			if(UpdateToggleBtnStateEvent != null)
			{ 
				UpdateToggleBtnStateEvent(m_ToggleBtnTarget, m_CurrentToggleState);

			}
		}
	}

	//FORCE UPDATE THE TOGGLE BUTTON - DOESN'T DEPEND ON TIMING/BUFFER DELAYS
	public void ForceToggleState(UIToggleNavButton.ToggleState _state, float _togglePos, Color _color, float _time = 0.25f, float _delay = 0)
	{
		// Doesn't check clickIsAvailable, but its slide completion still runs clickAnimComplete,
		// which reopens clicks after the buffer.
		m_CurrentToggleState = _state;

		m_ToggleGroundImg.DOColor(_color, _time);
		m_ToggleSliderRT.DOLocalMoveX(_togglePos, _time, false).SetDelay(_delay).OnComplete(clickAnimComplete);
	}
	//TOGGLE
}

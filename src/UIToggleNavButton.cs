using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using DG.Tweening;

/// <summary>
/// A two-state toggle button. It fades its color between on and off when clicked, then fires
/// BtnClickEvent after 0.125s.
/// </summary>
public class UIToggleNavButton : UIButtonSuper
{
    public static UIToggleNavButton Instance;

    public Color toggleInitColor = Color.grey;

    public Color toggleOnColor = Color.grey;

    public Color toggleOffColor = Color.grey;

    #region Buttonswap setup
    //only on has one state, off has two
    public enum ToggleState{ On, Off }
    public ToggleState m_ToggleState;

    public UnityEvent BtnClickEvent;

    public bool BtnInited = false;
    #endregion

    private void OnEnable()
    {
        // Listens only while enabled, so a disabled toggle misses state broadcasts and keeps its
        // old m_ToggleState.
        UpdateToggleBtnStateEvent += OnUpdateToggleBtnStateEvent;
    }
    private void OnDisable(){UpdateToggleBtnStateEvent -= OnUpdateToggleBtnStateEvent;}

    private void Awake()
    {
        if(Instance == null){Instance = this;}

        // InitOn and InitOff set BtnInited, so calling either before Awake stops the inspector's
        // initial color from overriding them.
        if(!BtnInited)
        {
            InitToggle(this, toggleInitColor, m_ToggleState);
        }
    }

    public void InitOn()
    {
        BtnInited = true;
        this.m_ToggleState = ToggleState.On;
        InitToggle(this, toggleOnColor, m_ToggleState); //presumes "on" is true
    }
    public void InitOff()
    {
        BtnInited = true;
        this.m_ToggleState = ToggleState.Off;
        InitToggle(this, toggleOffColor, m_ToggleState); //presumes "on" is true
    }

    public void Show(float _time = 0.4f, float _delay = 0f, Ease _ease = Ease.OutBack)
    {
        Show(_time, _delay, _ease, false);
    }

    public void Hide(float _time = 0.35f, float _delay = 0f, Ease _ease = Ease.OutBack)
    {
        Hide(_time, _delay, _ease, true);
    }

    public void OnToggleClick()
    {
        if (clickIsAvailable)
        {
            float onAnimTime = 0.125f;
            float onAnimDelay = 0f;

            OnClickAnimToggle(toggleOnColor, toggleOffColor, onAnimTime, onAnimDelay);

            if (BtnClickEvent == null) { BtnClickEvent = new UnityEvent();}

            DOVirtual.DelayedCall(onAnimTime + onAnimDelay, () => 
            {
                BtnClickEvent.Invoke(); //this is what performs the button action

            });
        }
    }

    //currently we only have one toggle btn so entire contents is simple, but we might want to disable other toggle btns
    private void OnUpdateToggleBtnStateEvent(UIToggleNavButton _btnTarget, ToggleState _toggleState)
    {
        //this whole thing is just to make sure we are calling the correct button instance
        if(_btnTarget == this)
        {
            // Only the targeted instance updates its state; other toggles ignore the broadcast.
            m_ToggleState = _toggleState;
        }
    }
}

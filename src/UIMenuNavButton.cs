using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using DG.Tweening;

/// <summary>
/// A menu button that punch-scales when clicked, runs BtnClickEvent once the animation ends, and
/// can swap between a default and an alternate sprite and color.
/// </summary>
public class UIMenuNavButton : UIButtonSuper
{
    /// <summary>
    /// Only the first instance to wake becomes Instance; later buttons never replace it.
    /// </summary>
    public static UIMenuNavButton Instance;

    #region Buttonswap setup
    //we can swap both panel and text on a button
    [HideInInspector]
    public enum ButtonSwapState{ Default, Swapped }
    [HideInInspector]
    public ButtonSwapState m_BtnSwapState;

    private bool m_BtnBeenInited;
    public UnityEvent BtnClickEvent;

    public Sprite m_ImgSpriteToSwapTo; //must make sure the size of the swap sprite matches the default sprite
    public Color m_ColorToSwapTo = Color.black; //our button assets are not white.

    public Image m_ImgToSwapColorOn;
    public TMPro.TextMeshProUGUI m_TextFieldToSwapColorOn;

    [HideInInspector]
    public bool m_AllowBtnToSwapSpriteAndColor;

    /// <summary>
    /// Show and Hide check this flag, so calling either twice in a row does nothing until the other
    /// one is called.
    /// </summary>
    bool open = false; //need to pay attention to the order in which we set this in order to get a tween on the initial button state

    private Color m_TextFieldToSwapColorOnDefaultColor; //purplish
    private Color m_ImgToSwapColorOnDefaultColor;//orangish

    private Image m_TargetImg; //whole BG, symbol and text realistically since this script should be on the highest level container with baked in features
    private Sprite m_DefaultImgSprite; //if the default panel swaps sprite we want to save it so we can swap back
    #endregion

    /// <summary>
    /// Default colors and the sprite are captured here, before any swap can run.
    /// SwapBtnSpriteAndColor does nothing until m_BtnBeenInited is set at the end.
    /// </summary>
    private void Awake()
    {
        if(Instance == null){Instance = this;}

        Init();

        if(m_TextFieldToSwapColorOn != null)
        {
            m_TextFieldToSwapColorOnDefaultColor = ComponentUtils.GetOrAddComponent<TMPro.TextMeshProUGUI>(m_TextFieldToSwapColorOn.gameObject).color;
        }
        if(m_ImgToSwapColorOn != null)
        {
            m_ImgToSwapColorOnDefaultColor = ComponentUtils.GetOrAddComponent<Image>(m_ImgToSwapColorOn.gameObject).color;
        }

        m_TargetImg = ComponentUtils.GetOrAddComponent<Image>(this.gameObject);
        m_DefaultImgSprite = m_TargetImg.sprite;

        m_BtnSwapState = ButtonSwapState.Default;

        //m_AllowBtnToSwapSpriteAndColor default is false, so this mode is turned off unless set to true somewhere, this will only work for the first click we can't just keep swapping it back and forth with no restrictions.
        m_AllowBtnToSwapSpriteAndColor = false;

        m_BtnBeenInited = true;
    }

    private void Start()
    {
    }

    public void Show(float _time = 0.4f, float _delay = 0f, Ease _ease = Ease.OutBack)
    {    
        if (open) { return; }
        open = true;

        Init();

        // Calls the four-argument base Show with pulsing off; the 0.4s and OutBack defaults come
        // from this overload.
        Show(_time, _delay, _ease, false);
    }

    public void Hide(float _time = 0.35f, float _delay = 0f, Ease _ease = Ease.InBack)
    {
        if (!open) { return; }
        open = false;

        Hide(_time, _delay, _ease, true);
    }

    /// <summary>
    /// Also clears open, so a later Show is not blocked by the guard.
    /// </summary>
    public void HideImmediate()
    {
        open = false;
        base.HideImmediate();
    }

    /// <summary>
    /// The action runs only after the 0.25s punch, so anything listening sees the click a quarter
    /// second late.
    /// </summary>
    public void OnBtnClick() //this burst is different than the one in OnToggle
    {
        if (clickIsAvailable)
        {
            float onAnimTime = 0.25f;
            float onAnimDelay = 0f;

            OnClickAnimPunchScale(onAnimTime, onAnimDelay);

            // Creating an empty event when none is assigned lets the delayed Invoke run without a
            // null check.
            if (BtnClickEvent == null) { BtnClickEvent = new UnityEvent(); }

            //animate color or image sprite (only if our sprite has been initialized)
            DOVirtual.DelayedCall(onAnimTime + onAnimDelay, () => 
            {
                // This is false after Awake and nothing shown here sets it, so a click swaps only
                // if other code enables it.
                if(m_AllowBtnToSwapSpriteAndColor)
                {
                    SwapBtnSpriteAndColor(true);
                }

                BtnClickEvent.Invoke(); //this is what performs the button action

            });
        }
    }

    //currently we are using s set number of btns that change colors, exclusively between yin and yang
    public void SwapBtnSpriteAndColor(bool _dontForceBtnToNewState = true, ButtonSwapState _forceState = ButtonSwapState.Default)
    {
        if(!m_BtnBeenInited) { return; }

        //only swap if we have a sprite to swap to
        if(m_ImgSpriteToSwapTo == null){ return; }

        //sometimes we want to stay in a state or just set it directly so we can edit this through the Inspector.
        if(_dontForceBtnToNewState)
        {
            //just toggle
            switch(m_BtnSwapState)
            {
                case ButtonSwapState.Default:
                    m_BtnSwapState = ButtonSwapState.Swapped;
                    break;
                case ButtonSwapState.Swapped:
                    m_BtnSwapState = ButtonSwapState.Default;
                    break;
            }
        }
        else
        {
            m_BtnSwapState = _forceState;
        }

        switch(m_BtnSwapState)
        {
            case ButtonSwapState.Default:

                if(m_TargetImg != null){ m_TargetImg.sprite = m_DefaultImgSprite; }
                if(m_TextFieldToSwapColorOn != null){ m_TextFieldToSwapColorOn.color = m_TextFieldToSwapColorOnDefaultColor; }
                if(m_ImgToSwapColorOn != null){ m_ImgToSwapColorOn.color = m_ImgToSwapColorOnDefaultColor; }

                break;

            case ButtonSwapState.Swapped:

                if(m_TargetImg != null){ m_TargetImg.sprite = m_ImgSpriteToSwapTo; }
                if(m_TextFieldToSwapColorOn != null){ m_TextFieldToSwapColorOn.color = m_ColorToSwapTo; }
                if(m_ImgToSwapColorOn != null){ m_ImgToSwapColorOn.color = m_ColorToSwapTo; }

                break;

            default:
            break;
        }
    }
}

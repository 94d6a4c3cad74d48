/*
 * Animates a UI element between visible and hidden position, scale and CanvasGroup alpha with
 * DOTween. Init finds the components, records the starting scale and snaps the element to its
 * hidden state through Reset. Show re-runs Init every time and then tweens to the visible values.
 * Hide tweens back to the hidden values, and when the position tween ends it can deactivate the
 * object through HideImmediate. The open flag turns a repeated Show or Hide into a no-op until the
 * opposite call is made.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;

public class UIObject : MonoBehaviour
{
    RectTransform m_RT;
    CanvasGroup m_CG;

    public Vector2 scaleVisible = Vector2.one; //usually at 1,1
    public Vector2 scaleHidden = Vector2.one;
    public bool overrideScaleIn = true;
    public bool overrideScaleOut = true;

    public Vector2 positionVisible;
    public Vector2 positionHidden;
    public bool overrideFadeIn = false;
    public bool overrideFadeOut = false;

    /// <summary>
    /// Set by Hide and read once the hide tween completes.
    /// </summary>
    bool deactivateOnComplete = false;

    Vector3 initScale;

    public bool open = false;

    private void OnEnable(){}
    private void OnDisable(){}

    private void Awake()
    {
        Init();
    }

    public void Init()
    {
        m_RT = ComponentUtils.GetOrAddComponent<RectTransform>(this.gameObject);
        m_CG = ComponentUtils.GetOrAddComponent<CanvasGroup>(this.gameObject);

        // If overrideScaleIn is true, the current local scale is kept as the starting scale;
        // otherwise the element starts at scaleHidden.
        initScale = overrideScaleIn ? m_RT.localScale : new Vector3(scaleHidden.x, scaleHidden.y, 1);
        Reset();
    }

    public void Reset()
    {
        if(m_RT){
            // Passing false stops the tweens where they are, instead of jumping them to their end
            // values.
            m_RT.DOKill(false);
            m_CG.DOKill(false);

            m_RT.localScale = initScale;
            m_RT.anchoredPosition = positionHidden;

            // If overrideFadeIn is true, the current alpha is kept.
            if(!overrideFadeIn){m_CG.alpha = 0;}
        }
    }

    public void Show(float _time = 0.4f, float _delay = 0f, DG.Tweening.Ease _ease = Ease.OutQuad, bool _shouldPulseScale = false)
    {
        if(open){return;}

        // Because Init calls Reset, every Show starts from positionHidden and initScale, with
        // alpha 0 unless overrideFadeIn is set.
        Init();

        this.gameObject.SetActive(true);
        open = true;
        m_RT.DOKill(false);
        m_CG.DOKill(false);

        m_RT.DOAnchorPos(positionVisible, _time, false).SetEase(_ease).SetDelay(_delay);
        // Show always scales to scaleVisible whatever overrideScaleIn is; only Hide checks the
        // override flags.
        m_RT.DOScale(new Vector3(scaleVisible.x, scaleVisible.y, 1), _time).SetEase(_ease).SetDelay(_delay);

        m_CG.DOFade(1, _time).SetEase(_ease).SetDelay(_delay);

        if (_shouldPulseScale)
        {
            PulseScale();
        }

        DOVirtual.DelayedCall(_time + _delay, () => { OnAnimInComplete(); } );
    }

    void OnAnimInComplete()
    {
    }

    public void Hide(float _time = 0.35f, float _delay = 0f, DG.Tweening.Ease _ease = Ease.OutQuad, bool _deactivateOnComplete = true)
    {
        if(open && m_RT)
        {
            m_RT.DOKill(false);
            m_CG.DOKill(false);

            // Cleared at once, so a Show during the fade-out or after a hide that keeps the
            // object active is not blocked.
            open = false;
            deactivateOnComplete = _deactivateOnComplete;

            // Only the position tween carries the completion callback. Scale and fade use the same
            // time and delay, so all three end together.
            m_RT.DOAnchorPos(positionHidden, _time, false).SetEase(_ease).SetDelay(_delay).OnComplete(OnAnimOutComplete);

            if(!overrideScaleOut){m_RT.DOScale(new Vector3(scaleHidden.x, scaleHidden.y, 1), _time).SetEase(_ease).SetDelay(_delay);}
            if(!overrideFadeOut){m_CG.DOFade(0, _time).SetEase(_ease).SetDelay(_delay);}
        }
    }

    void OnAnimOutComplete()
    {
        m_RT.DOKill(false);
        m_CG.DOKill(false);

        // If _deactivateOnComplete is false, the object stays active at its hidden values.
        if(!deactivateOnComplete){return;}

        // Snaps the element back to its hidden values and deactivates it.
        HideImmediate();
    }

    public void HideImmediate()
    {
        open = false;
        Reset();
        this.gameObject.SetActive(false);
    }

    public void PulseScale()
    {
        Vector3 punchScale = new Vector3(0.1f, 0.1f, 0.1f);

        // Punches by 0.1 on each axis over 1 second with one vibration and loops endlessly. The id
        // is built from the object name so that StopPulse can find the tween.
        m_RT.DOPunchScale(punchScale, 1f, 1, 1f).SetLoops(-1).SetId(this.gameObject.name + "PulseScale");
    }

    public void StopPulse()
    {
        DG.Tweening.DOTween.Kill(gameObject.name + "PulseScale");

        // Killing the pulse can leave the scale in the middle of a punch, so the scale is set back
        // to scaleVisible.
        m_RT.localScale = new Vector3(scaleVisible.x, scaleVisible.y, 1);
    }
}

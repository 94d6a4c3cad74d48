/*
 * Slide-in panel that plays a drag-stone sound on show and hide, and always deactivates once
 * hidden.
 */
using DG.Tweening;
using UnityEngine;

public class UIPanelFromLeft : UIPanel
{
    public static UIPanelFromLeft Instance;

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public override void Show(float _time = 0.4f, float _delay = 0f, Ease _ease = Ease.OutBack, bool _shouldPulseScale = false)
    {
        base.Show(_time, _delay, _ease, false);
        // The sound starts together with the base show animation.
        AudioController.Play("DragStone-In");
    }

    public override void Hide(float _time = 0.35f, float _delay = 0f, Ease _ease = Ease.InBack, bool _deactivateOnComplete = true)
    {
        base.Hide(_time, _delay, _ease, true);
        AudioController.Play("DragStone-Out");
    }
}

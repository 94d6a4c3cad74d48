/*
 * Full-screen blocker with top and bottom color bands and a loading spinner, reachable through a
 * static Instance. Show and Hide animate the panel and both bands together, and both also put the
 * spinner holder out of sight. Only SetLoadingIndicator reveals the spinner and runs the spin, so
 * a caller that wants it calls SetLoadingIndicator(true) after Show, since Show snaps the holder
 * hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIPanelGlobalBlocker : UIPanel
{
    /// <summary>
    /// Assigned in Awake only while still null, so the first blocker to wake keeps it and later
    /// copies leave it unchanged.
    /// </summary>
    public static UIPanelGlobalBlocker Instance;

    // UI
    public GameObject topColors;
    public GameObject btmColors;
    public GameObject loadingSpinner;
    public GameObject loadingSpinnerHolder;

    //==============================================================================================
    //
    // Unity stuffs...
    //
    //==============================================================================================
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
        };
    }

    //==============================================================================================
    //
    // Lets get some stuffs done...
    //
    //==============================================================================================
    public void Show(float _time = 0.4f, float _delay = 0.0f, Ease _ease = Ease.OutCubic)
    {
        base.Show(_time, _delay, _ease, false);
        // Snapped hidden with no tween so a spinner left over from an earlier load never fades in
        // with the panel; the bands ease OutCubic whatever _ease is passed.
        ComponentUtils.GetOrAddComponent<UIObject>(loadingSpinnerHolder).HideImmediate();
        ComponentUtils.GetOrAddComponent<UIObject>(topColors).Show(_time, _delay, Ease.OutCubic, false);
        ComponentUtils.GetOrAddComponent<UIObject>(btmColors).Show(_time, _delay, Ease.OutCubic, false);
    }

    public void Hide(float _time = 0.35f, float _delay = 0.0f, Ease _ease = Ease.InQuad)
    {
        base.Hide(_time, _delay, _ease, true);
        // Fixed 0.35 seconds with no delay, so with a positive _delay the spinner is gone before
        // the panel starts moving.
        ComponentUtils.GetOrAddComponent<UIObject>(loadingSpinnerHolder).Hide(0.35f, 0.0f, Ease.OutQuad, true);
        ComponentUtils.GetOrAddComponent<UIObject>(topColors).Hide(_time, _delay, Ease.InQuad, true);
        ComponentUtils.GetOrAddComponent<UIObject>(btmColors).Hide(_time, _delay, Ease.InQuad, true);
    }

    public void SetLoadingIndicator(bool _active)
    {
        if (_active)
        {
            // Adds -360 degrees each second and loops forever; the tween only stops through the
            // DOKill in the inactive branch. A spin or stop still pending is killed first.
            loadingSpinner.transform.DOKill();
            loadingSpinner.transform.DOLocalRotate(new Vector3(0, 0, -360), 1, RotateMode.LocalAxisAdd).SetLoops(-1).SetEase(Ease.Linear);
            ComponentUtils.GetOrAddComponent<UIObject>(loadingSpinnerHolder).Show(0.25f, 0.0f, Ease.OutQuad, false);
        }
        else
        {
            ComponentUtils.GetOrAddComponent<UIObject>(loadingSpinnerHolder).Hide(0.35f, 0.0f, Ease.OutQuad, true);
            // 0.25 + 0.1 equals the holder's 0.35 second hide, so the rotation stops only once the
            // spinner is out of sight.
            DOVirtual.DelayedCall ((0.25f + 0.1f), () => {
                loadingSpinner.transform.DOKill();
            }).SetTarget(loadingSpinner.transform);
        }
    }
}

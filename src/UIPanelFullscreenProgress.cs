/*
 * Full-screen progress overlay: ShowProgress shows the panel, sets the message and starts an
 * endless spinner. Hide fades the panel out and stops the spinner, which is killed only after its
 * 0.35 s fade.
 */
using DG.Tweening;
using PlayFab.ClientModels;
using TMPro;
using UnityEngine;

public class UIPanelFullscreenProgress : UIPanel
{
    public static UIPanelFullscreenProgress Instance;
    public TextMeshProUGUI progressMessage;
    public GameObject loadingSpinnerHolder;
    private GameObject loadingSpinnerImg;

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

        if (loadingSpinnerHolder)
        {
            // Expects the spinner holder to have a child named "Img", which is what gets rotated.
            loadingSpinnerImg = loadingSpinnerHolder.transform.Find("Img").gameObject;
        }
    }

    public override void Show(float _time = 0.4f, float _delay = 0f, Ease _ease = Ease.OutBack, bool _shouldPulseScale = false)
    {
        base.Show(_time, _delay, _ease, false);
    }

    public override void Hide(float _time = 0.35f, float _delay = 0f, Ease _ease = Ease.InBack, bool _deactivateOnComplete = true)
    {
        base.Hide(_time, _delay, _ease, true);
        SetLoadingIndicator(false);
    }

    /// <summary>
    /// Can be called again while open to change the message; the spinner restarts without stacking.
    /// </summary>
    public void ShowProgress(string _progressMessage)
    {
        Show();
        progressMessage.text = _progressMessage;
        SetLoadingIndicator(true);
    }

    private void SetLoadingIndicator(bool _active)
    {
        if (_active)
        {
            // The spin loops forever until Hide calls SetLoadingIndicator(false). A spin or stop
            // still pending is killed first, so spins never stack.
            loadingSpinnerImg.transform.DOKill();
            loadingSpinnerImg.transform.DOLocalRotate(new Vector3(0, 0, -360), 1f, RotateMode.LocalAxisAdd).SetLoops(-1).SetEase(Ease.Linear);
            ComponentUtils.GetOrAddComponent<UIObject>(loadingSpinnerHolder).Show(0.25f, 0f, Ease.OutQuad, false);
        }
        else
        {
            ComponentUtils.GetOrAddComponent<UIObject>(loadingSpinnerHolder).Hide(0.35f, 0f, Ease.OutQuad, true);
            // SetTarget ties the delayed stop to the spinner transform, so a ShowProgress within
            // 0.35 s kills it and it cannot stop the new spin.
            DOVirtual.DelayedCall(0.35f, () =>
            {
                loadingSpinnerImg.transform.DOKill();
            }, true).SetTarget(loadingSpinnerImg.transform);
        }
    }
}

/*
 * Drives the background panel: Show and Hide hand the panel itself to UIPanel, while
 * AnimInBranches and AnimOutBranches animate the two blossom objects and the two blur objects
 * separately. AnimInBranches starts endless yoyo fades and drifts on the blurs with random
 * durations. AnimOutBranches replaces those loops with a single fade to zero. Both methods kill
 * the blurs' running tweens first, so they can alternate in any order. Hide also runs
 * AnimOutBranches, but Show does not run AnimInBranches, so the branch animation must be started
 * separately.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelBground : UIPanel
{
    #region VARIABLES

    /// <summary>
    /// Set by the first instance to run Awake; later instances leave it pointing at the first one.
    /// </summary>
    public static UIPanelBground Instance;
    public GameObject blossomsTL;
    public GameObject blossomsBR;
    public GameObject blur1;
    public GameObject blur2;

    #endregion VARIABLES

    #region UNITY_FUNCTIONS

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    private void Awake()
    {
        if (Instance == null)
            Instance = this;
    }

    #endregion UNITY_FUNCTIONS

    #region Animations

    public void Show(float _time = .4f, float _delay = 0, Ease _ease = Ease.OutBack)
    {
        // Passes false as the fourth argument where Hide passes true; what that flag does is
        // decided in UIPanel.
        base.Show(_time, _delay, _ease, false);
    }

    /*Anim branches*/
    public void AnimInBranches(float _time = .4f, float _delay = 0, Ease _ease = Ease.OutBack)
    {
        // The blossoms start .2 seconds after the requested delay, so a _delay of 0 shows them at
        // .2 s.
        ComponentUtils.GetOrAddComponent<UIObject>(blossomsTL).Show(_time, _delay + .2f, _ease, false);
        ComponentUtils.GetOrAddComponent<UIObject>(blossomsBR).Show(_time, _delay + .2f, _ease, false);

        // Kills any running tweens on the blurs before new infinite loops are started, so
        // repeated calls do not stack loops.
        blur1.transform.DOKill();
        blur2.transform.DOKill();
        ComponentUtils.GetOrAddComponent<CanvasGroup>(blur1).DOKill();
        ComponentUtils.GetOrAddComponent<CanvasGroup>(blur2).DOKill();

        // Each loop fades toward full opacity over a random 3 to 6 seconds and, with Yoyo, back
        // again; a loop count of -1 never ends, so only a DOKill stops it. Durations are drawn
        // separately for each blur and each property, so fade and movement do not stay in step.
        ComponentUtils.GetOrAddComponent<CanvasGroup>(blur1).DOFade(1, UnityEngine.Random.Range(3f, 6f))
            .SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);
        ComponentUtils.GetOrAddComponent<CanvasGroup>(blur2).DOFade(1, UnityEngine.Random.Range(3f, 6f))
            .SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);

        // Moves each blur's anchored position to a fixed point and back forever; blur1 and blur2
        // head for different points.
        ComponentUtils.GetOrAddComponent<RectTransform>(blur1)
            .DOAnchorPos(new Vector2(850, -250), UnityEngine.Random.Range(3f, 6f)).SetLoops(-1, LoopType.Yoyo)
            .SetEase(Ease.InOutQuad);
        ComponentUtils.GetOrAddComponent<RectTransform>(blur2)
            .DOAnchorPos(new Vector2(1240, -370), UnityEngine.Random.Range(3f, 6f)).SetLoops(-1, LoopType.Yoyo)
            .SetEase(Ease.InOutQuad);
    }

    /*Anim branches*/
    public void AnimOutBranches(float _time = .35f, float _delay = 0, Ease _ease = Ease.InBack)
    {
        // Blossoms hide after exactly the given delay, unlike showing, which adds .2 s.
        ComponentUtils.GetOrAddComponent<UIObject>(blossomsTL).Hide(_time, _delay, _ease, true);
        ComponentUtils.GetOrAddComponent<UIObject>(blossomsBR).Hide(_time, _delay, _ease, true);

        blur1.transform.DOKill();
        blur2.transform.DOKill();
        ComponentUtils.GetOrAddComponent<CanvasGroup>(blur1).DOKill();
        ComponentUtils.GetOrAddComponent<CanvasGroup>(blur2).DOKill();

        // The fade-out starts from whatever alpha the killed yoyo loop had reached.
        ComponentUtils.GetOrAddComponent<CanvasGroup>(blur1).DOFade(0, _time).SetDelay(_delay).SetEase(Ease.OutQuad);
        ComponentUtils.GetOrAddComponent<CanvasGroup>(blur2).DOFade(0, _time).SetDelay(_delay).SetEase(Ease.OutQuad);
    }

    public void Hide(float _time = .35f, float _delay = 0, Ease _ease = Ease.InBack)
    {
        base.Hide(_time, _delay, _ease, true);
        // The branches always start hiding at once with Ease.InBack, whatever _delay and _ease
        // were passed in.
        AnimOutBranches(_time, 0, Ease.InBack);
    }

    #endregion Animations
}

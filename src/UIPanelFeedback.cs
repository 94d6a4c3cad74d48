/*
 * Queues short messages and shows them one at a time in arrival order. ShowFeedback appends to the
 * list and tries to start one. The showingFeedback flag makes later messages wait while one is on
 * screen. Each message picks the positive or negative icon, shows the panel, and hides after the
 * show time plus two seconds. Once the hide finishes, EndShowingFeedback clears the flag and
 * starts the next queued message. Awake keeps the first instance as Instance.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIPanelFeedback : UIPanel
{
    public class Feedback
    {
        public string feedbackMessage;
        public bool isPositive;
    }

    public List<Feedback> feedback = new List<Feedback>();

    public GameObject content;
    public GameObject feedbackMessageHolder;
    public TextMeshProUGUI feedbackMessage;
    public GameObject positiveImage;
    public GameObject negativeImage;

    public static UIPanelFeedback Instance;

    /// <summary>
    /// True from taking a message off the list until EndShowingFeedback runs; while it is set, new
    /// messages only wait in the list.
    /// </summary>
    private bool showingFeedback;

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public new void Show(float _time = 0.4f, float _delay = 0, Ease _ease = Ease.OutBack)
    {
        base.Show(_time, _delay, _ease, false);
    }

    public new void Hide(float _time = 0.35f, float _delay = 0, Ease _ease = Ease.InBack)
    {
        base.Hide(_time, _delay, _ease, true);
    }

    /// <summary>
    /// _isPositive defaults to false, so a message shows the negative icon unless the caller flags
    /// it positive.
    /// </summary>
    public void ShowFeedback(string _feedbackMessage, bool _isPositive = false)
    {
        Feedback newFeedback = new Feedback();
        newFeedback.feedbackMessage = _feedbackMessage;
        newFeedback.isPositive = _isPositive;

        feedback.Add(newFeedback);

        ShowNextFeedback();
    }

    private void ShowNextFeedback()
    {
        if (!showingFeedback)
        {
            if (feedback.Count > 0)
            {
                showingFeedback = true;
                // Index 0 holds the oldest queued message, so messages are shown first in, first
                // out.
                Feedback nextFeedback = feedback[0];
                feedback.Remove(nextFeedback);


                positiveImage.SetActive(nextFeedback.isPositive);
                negativeImage.SetActive(!nextFeedback.isPositive);

                feedbackMessage.text = nextFeedback.feedbackMessage;

                float time = 2f;
                Show();

                // GetOrAddComponent adds a LayoutElement to each icon if it lacks one. Both are
                // switched off here and back on 0.01 s later.
                positiveImage.gameObject.GetOrAddComponent<LayoutElement>().enabled = false;
                negativeImage.gameObject.GetOrAddComponent<LayoutElement>().enabled = false;

                DOVirtual.DelayedCall(0.01f, delegate ()
                {
                    positiveImage.gameObject.GetOrAddComponent<LayoutElement>().enabled = true;
                    negativeImage.gameObject.GetOrAddComponent<LayoutElement>().enabled = true;
                });

                // Example timeline from Show at 0 s: Hide is called at 2.4 s (0.4 s show plus 2
                // s), and EndShowingFeedback runs at 2.75 s, after the 0.35 s hide.
                DOVirtual.DelayedCall(0.4f + time, delegate ()
                {
                    Hide();

                    DOVirtual.DelayedCall(0.35f, delegate ()
                    {
                        EndShowingFeedback();
                    });
                });
            }
        }
    }

    /// <summary>
    /// Ends each message's timer chain. With messages left it starts the next one, which shows the
    /// panel again; with none left it calls Hide.
    /// </summary>
    public void EndShowingFeedback()
    {
        showingFeedback = false;

        if (feedback.Count > 0)
        {
            ShowNextFeedback();
        }
        else
        {
            Hide();
        }
    }
}

/*
 * Quick reference of every hand pattern from HandManager, grouped under type headers, from which
 * the player picks a target hand. Show opens the panel and, once the open tween plus 0.2 seconds
 * has passed, builds the list; the handsInited flag keeps any later open from building it again.
 * Picking an entry goes through UpdateQuickHand, which fills the detail texts, hands them to the
 * gameplay panel and flips the close button between its X and check icons. Closing during the
 * Charleston also casts the local player's review-complete vote.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class UIPanelHands : UIPanel
{
    public static UIPanelHands Instance;

    public RectTransform handContainer;
    public GameObject quickHandPrefab;
    public GameObject closeIconCheck;
    public GameObject closeIconX;
    public GameObject quickHandInstructions;

	public TextMeshProUGUI quickHandShortDescription;
	public TextMeshProUGUI quickHandLongDescription;
    public TextMeshProUGUI quickHandPointsDescription;
    public TextMeshProUGUI quickHandNameDescription;

    public GameObject handTypeHeaderTextPrefab;

    /// <summary>
    /// Set before the list is built and never reset here, so the hand list is created once and kept
    /// across later opens.
    /// </summary>
    bool handsInited;

    public GameObject playMarkerHolder;
    public EnergyBar playMarkerEnergyBar;

    //==============================================================================================
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    //==============================================================================================
    //
    // Lets get some stuffs done...
    //
    //==============================================================================================
    public void Show(float _time = 0.4f, float _delay = 0.0f, Ease _ease = Ease.OutBack)
    {
        base.Show(_time, _delay, _ease, false);
        AudioController.Play("DragStone-In");

        // Waits for the open tween to finish, for example 1.2 seconds after Show(1.0f); the open
        // check skips building if the panel was closed in the meantime.
        DOVirtual.DelayedCall(_time + _delay + 0.2f, () => {
            if (open == true && handsInited == false)
            {
                PopulateHands();
            }
        });
    }

    public void Hide(float _time = 0.35f, float _delay = 0.0f, Ease _ease = Ease.InBack)
    {
        base.Hide(_time, _delay, _ease, true);
        AudioController.Play("DragStone-Out");
    }

    public void ShowForHandsReview()
    {
        Show(1.0f);
        UpdatePlayMarkerValue(1.0f);

        // X while no target hand is chosen, check once one is; UpdateQuickHand refreshes the same
        // pair.
        closeIconX.SetActive(!UIManagerMain.Instance.panelGameplay.targetHandBeenSet);
        closeIconCheck.SetActive(UIManagerMain.Instance.panelGameplay.targetHandBeenSet);
    }

    public void ShowHideReviewHandsTimer(bool _show = false)
    {
        playMarkerHolder.SetActive(_show);
    }

    public void UpdatePlayMarkerValue(float _percent = 1.0f)
    {
        // Inverts the fraction to a 0 to 100 value, truncating: 1.0 gives 0, 0.25 gives 75, 0.333
        // gives 67. Nothing clamps it, so 1.5 would give -50.
        playMarkerEnergyBar.SetValueCurrent(100 - (int)(_percent * 100));
    }

    public void OnCloseButton()
    {
        Hide();

        // In any other game state closing only hides the panel.
        if (GameManager.Instance.gameState == GameState.Charleston)
        {
			CharlestonManager.Instance.SubmitHandsReviewCompleteVote(PlayerManager.Instance.localPlayer, true, true);
        }
    }

    public void PopulateHands()
    {
        if (handsInited == true)
        {
            return;
        }

        handsInited = true;

        quickHandInstructions.SetActive(true);
        quickHandNameDescription.gameObject.SetActive(false);
        quickHandPointsDescription.gameObject.SetActive(false);
        quickHandShortDescription.gameObject.SetActive(false);
        quickHandLongDescription.gameObject.SetActive(false);

        // Compared with each item's type, and a header is added only when they differ, so the
        // hands need to arrive grouped by type, or a type that reappears later gets a second
        // header.
        HandType currentTypeToSortBy = HandType.WindsDragons;
        // Counts every cell added to the container, whether header, spacer or hand;
        // headerArtCounter starts at -1 so the first header uses art 0.
        int counter = 0;
        int headerArtCounter = -1;

        foreach (Hand item in HandManager.Instance.hands)
        {
            if (currentTypeToSortBy != item.handType)
            {
                if (counter > 0)
                {
                    // Pads the finished group up to a multiple of 3 cells before the next header:
                    // a count of 7 gives 2 spacers, reaching 9, while a count of 9 gives 3, which
                    // is reset to 0.
                    int spacersNeeded = 3 - (counter % 3);
                    if (spacersNeeded == 3)
                    {
                        spacersNeeded = 0;
                    }

                    for (int i = 0; i < spacersNeeded; i++)
                    {
                        // An empty object with only a RectTransform fills one cell with nothing
                        // drawn.
                        GameObject go = new GameObject();
                        go.AddComponent<RectTransform>();
                        go.transform.SetParent(handContainer);
                        // Reset after parenting, since SetParent keeps the world scale by default
                        // and the local scale would otherwise absorb the parent's scale.
                        go.transform.localScale = Vector3.one;
                        counter++;
                    }
                }

                currentTypeToSortBy = item.handType;

                GameObject headerText = Instantiate(handTypeHeaderTextPrefab);
                headerText.transform.SetParent(handContainer);
                headerText.transform.localScale = Vector3.one;

                // A type without a case below gets an empty header.
                string _tempHeaderText = string.Empty;

                switch (currentTypeToSortBy)
                {
                    case HandType.Chows:
                    _tempHeaderText = "Chows<br>(Sequence of 3)";
                    break;

                    case HandType.Dates:
                    _tempHeaderText = "Dates";
                    break;

                    case HandType.Flowers:
                    _tempHeaderText = "Flowers";
                    break;

                    case HandType.OnesNines:
                    _tempHeaderText = "1's & 9's";
                    break;

                    case HandType.OneThreeFiveSevenNine:
                    _tempHeaderText = "1-3-5-7-9";
                    break;

                    case HandType.Pairs:
                    _tempHeaderText = "Pairs";
                    break;

                    case HandType.Pungs:
                    _tempHeaderText = "Pungs<br>(3 of a Kind)";
                    break;

                    case HandType.Sequence:
                    _tempHeaderText = "Sequence";
                    break;

                    case HandType.TwoFourSixEight:
                    _tempHeaderText = "2-4-6-8";
                    break;

                    case HandType.WindsDragons:
                    _tempHeaderText = "Winds & Dragons";
                    break;
                }

                QuickHandHeader qhh = headerText.GetComponent<QuickHandHeader>();

                // Cycles through the header art: with 3 art objects the headers get 0, 1, 2, 0, 1
                // and so on.
                if (headerArtCounter < qhh.headerArtObjs.Count - 1)
                {
                    headerArtCounter++;
                }
                else
                {
                    headerArtCounter = 0;
                }

                qhh.InitQuickHandHeader(_tempHeaderText, headerArtCounter);
                counter++;
            };

            GameObject _go = Instantiate(quickHandPrefab);
            _go.transform.SetParent(handContainer);
            _go.transform.localScale = Vector3.one;

            QuickHand qh = _go.GetComponent<QuickHand>();
            string _numAndName = item.handNumber.ToString() + ". " + item.handName;
            qh.InitQuickHand(item.handNumber, _numAndName, item.handShortDescription, item.handLongDescription, item.points, item.isExposed);
            counter++;
        }
    }

    /// <summary>
    /// Runs when an entry is picked: swaps the instructions for the detail texts, copied straight
    /// from that entry's own text components, then passes them on as the new target hand.
    /// </summary>
    public void UpdateQuickHand(QuickHand _quickHand)
    {
        quickHandInstructions.SetActive(false);
        quickHandNameDescription.gameObject.SetActive(true);
        quickHandPointsDescription.gameObject.SetActive(true);
        quickHandShortDescription.gameObject.SetActive(true);
        quickHandLongDescription.gameObject.SetActive(true);

        quickHandNameDescription.text = _quickHand.nameAndNumber.text;
        quickHandPointsDescription.text = _quickHand.quickHandPointsDescription.text;
        quickHandShortDescription.text = _quickHand.shortDescription.text;
        quickHandLongDescription.text = _quickHand.longDescription.text;

		UIManagerMain.Instance.panelGameplay.SetTargetHand(_quickHand.handNumber, string.Empty, quickHandNameDescription.text, quickHandPointsDescription.text, quickHandShortDescription.text, quickHandLongDescription.text);

        // Read after SetTargetHand so the icons match the flag as that call leaves it.
        closeIconX.SetActive(!UIManagerMain.Instance.panelGameplay.targetHandBeenSet);
        closeIconCheck.SetActive(UIManagerMain.Instance.panelGameplay.targetHandBeenSet);
    }
}

/*
 * Plays the end-of-round sequence and then the play-again prompt. SetWinner or SetWallGame
 * prepares the view. On the winner path, the winning hand is laid out, Show waits 2.5 s, the
 * winner feather flies to the winner's player button, the modal appears, and the players are then
 * taken one at a time through AwardPointsFromOnePlayerAtATime. On the wall-game path, the message
 * is shown for 2 s instead. Both paths end in ShowPlayAgainBtns, which in multiplayer starts a 120
 * s timer; when it runs out and not every player has decided, the master client submits "no" for
 * every player.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A titled score change with a type and an integer value, filled in through the constructor.
/// </summary>
public class EndGameScoreOperation
{
    public string operationTitle;
    public OperationType operationType;
    public int value;

    public EndGameScoreOperation(string _operationTitle, OperationType _operationType, int _value)
    {
        operationTitle = _operationTitle;
        operationType = _operationType;
        value = _value;
    }
}

public class UIPanelEndGame : UIPanel
{
    #region VARIABLES

    public static UIPanelEndGame Instance;
    public GameObject contentModal;
    /// <summary>
    /// Cached by InitUI; the other methods expect InitUI to have run first.
    /// </summary>
    private RectTransform contentModalRT;
    private CanvasGroup contentModalCG;
    public TextMeshProUGUI header;
    public TextMeshProUGUI instructionsText;
    public GameObject playAgainButtons;
    public GameObject celebrationParticles;
    public GameObject winnerFeatherGround;
    /// <summary>
    /// Cached in SetWinner and used by AwardWinnerFeather, so the feather animation needs SetWinner
    /// to have run first.
    /// </summary>
    private CanvasGroup winnerFeatherGroundCG;
    public GameObject winnerFeather;
    private RectTransform winnerFeatherRT;
    private CanvasGroup winnerFeatherCG;
    public GameObject playMarkerHolder;
    public EnergyBar playMarkerEnergyBar;
    public GameObject winnerTilesContainer;

    public Tile[] winnerTiles;

    public UIScoreOperation[] uiScoreOperationElements;
    /// <summary>
    /// Decides whether Show schedules the feather animation; SetWinner sets it and SetWallGame
    /// clears it.
    /// </summary>
    private bool showWinnerAnim;
    /// <summary>
    /// Index into PlayerManager.players of the player whose score operations are playing; it is set
    /// to -1 just before the first step.
    /// </summary>
    private int currentPlayerGivingPointsIndex;
    private float contentAnimTime = .5f;

    private Vector3 contentScaleHidden = new Vector3(0.8f, 0.8f, 0.8f);
    private Vector3 contentScaleVisible = Vector3.one;
    /// <summary>
    /// Tweened from 0 to 100 over the play-again wait; it drives the energy bar.
    /// </summary>
    private float playAgainTimerFill;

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

    private void InitUI()
    {
        // Resets the modal to hidden, transparent and scaled to .8 with every sub-element off, so
        // both end-game variants start from the same state.
        contentModalRT = contentModal.GetOrAddComponent<RectTransform>();
        contentModalCG = contentModal.GetOrAddComponent<CanvasGroup>();
        contentModal.SetActive(false);
        contentModalCG.DOFade(0, 0);
        contentModalRT.DOScale(contentScaleHidden, 0);
        playMarkerHolder.SetActive(false);
        header.gameObject.SetActive(false);
        instructionsText.gameObject.SetActive(false);
        playAgainButtons.SetActive(false);
        celebrationParticles.SetActive(false);
        winnerFeatherGround.SetActive(false);
        winnerFeather.SetActive(false);
    }

    public void Show(float _time = .4f, float _delay = 0, Ease _ease = Ease.OutBack)
    {
        base.Show(_time, _delay, _ease, false);
        // Only the winner path schedules AwardWinnerFeather, 2.5 s after showing; the call ignores
        // time scale.
        if (showWinnerAnim)
            DOVirtual.DelayedCall(2.5f,
                () =>
                {
                    AwardWinnerFeather();
                }, true);
    }

    public void Hide(float _time = .35f, float _delay = 0, Ease _ease = Ease.InBack)
    {
        base.Hide(_time, _delay, _ease, true);
        celebrationParticles.SetActive(false);
    }

    #endregion Animations

    public void SetWinner(Player _winningPlayer)
    {
        showWinnerAnim = true;
        for (var i = 0; i < winnerTiles.Length; i++)
        {
            // Tiles start at zero scale and are popped in by the staggered tweens below.
            winnerTiles[i].GetComponent<RectTransform>().localScale = Vector3.zero;
        }

        InitUI();
        header.text = "Mah Jongg!";
        instructionsText.text = _winningPlayer.playerName + " won with the hand\n''" + _winningPlayer.winningHand.handName + "''.";
        winnerFeatherGround.SetActive(true);
        winnerFeather.SetActive(true);
        celebrationParticles.SetActive(true);
        winnerFeatherGroundCG = winnerFeatherGround.GetOrAddComponent<CanvasGroup>();
        winnerFeatherGroundCG.DOFade(1, 0);
        winnerFeatherRT = winnerFeather.GetOrAddComponent<RectTransform>();
        winnerFeatherCG = winnerFeather.GetOrAddComponent<CanvasGroup>();
        winnerFeatherRT.DOScale(Vector3.one, 0);
        winnerFeatherRT.DOAnchorPos(new Vector2(0, 30), 0);
        winnerFeatherCG.DOFade(1, 0);
        winnerTilesContainer.SetActive(true);

        var tileset = new List<Tile>();
        // Combines the rack tiles and the set tiles, then sorts them by suit and then by value so
        // the hand reads in order.
        tileset.AddRange(_winningPlayer.rack.tiles);
        if (_winningPlayer.rack.setTiles.Count > 0)
        {
            tileset.AddRange(_winningPlayer.rack.setTiles);
        }

        tileset = tileset.OrderBy(tile => tile.suit).ThenBy(tile => tile.value).ToList();
        // Loops over tileset.Count, so winnerTiles needs at least as many entries as the winner's
        // combined tiles.
        for (var i = 0; i < tileset.Count; i++)
        {
            winnerTiles[i].DuplicateVisuals(tileset[i], false);
            // Each tile grows to scale 9 after a delay of 4 + .25 × index seconds; e.g. index 2
            // starts at 4.5 s.
            winnerTiles[i].GetComponent<RectTransform>().DOScale(new Vector3(9, 9, 9), .5f).SetEase(Ease.OutElastic).SetDelay(4 + .25f * i);
        }

        // Show is called after showWinnerAnim is set, so the feather callback gets scheduled.
        Show(.4f, 0, Ease.OutBack);
    }

    private void AwardWinnerFeather()
    {
        var playerButtonRT = PlayerManager.Instance.winner.playerButton.GetComponent<RectTransform>();
        Vector2 targetPos = playerButtonRT.anchoredPosition;
        // Offsets the target from the player's button: 80 to the right for top or bottom buttons,
        // 100 down for left or right buttons. Any other value leaves the button's own position.
        switch (PlayerManager.Instance.winner.playerButton.screenPositionWhilePlaying)
        {
            case ScreenPosition.Top:
            case ScreenPosition.Bottom:
                targetPos.x += 80;
                break;
            case ScreenPosition.Left:
            case ScreenPosition.Right:
                targetPos.y -= 100;
                break;
        }

        var animTime = 1f;
        winnerFeatherRT.DOScale(new Vector3(.25f, .25f, .25f), animTime).SetEase(Ease.InOutQuad);
        winnerFeatherRT.DOAnchorPos(targetPos, animTime).SetEase(Ease.InOutQuad);
        winnerFeatherGroundCG.DOFade(0, animTime).OnComplete(() =>
        {
            winnerFeatherGround.SetActive(false);
        });
        // After the 1 s flight the modal appears. Two seconds later scoring begins at index -1, so
        // the first increment lands on player 0.
        DOVirtual.DelayedCall(animTime, () => {
            contentModal.SetActive(true);
            header.gameObject.SetActive(true);
            instructionsText.gameObject.SetActive(true);
            contentModalRT.DOScale(Vector3.one, contentAnimTime).SetEase(Ease.OutBack);
            contentModalCG.DOFade(1, contentAnimTime);

            DOVirtual.DelayedCall(2f, ()=> {
                currentPlayerGivingPointsIndex = -1;
                AwardPointsFromOnePlayerAtATime();
            }, true);

        }, true);
    }

    public void AwardPointsFromOnePlayerAtATime()
    {
        // Each call moves on by one player. A player with queued operations starts that sequence
        // and ends the chain here, so the next step has to come from a later call to this method.
        currentPlayerGivingPointsIndex++;
        // After the last player, the modal fades out and the play-again prompt follows
        // contentAnimTime + .2 s later, e.g. .5 + .2 = .7 s.
        if (currentPlayerGivingPointsIndex == PlayerManager.Instance.players.Length)
        {
            DOVirtual.DelayedCall(.5f, () =>
            {
                winnerTilesContainer.SetActive(false);
                contentModalCG.DOFade(0, contentAnimTime);
                contentModalRT.DOScale(contentScaleHidden, contentAnimTime).SetEase(Ease.InBack);
                DOVirtual.DelayedCall(contentAnimTime + .2f, () => { ShowPlayAgainBtns(); }, true);
            }, true);
        }
        else
        {
            var currentPlayer = PlayerManager.Instance.players[currentPlayerGivingPointsIndex];
            if (currentPlayer.uiScoreOperationElement.queuedOperations.Count > 0)
            {
                currentPlayer.uiScoreOperationElement.InitOperationsSequence();
            }
            else
            {
                // A player with nothing queued is skipped by calling straight on to the next
                // index.
                AwardPointsFromOnePlayerAtATime();
            }
        }
    }

    public void SetWallGame()
    {
        showWinnerAnim = false;
        InitUI();

        header.text = "Wall Game";
        instructionsText.text = "All tiles have been dealt and no one made Mah Jongg.";
        header.gameObject.SetActive(true);
        instructionsText.gameObject.SetActive(true);
        contentModal.SetActive(true);
        contentModalCG.DOFade(1, 0);
        contentModalRT.DOScale(contentScaleVisible, 0);
        winnerTilesContainer.SetActive(false);
        Show();

        // The wall-game message stays for 2 s before it gives way to the play-again prompt.
        DOVirtual.DelayedCall(2f, () =>
        {
            contentModalCG.DOFade(0, contentAnimTime);
            contentModalRT.DOScale(contentScaleHidden, contentAnimTime).SetEase(Ease.InBack);
            DOVirtual.DelayedCall(contentAnimTime + .2f, () => { ShowPlayAgainBtns(); }, true);
        }, true);
    }

    private void ShowPlayAgainBtns()
    {
        header.text = "Play Again";
        instructionsText.text = "Would you like to play another round?";
        header.gameObject.SetActive(true);
        instructionsText.gameObject.SetActive(true);
        playAgainButtons.SetActive(true);
        winnerTilesContainer.SetActive(false);
        // Only in multiplayer are the play marker shown and the 120 s countdown started.
        if (!GlobalSettings.isSingleplayer)
        {
            playMarkerHolder.SetActive(true);
            StartPlayAgainTimer(120);
        }

        contentModalCG.DOFade(1, contentAnimTime);
        contentModalRT.DOScale(contentScaleVisible, contentAnimTime).SetEase(Ease.OutBack);
    }

    #region UI FUNCTIONS

    public void OnPlayAgainButton()
    {
        if (!GlobalSettings.isSingleplayer)
        {
            header.text = "Play Again";
            instructionsText.text = "Waiting for other player(s)";
            playAgainButtons.SetActive(false);
        }
        // In multiplayer the buttons hide and a waiting message shows; in single player the call
        // goes straight to GameManager.
        GameManager.Instance.PlayAgain(PlayerManager.Instance.localPlayer, true, true);
    }

    public void OnDontPlayAgainButton()
    {
        GameManager.Instance.PlayAgain(PlayerManager.Instance.localPlayer, false, true);
    }

    #endregion UI FUNCTIONS
    
    private void StartPlayAgainTimer(float _timeToWait)
    {
        playAgainTimerFill = 0;
        // Tweens playAgainTimerFill from 0 to 100 over _timeToWait seconds, e.g. 120, refreshing
        // the bar on each update and checking decisions at the end.
        DOTween.To(() => playAgainTimerFill, x => playAgainTimerFill = x, 100, _timeToWait).OnUpdate(
            UpdateTimer
        ).OnComplete(CheckIfAllPlayersDecided);
    }

    private void UpdateTimer()
    {
        // The bar shows the whole-number part, e.g. 57.9 shows as 57.
        playMarkerEnergyBar.SetValueCurrent(Mathf.FloorToInt(playAgainTimerFill));
    }

    private void CheckIfAllPlayersDecided()
    {
        var playedDecided = GameManager.Instance.CheckIfPlayersDecidedOnPlayAgain();
        // Only the master client forces the result, so the "no" calls are sent once, for every
        // player, including those who had already chosen.
        if (!playedDecided && PhotonNetwork.isMasterClient)
        {
            foreach (Player player in PlayerManager.Instance.players)
            {
                GameManager.Instance.PlayAgain(player, false, true);
            }
        }
    }
}

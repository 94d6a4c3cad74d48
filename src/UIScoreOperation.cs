/*
 * Plays one player's end-of-game tally. Queued score operations run in order, and each tweens a
 * running total to the sum or product of the operation value, while the owner's seat shows their
 * points plus that total. After the last operation, the row moves to just above the winner's
 * player button and fades out. The total is then added to the winner's points, and the end-game
 * panel is told to award the next player. InitButton must run first because it captures the
 * RectTransform, CanvasGroup and start position. Operations are then added with
 * QueueScoreOperation and started with InitOperationsSequence.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;
using TMPro;

public class UIScoreOperation : MonoBehaviour
{
    //endgame person tally section
    public ScreenPosition screenPosition;

    public TextMeshProUGUI operationTitleText;

    public TextMeshProUGUI runningTotalText;

    public Player owner;

    public List<EndGameScoreOperation> queuedOperations = new List<EndGameScoreOperation>();

    private int runningTotal;
    private int targetValue;

    private bool showing;

    private Vector2 initialPosition;
    private RectTransform rect;

    private CanvasGroup CG;
    /// <summary>
    /// Makes sure InitButton records the start position only once.
    /// </summary>
    private bool initiated;

    public void InitButton()
    {
        if(!initiated)
        {
            rect = ComponentUtils.GetOrAddComponent<RectTransform>(this.gameObject);
            CG = ComponentUtils.GetOrAddComponent<CanvasGroup>(this.gameObject);

            initialPosition = rect.anchoredPosition;

            initiated = true;

            operationTitleText.text = "";
            runningTotalText.text = "";

            // A zero-length fade hides the row at once, and it stays inactive until a sequence
            // starts.
            CG.DOFade(0, 0);
            this.gameObject.SetActive(false);
        }
    }

    public void QueueScoreOperation(EndGameScoreOperation _scoreOperation)
    {
        queuedOperations.Add(_scoreOperation);
    }

    public void InitOperationsSequence()
    {
        // With an empty queue the row stays hidden and the end-game panel is never called from
        // here.
        if(queuedOperations.Count == 0)
        {
            return;
        }

        // The total restarts at 0. For example, add 5 and then multiply by 2 gives 0 to 5 to 10,
        // but a multiplication that comes first gives 0.
        runningTotal = 0;
        targetValue = 0;

        //first we need to fade in the add1points row
        this.gameObject.SetActive(true);

        CG.DOFade(1, 0.5f).OnComplete(() => 
        {
            ShowNextOperation();
        });
    }

    void ShowNextOperation()
    {
        if(queuedOperations.Count > 0)
        {
            // Each operation starts again from the recorded start position.
            rect.anchoredPosition = initialPosition;
            rect.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f),0.5f, 1, 1f);

            showing = true;

            EndGameScoreOperation _operation = queuedOperations[0];
            operationTitleText.text = _operation.operationTitle;

            if(_operation.operationType == OperationType.Addition)
            {
                targetValue = runningTotal + _operation.value;
            }
            else if(_operation.operationType == OperationType.Multiplication)
            {
                targetValue = runningTotal * _operation.value;
            }

            // Tweens the integer total over 0.5 seconds through a getter and a setter, refreshing
            // the text on every update.
            DOTween.To(() => runningTotal, x => runningTotal = x, targetValue, 0.5f).OnUpdate(OperationAnimUpdate).OnComplete(OperationAnimComplete);
        }
    }

    void OperationAnimUpdate()
    {
        runningTotalText.text = runningTotal.ToString();
        // The seat shows the stored points plus the running total, so the gain appears while it
        // counts up.
        owner.seat.UpdateScoreText(owner.GetPoints() + runningTotal);
    }

    void OperationAnimComplete()
    {
        // The operation is removed only after its tween ends, so ShowNextOperation always reads
        // the current operation at index 0.
        queuedOperations.RemoveAt(0);

        // The pause between operations lasts 1 second of unscaled time.
        DOVirtual.DelayedCall(1f,() => { 
            if(queuedOperations.Count == 0){
                AnimTalliedPointsToWinnerBadge(0);
            }
            else{
                ShowNextOperation();
            }
         }, true);
    }

    public void AnimTalliedPointsToWinnerBadge(float _delay)
    {
        operationTitleText.text = "";

        runningTotal = runningTotal * -1; //make the points negative, they are being removed from PlayFab

        runningTotalText.text = "+" + runningTotal.ToString();

        //this sequence will be visible from the top level game that the winner is receiving points

        Vector2 pointEndPosition = PlayerManager.Instance.winner.playerButton.GetComponent<RectTransform>().anchoredPosition;
        pointEndPosition.y += 30f; //point just above the avatar

        // After the 1 second move, EndPointsToWinnerAnim fades the row out and awards the points.
        rect.DOAnchorPos(pointEndPosition, 1f, false).SetDelay(_delay).SetEase(Ease.InOutQuad).OnComplete(EndPointsToWinnerAnim);
    }

    public void EndPointsToWinnerAnim()
    {
        CG.DOFade(0, 0.5f).OnComplete(() =>
        {
            //remove our added text from the score operation
            runningTotalText.text = "";

            //add them to the points of the winner
            PlayerManager.Instance.winner.playFabPointsWon += runningTotal;

            //update the score text
            PlayerManager.Instance.winner.seat.UpdateScoreText(PlayerManager.Instance.winner.GetPoints());

            // Control goes back to the end-game panel, which moves on to the next player.
            UIManagerMain.Instance.panelEndGame.AwardPointsFromOnePlayerAtATime();
        });
    }
}

/*
 * Runs dice rolls for a player: a human gets a physical throw of the twelve-sided dice, and its
 * face comes back through OnDiceResult, while NPCs, forced throws and disconnected players get a
 * random roll from the master or singleplayer client. Results go to PlayerManager or DeckManager
 * according to GameManager's state, and the thrower stays hidden except during a throw.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DiceMaster;
using DG.Tweening;

public class DiceThrower : MonoBehaviour
{
    public Dice dice;
    public int diceResult;
	public Transform diceInitialPosition;

	Spinner spinner;

	int diceSideCount = 12;

	void Awake()
	{
		if (dice != null) {
			spinner = dice.GetComponent<Spinner> ();
		}
		gameObject.SetActive (false);
	}
	
	public void ThrowDice(Player _playerThrowingDice, bool forceDiceThrow = false)
	{
		dice.onShowNumber = OnDiceResult;

		if (_playerThrowingDice.isNpc || forceDiceThrow || _playerThrowingDice.disconnectedFromMultiplayer) {
			ThrowDiceNpc (_playerThrowingDice);
		} else {
			// -1 marks a roll whose face has not arrived yet.
			diceResult = -1;

			dice.transform.position = diceInitialPosition.position;
			dice.gameObject.SetActive (true);

			gameObject.SetActive (true);

			spinner.Trigger (null);
		}
	}

	public void HideDice()
	{
		if (dice != null) {
			dice.transform.DOScale (Vector3.zero, 0.2f).SetEase (Ease.InBack).OnComplete (() => {
				dice.transform.DOKill ();
				dice.gameObject.SetActive (false);
				gameObject.SetActive (false);
			});
		} else {
			gameObject.SetActive (false);
		}
	}

	public void OnDiceResult(int _face)
	{
		diceResult = _face;
		// Clamping keeps faces inside 1 to 12, so 15 becomes 12; in the wall-break state the value
		// is then doubled, so a 7 reaches DeckManager as 14.
		diceResult = Mathf.Clamp (diceResult, 1, diceSideCount);

		if (GameManager.Instance.gameState == GameState.DiceRollSeatPositioning) {
			PlayerManager.Instance.ReceivedRollResult (PlayerManager.Instance.localPlayer, diceResult);
		} else if (GameManager.Instance.gameState == GameState.DiceRollWallBreak) {
			DeckManager.Instance.ReceivedWallBreakRoll (diceResult * 2);
		}
	}

	private void ThrowDiceNpc(Player _playerThrowingDice)
	{
		// Only the master or singleplayer client rolls here, so other multiplayer clients report
		// nothing for these players.
		if (GlobalSettings.isSingleplayer || PhotonNetwork.isMasterClient) {
			// The integer Range excludes its upper bound, so this yields 1 to 12.
			int roll = UnityEngine.Random.Range(1, diceSideCount + 1);

			PlayerManager.Instance.ReceivedRollResult (_playerThrowingDice, roll);
		}
	}

	public void SetDice (GameObject _diceGameObject)
	{
		if (PhotonNetwork.isMasterClient || GlobalSettings.isSingleplayer) {
			dice = _diceGameObject.GetComponent<DiceMaster.Dice> ();
			spinner = _diceGameObject.GetComponent<DiceMaster.Spinner> ();
		}
		_diceGameObject.transform.SetParent (transform);
	}
}

/*
 * Drives one player's seat button, which shows a name, avatar, a status badge, a turn-timer fill,
 * a disconnect marker and a steal-joker button. The badge's color and text report turns, rolls,
 * votes and passes. InitButton must run first, because it caches the RectTransform and timer Image
 * that later moves and timer updates use, and it resets the seat to an open state. SetButtonOwner
 * then links the button and its Player in both directions. Turn, game-over and result calls reach
 * the badge through scaleStatusHolder, which punches the holder's scale and fades the indicator to
 * its new color.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class UIButtonPlayer : MonoBehaviour
{
	public Player owner;
	public TextMeshProUGUI playerName;
	public Image profilePic;
	public Image statusHolder;
	public Image statusIndicator;
	public TextMeshProUGUI statusText;
	public GameObject stealJokerButton;
	public GameObject playMarkerTimer;
	private Image playMarkerTimerImg;

	public GameObject connectedTextGO;
	public GameObject connectedColorizer;

	[HideInInspector]
	public SeatPosition initialSeatPosition;

	[HideInInspector]
	public SeatPosition seatPositionWhilePlaying;

	[HideInInspector]
	public ScreenPosition screenPositionWhilePlaying;

	private Vector3 gameplayPosition;

	private RectTransform rect;

	private bool jokerShowing;

	/// <summary>
	/// Zero means "not yet recorded": the first InitButton stores the layout position, and later
	/// calls move the button back to it after gameplay has moved it.
	/// </summary>
	private Vector3 initialPosition = Vector3.zero;
	/// <summary>
	/// Added to the holder's scale and then taken away again, so a holder at scale 1 grows to 1.7
	/// and returns to 1.
	/// </summary>
	private float punchScaleSize = 0.7f;
	//==============================
	/// GAME EVENT SUBSCRIPTIONS ////
	//==============================
	private void OnEnable()
	{
		PlayerManager.OnStartNewTurnEvent += OnStartNewTurn;
		GameManager.OnGameOverEvent += OnGameOver;
	}
	private void OnDisable()
	{
		PlayerManager.OnStartNewTurnEvent -= OnStartNewTurn;
		GameManager.OnGameOverEvent -= OnGameOver;

	}
	/// <summary>
	/// The owner's badge turns positive. Every other badge drops to neutral, but only if it isn't
	/// neutral already, which spares buttons with nothing to change the tick sound and the punch.
	/// </summary>
	private void OnStartNewTurn(Player _newPlayersTurn)
	{
		if (_newPlayersTurn == owner)
		{
			scaleStatusHolder(CONST.POSITIVE_COLOR);
		}
		else if (statusIndicator.color != CONST.NEUTRAL_COLOR)
		{
			scaleStatusHolder(CONST.NEUTRAL_COLOR);

		}
	}
	private void OnGameOver() 
	{
		if(statusIndicator.color != CONST.NEUTRAL_COLOR)
		{
			scaleStatusHolder(CONST.NEUTRAL_COLOR);
		}
	}
	//MENU: INIT PLAYER BUTTON
	public void InitButton()
	{
		rect = GetComponent<RectTransform>();

		if (initialPosition == Vector3.zero)
		{
			initialPosition = rect.anchoredPosition;
		}
		else
		{
			rect.anchoredPosition = initialPosition;
		}

		statusText.text = "?";
		playerName.text = "Open Seat";

		owner = null;

		SetStatusIndicatorColor(CONST.NEUTRAL_COLOR);
		gameObject.SetActive(true);
		playerName.gameObject.SetActive(true);
		SetAvatarImage("openseat");

		stealJokerButton.GetOrAddComponent<UIMenuNavButton>().HideImmediate();
		playMarkerTimerImg = playMarkerTimer.GetOrAddComponent<Image>();
		// An empty fill means the turn timer shows nothing until UpdatePlayMarkerValue runs.
		playMarkerTimerImg.fillAmount = 0;

		jokerShowing = false;

		SetDisconnectIndicator(false);

	}
	//MENU: SETUP PLAYER BUTTON
	public void SetButtonOwner(Player _player)
	{
		owner = _player;
		playerName.text = owner.playerName;
		owner.playerButton = this;
	}

	//GAMEPLAY: SHOW RESULT OF PLAY AGAIN
	public void ShowPlayAgainStatusResult(Color _color)
	{
		scaleStatusHolder(_color);
	}

	//GAMEPLAY: SHOW RESULT OF ROLL
	public void ShowRollResult(int _roll)
	{
		statusText.text = _roll.ToString();
		scaleStatusHolder(CONST.POSITIVE_COLOR);
	}

	//GAMEPLAY SHOW RESULT OF VOTE
	public void ShowVoteResultStatus(bool _votedYes = false)
	{
		if (_votedYes)
		{
			scaleStatusHolder(CONST.POSITIVE_COLOR);
		}
		else
		{
			scaleStatusHolder(CONST.NEGATIVE_COLOR);
		}
	}

	//GAMEPLAY SHOW RESULT OF COURTESY PASS
	public void ShowCourtesyPassResult(int _passCount)
	{
		statusText.text = _passCount.ToString();

		scaleStatusHolder(CONST.NEUTRAL_COLOR);

	}

	//GAMEPLAY: SET SEAT POSITION
	public void SetSeatPosition(SeatPosition _seatPosition)
	{
		// Shows only the first character of the seat's enum name as the badge text.
		statusText.text = _seatPosition.ToString()[0].ToString();
		seatPositionWhilePlaying = _seatPosition;
		scaleStatusHolder(CONST.NEUTRAL_COLOR);
	}

	//GAMEPLAY: SCALE UP STATUS HOLDER OBJ
	private void scaleStatusHolder(Color _color)
	{
		//STEP 1: KILL ALL ACTIVE RECT TWEENS
		statusIndicator.DOKill();
		// Stops any color fade still running on the indicator so it can't overwrite the white
		// flash. The holder's scale tweens are left running; because they are blendable,
		// overlapping punches add up and each one still removes exactly what it added.
		statusIndicator.transform.DOKill();

		//STEP 2: UPDATE THE INDICATOR TO TEMPORARY WHITE
		SetStatusIndicatorColor(Color.white);

		//STEP 3: PLAY SFX
		AudioController.Play("Tick-1");

		//STEP 4: SCALE UP STATUS HOLDER OBJECT
		statusHolder.transform.DOBlendableScaleBy(new Vector3(punchScaleSize, punchScaleSize, punchScaleSize), 0.1f).SetEase(Ease.InQuad);

		//STEP 5: SCALE DOWN STATUS HOLDER OBJECT AFTER DELAY + SET NEW STATUS INDICATOR COLOR
		DOVirtual.DelayedCall(0.1f, () => {
			// Runs once the 0.1-second grow has finished: the same 0.7 is subtracted over 0.5
			// seconds while the indicator fades from white to the requested color, so one call
			// lasts about 0.6 seconds.
			statusHolder.transform.DOBlendableScaleBy(new Vector3(-punchScaleSize, -punchScaleSize, -punchScaleSize), 0.5f).SetEase(Ease.OutQuad);
			statusIndicator.DOColor(_color, 0.5f);
		});
	}

	//RESET STATUS INDICATOR COLOR
	public void ResetStatusIndicatorColorToNeutral()
	{

		//STEP 1: KILL ALL ACTIVE RECT TWEENS
		statusIndicator.DOKill();
		statusIndicator.transform.DOKill();
	
		// Restores the same one-character seat label that SetSeatPosition set, then fades the
		// color back over 0.3 seconds, with no punch, sound or white flash.
		statusText.text = seatPositionWhilePlaying.ToString()[0].ToString();

		//STEP 3: UPDATE THE INDICATOR TO ITS CORRECT COLOR
		statusIndicator.DOColor(CONST.NEUTRAL_COLOR, 0.3f);
	}

	//GAMEPLAY: SET STATUS INDICATOR COLOR WITHOUT SCALING
	public void SetStatusIndicatorColor(Color _color)
	{
		statusIndicator.color = _color;
	}


	//GAMEPLAY: MOVE TO GAMEPLAY POSITION
	public void MoveToGameplayPosition()
	{
		// Only the four ScreenPosition values checked here pick a position; for any other value,
		// gameplayPosition keeps whatever it held before.
		if (owner.screenPosition == ScreenPosition.Bottom)
		{
			gameplayPosition = GlobalSettings.playerButtonPosBottom;
		}
		else if (owner.screenPosition == ScreenPosition.Right)
		{
			gameplayPosition = GlobalSettings.playerButtonPosRight;
		}
		else if (owner.screenPosition == ScreenPosition.Top)
		{
			gameplayPosition = GlobalSettings.playerButtonPosTop;
		}
		else if (owner.screenPosition == ScreenPosition.Left)
		{
			gameplayPosition = GlobalSettings.playerButtonPosLeft;
		}

		// Stored so the screen side used during play stays available on the button itself.
		screenPositionWhilePlaying = owner.screenPosition;

		//SET TWEEN SEQUENCE
		rect.DOAnchorPos(gameplayPosition, 1f).SetEase(Ease.InOutQuad);

		//SET POSITION WITH SOUND
		AudioController.Play("Whoosh-Player");
	}

	//PROFILE PIC BUTTON
	public void OnButton()
	{
		// Open seats (owner null) and NPC seats ignore the tap. The local player gets their own
		// account panel; anyone else gets the panel for that player.
		if (owner != null && !owner.isNpc)
		{
			if (owner == PlayerManager.Instance.localPlayer)
			{
				UIManagerMain.Instance.panelUserAccount.ShowForLocalPlayer(false);
			}
			else
			{
				UIManagerMain.Instance.panelUserAccount.ShowForPlayer(owner);
			}
		}

	}

	//MENU: STEAL JOKER BUTTON
	public void ShowStealJokerButton(bool _show)
	{
		if (_show)
		{
			// Default shown position, which Right and Left seats keep. Bottom and Top seats
			// override it below, before Show runs with 0.3 seconds and OutBack.
			stealJokerButton.GetOrAddComponent<UIMenuNavButton>().positionVisible = new Vector2(0, 126);

			switch (owner.screenPosition)
			{
				case ScreenPosition.Bottom:
					stealJokerButton.GetOrAddComponent<UIMenuNavButton>().positionVisible = new Vector2(0, 234);
					break;
				case ScreenPosition.Top:
					stealJokerButton.GetOrAddComponent<UIMenuNavButton>().positionVisible = new Vector2(-136, 0);
					break;
            }

			stealJokerButton.GetOrAddComponent<UIMenuNavButton>().Show(0.3f, 0, Ease.OutBack);
		}
		else
		{
			stealJokerButton.GetOrAddComponent<UIMenuNavButton>().Hide(0.3f, 0, Ease.InBack);
		}
	}
	public void OnStealJokerButton()
	{
		// Matches by playerId and passes the list's Player entry, calling the panel once for each
		// entry with that id.
		foreach (Player p in PlayerManager.Instance.players)
		{
			if (p.playerId == owner.playerId)
			{
				UIManagerMain.Instance.panelStealJoker.OnPlayerStealJokerButton(p);
			}
		}
	}

	public void SetDisconnectIndicator(bool isDisconnected)
	{
		connectedColorizer.SetActive(isDisconnected);
		connectedTextGO.SetActive(connectedColorizer.GetActive());
	}

	//MENU: PROFILE PIC
	public void SetAvatarImage(string _avatarImageId)
	{
		profilePic.sprite = PlayFabManager.Instance.GetAvatarImage(_avatarImageId).bigSprite;
	}


	//RESET PLAY MARKER TIMER
	public void ResetPlayMarkerValue()
	{
		playMarkerTimerImg.fillAmount = 0;
	}

	//GAMEPLAY: UPDATE PLAY MARKER VALUES
	public void UpdatePlayMarkerValue(float _percent = 1)
	{
		// In single player the timer fill is left untouched.
		if (GlobalSettings.isSingleplayer) return;

		// The fill runs opposite to the percentage: 0.25 gives a fill of 0.75, and the default of
		// 1 empties it.
		playMarkerTimerImg.fillAmount = 1 - _percent;
	}
}

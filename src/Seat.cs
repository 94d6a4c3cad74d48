/*
 * Positions and animates a seat's name-and-score label according to where the seat sits relative
 * to the local player. GetRelativePositionsFromLocalPlayer maps the seat's compass position to
 * left, across, right or the local seat itself. Each of these has one x/z pair for the initial
 * layout and another for the active layout. ShowNameScoreText hides, places and fades in the
 * label; MoveNameAndScoresToActivePos tweens it to the active spot; UpdateScoreText rewrites its
 * text.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Seat : MonoBehaviour
{
	public SeatPosition seatPosition;
	public Rack rack;
    public TextMeshPro nameScoreText;

    /// <summary>
    /// Scratch position; it keeps the label's current y, and only x and z are overwritten.
    /// </summary>
    private Vector3 m_TextPos;

    /// <summary>
    /// In each pair, x is the local x and y is used as the local z.
    /// </summary>
    private Vector2 m_LeftValsInit = new Vector2(-2f, -2f);
    private Vector2 m_AcrossValsInit = new Vector2(-3.9f, -2f);
    private Vector2 m_RightValsInit = new Vector2(-1.75f, -2f);
    private Vector2 m_LocalBottomValsInit = new Vector2(-2f, -1.75f);

    /// <summary>
    /// Active-layout counterparts of the initial pairs; these are used by
    /// MoveNameAndScoresToActivePos.
    /// </summary>
    private Vector2 m_LeftValsActive = new Vector2(-2f, -2.45f);
    private Vector2 m_AcrossValsActive = new Vector2(-4f, -2.4f);
    private Vector2 m_RightValsActive = new Vector2(-2f, -2.45f);
    private Vector2 m_LocalBottomValsActive = new Vector2(-2f, -2.2f);


    /// <summary>
    /// The label is made invisible at once and enabled after _delay, and its fade-in starts 0.5s
    /// after this call whatever _delay is.
    /// </summary>
    public void ShowNameScoreText(float _delay)
    {
        StartCoroutine(ShowNameScoreTextAfterDelay(_delay));

        nameScoreText.DOFade(0, 0);

        m_TextPos = nameScoreText.transform.localPosition;

        //Set location based on seatPos of player.
        m_TextPos.x = m_LocalBottomValsInit.x;
        // These bottom values are the default and are kept only for the local player's own seat;
        // the branches below replace them for the other three seats.
        m_TextPos.z = m_LocalBottomValsInit.y;

        // Size and alignment are reset on every call, so a seat never keeps the across-seat
        // settings from an earlier call.
        nameScoreText.fontSize = 1.9f;
        nameScoreText.alignment = TextAlignmentOptions.MidlineLeft;

        if (seatPosition == GetRelativePositionsFromLocalPlayer().leftOfLocal)
        {
            m_TextPos.x = m_LeftValsInit.x;
            m_TextPos.z = m_LeftValsInit.y;
        }
        else if (seatPosition == GetRelativePositionsFromLocalPlayer().acrossFromLocal)
        {
            // Only the across seat gets a negated font size and right alignment.
            nameScoreText.fontSize = nameScoreText.fontSize * -1;

            nameScoreText.alignment = TextAlignmentOptions.MidlineRight;
            m_TextPos.x = m_AcrossValsInit.x;
            m_TextPos.z = m_AcrossValsInit.y;
        }
        else if (seatPosition == GetRelativePositionsFromLocalPlayer().rightOfLocal)
        {
            m_TextPos.x = m_RightValsInit.x;
            m_TextPos.z = m_RightValsInit.y;
        }

        // The owner's player-button name is hidden while this label is shown.
        rack.owner.playerButton.playerName.gameObject.SetActive(false);

        // A zero-length tween places the label immediately.
        nameScoreText.transform.DOLocalMove(m_TextPos, 0.0f);

        DOVirtual.DelayedCall(0.5f, delegate {
            nameScoreText.DOFade(1, 0.5f);
        });
    }

    /// <summary>
    /// Unlike ShowNameScoreText, the local seat is handled here by the final else, which also
    /// catches any seat position that matches none of the three.
    /// </summary>
    public void MoveNameAndScoresToActivePos()
    {
        m_TextPos = nameScoreText.transform.localPosition;

        //Set location based on seatPos of player.
        if (seatPosition == GetRelativePositionsFromLocalPlayer().leftOfLocal)
        {
            m_TextPos.x = m_LeftValsActive.x;
            m_TextPos.z = m_LeftValsActive.y;
        }
        else if (seatPosition == GetRelativePositionsFromLocalPlayer().acrossFromLocal)
        {
            m_TextPos.x = m_AcrossValsActive.x;
            m_TextPos.z = m_AcrossValsActive.y;
        }
        else if (seatPosition == GetRelativePositionsFromLocalPlayer().rightOfLocal)
        {
            m_TextPos.x = m_RightValsActive.x;
            m_TextPos.z = m_RightValsActive.y;
        }
        else
        {
            m_TextPos.x = m_LocalBottomValsActive.x;
            m_TextPos.z = m_LocalBottomValsActive.y;
        }

        // The move takes 0.5s and eases in and out.
        nameScoreText.transform.DOLocalMove(m_TextPos, 0.5f).SetEase(Ease.InOutQuad);
    }

    IEnumerator ShowNameScoreTextAfterDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        nameScoreText.gameObject.SetActive(true);
    }

    public void SetNameScoreText(string _text)
    {
        nameScoreText.text = _text;
    }

    /// <summary>
    /// "n0" gives group separators and no decimals in the current culture, for example 12500
    /// becomes "12,500" in en-US.
    /// </summary>
    public void UpdateScoreText(int _newScore)
    {
        SetNameScoreText(rack.owner.playerName + " | " + _newScore.ToString("n0"));
    }

    /// <summary>
    /// True only when this seat is the compass opposite of the local seat: East with West, North
    /// with South. This matches acrossFromLocal.
    /// </summary>
    private bool IsOppositeLocalPlayer()
    {
        SeatPosition localPos = PlayerManager.Instance.localPlayer.seat.seatPosition;

        bool isOppositeLocal = false;

        switch (localPos)
        {
            case SeatPosition.East:
                if (this.seatPosition == SeatPosition.West)
                {
                    isOppositeLocal = true;
                }
                break;
            case SeatPosition.West:
                if (this.seatPosition == SeatPosition.East)
                {
                    isOppositeLocal = true;
                }
                break;
            case SeatPosition.South:
                if (this.seatPosition == SeatPosition.North)
                {
                    isOppositeLocal = true;
                }
                break;
            case SeatPosition.North:
                if (this.seatPosition == SeatPosition.South)
                {
                    isOppositeLocal = true;
                }
                break;
            default:
                break;
        }

        return isOppositeLocal;
    }

    /// <summary>
    /// Result holder for GetRelativePositionsFromLocalPlayer; it is not stored anywhere in this
    /// class.
    /// </summary>
    public class RealtiveSeatPos
    {
        public SeatPosition leftOfLocal;
        public SeatPosition acrossFromLocal;
        public SeatPosition rightOfLocal;
    }

    /// <summary>
    /// Reads the local player's seat on every call. For example, local South gives left East,
    /// across North and right West. An unmatched position leaves all three at the enum's zero
    /// value.
    /// </summary>
    private RealtiveSeatPos GetRelativePositionsFromLocalPlayer()
    {
        SeatPosition localSeatPos = PlayerManager.Instance.localPlayer.seat.seatPosition;

        RealtiveSeatPos relSeatPos = new RealtiveSeatPos();

        switch (localSeatPos)
        {
            case SeatPosition.East:
                relSeatPos.leftOfLocal = SeatPosition.North;
                relSeatPos.acrossFromLocal = SeatPosition.West;
                relSeatPos.rightOfLocal = SeatPosition.South;
                break;
            case SeatPosition.West:
                relSeatPos.leftOfLocal = SeatPosition.South;
                relSeatPos.acrossFromLocal = SeatPosition.East;
                relSeatPos.rightOfLocal = SeatPosition.North;
                break;
            case SeatPosition.South:
                relSeatPos.leftOfLocal = SeatPosition.East;
                relSeatPos.acrossFromLocal = SeatPosition.North;
                relSeatPos.rightOfLocal = SeatPosition.West;
                break;
            case SeatPosition.North:
                relSeatPos.leftOfLocal = SeatPosition.West;
                relSeatPos.acrossFromLocal = SeatPosition.South;
                relSeatPos.rightOfLocal = SeatPosition.East;
                break;
            default:
                break;
        }

        return relSeatPos;
    }
}

/*
 * Drives the camera rig and table logo with DOTween. Init snaps the holder rotation, camera and
 * first-person rack to their intro and idle poses with zero-length tweens. IntroCamera then spins
 * the holder one full turn while moving the camera to its active position. The logo methods fade
 * the table logo material in or out. Seat rotation turns the holder and logo to a seat's angle,
 * then hands off to PlayerManager to move the local player's rack.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class CameraManager : MonoBehaviour {
    public static CameraManager Instance;

    public Transform m_FirstPersonRackTrans;

    public Vector3 m_CamHolderIntroRot;
    public Vector3 m_MainCamActivePos;
    public Vector3 m_MainCamIntroPos;
    public Vector3 m_FirstPersonRackActivePos;
    public Vector3 m_FirstPersonRackIdlePos;

    public GameObject m_TableLogo;

    /// <summary>
    /// Blocks IntroCamera from starting again until its rotation tween has completed.
    /// </summary>
    bool m_IsAnimatingTableIntro;

    void OnEnable() {
    }

    void OnDisable() {
    }


    void Awake() {
        if (Instance == null) {
            Instance = this;
        }
    }

    public void Init() {
        m_IsAnimatingTableIntro = false;
        // A zero duration makes these tweens act as immediate snaps to the intro pose.
        transform.DORotate(m_CamHolderIntroRot, 0, RotateMode.FastBeyond360);
        Camera.main.transform.DOLocalMove(m_MainCamIntroPos, 0);
        m_FirstPersonRackTrans.DOLocalMove(m_FirstPersonRackIdlePos, 0);
    }

    public void IntroCamera(Action _action = null) {
        // A call made while the intro is running is ignored, and its callback is never invoked.
        if (m_IsAnimatingTableIntro) {
            return;
        }
        m_IsAnimatingTableIntro = true;

        transform
            .DORotate(new Vector3(0, 360, 0), 2f)
            .SetEase(Ease.InOutQuad)
            .OnComplete(() => {
                // The flag is cleared only when the 2-second rotation finishes, not when the
                // 1-second camera move ends.
                m_IsAnimatingTableIntro = false;
                if(_action != null) {
                    _action();
                }
            });

        Camera.main.transform
            .DOLocalMove(m_MainCamActivePos, 1f)
            .SetEase(Ease.InOutQuad);
    }

    public void AnimInFirstPersonRack() {
        m_FirstPersonRackTrans.DOLocalMove(m_FirstPersonRackActivePos, 0.75f)
            .SetEase(Ease.OutQuad)
            .OnComplete(()=> {
            });
    }
    
    public void AnimInTableLogo() {
        // Sets alpha to 0 before enabling the logo so it does not show at full opacity for a
        // frame.
        m_TableLogo.GetComponent<Renderer>().material.DOFade(0f, 0f);
        m_TableLogo.SetActive(true);
        m_TableLogo.GetComponent<Renderer>().material.DOFade(1, 1)
            .SetDelay(.2f)
            .SetEase(Ease.OutQuad)
            .OnComplete(()=> {
                // After the fade-in, the logo dims to 0.6 alpha over 0.6 s following a 0.3 s
                // delay.
                m_TableLogo.GetComponent<Renderer>().material.DOFade(0.6f, .6f)
                    .SetDelay(.3f)
                    .SetEase(Ease.InQuad);     
            });
    }

    public void AnimOutTableLogo(float _time = 0.6f) {
        m_TableLogo.GetComponent<Renderer>().material.DOFade(0f, _time)
            .SetEase(Ease.InQuad)
            .OnComplete(()=> {m_TableLogo.SetActive(false);});
    }

    public void RotateCameraToSeatPosition(Seat _seat) {
        AudioController.Play("Tile-Slide");
        transform
            .DORotate(new Vector3(0, ((int)_seat.seatPosition + 1)  * -90f, 0), 1f)
            .SetEase(Ease.InOutQuad)
            .OnComplete(PlayerManager.Instance.MoveLocalPlayersRack);
        // The logo turns to the same yaw as the camera holder, in parallel and over the same
        // second.
        m_TableLogo.transform
             .DORotate(new Vector3(0, ((int)_seat.seatPosition + 1)  * -90f, 0), 1f)
             .SetEase(Ease.InOutQuad);

    }
}

/*
 * Sets up the wall break dice when Photon spawns it. On the master client it wires the Dice result
 * event to the deck's dice thrower and throws it with physics. On other clients it strips the
 * collider, rigidbody and Dice component, then only registers and shows the object.
 */
using UnityEngine;
using Photon;
using DiceMaster;

public class DiceNetworking : PunBehaviour
{
    public override void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        if (PhotonNetwork.isMasterClient)
        {
            Dice dice = GetComponent<Dice>();
            dice.onShowNumber += DeckManager.Instance.wallBreakDiceThrower.OnDiceResult;

            DeckManager.Instance.wallBreakDiceThrower.SetDice(gameObject);

            DeckManager.Instance.wallBreakDiceThrower.ThrowDice(PlayerManager.Instance.localPlayer, false);
        }
        else
        {
            // After this, only the master's copy simulates and reports a result.
            Destroy(GetComponent<MeshCollider>());
            Destroy(GetComponent<Rigidbody>());
            Destroy(GetComponent<Dice>());

            DeckManager.Instance.wallBreakDiceThrower.SetDice(gameObject);
            gameObject.SetActive(true);
            DeckManager.Instance.wallBreakDiceThrower.gameObject.SetActive(true);

            //Temp fix for when wall breaking dice remains after master client dcs
            if (PlayerManager.Instance.localPlayer.disconnectedFromMultiplayer)
            {
                gameObject.SetActive(false);
            }
        }
    }
}

// Stand-in for PUN classic's GameObjectExtensions.GetActive (Photon PUN classic): named apart so it
// cannot clash with the game's own GameObject extension class.
using UnityEngine;

public static class PhotonGameObjectExtensions
{
	public static bool GetActive(this GameObject target) { return target.activeInHierarchy; }
}

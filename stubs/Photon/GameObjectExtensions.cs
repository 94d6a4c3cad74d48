// Stand-in for PUN classic's GameObjectExtensions.GetActive (Photon PUN classic).
using UnityEngine;

public static class GameObjectExtensions
{
	public static bool GetActive(this GameObject target) { return target.activeInHierarchy; }
}

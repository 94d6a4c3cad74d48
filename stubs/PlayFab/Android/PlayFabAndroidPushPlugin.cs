// Stand-in for PlayFab.Android.PlayFabAndroidPushPlugin (PlayFab Android push plugin): prints what
// it is asked to do.
using UnityEngine;

namespace PlayFab.Android
{
	public static class PlayFabAndroidPushPlugin
	{
		public static void Setup(string senderId) { Debug.Log("[Push] setup with sender id " + senderId); }

		public static void TriggerManualRegistration(string token) { Debug.Log("[Push] registration triggered"); }
	}
}

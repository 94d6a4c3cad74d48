// Stand-in for SA.Analytics.Google.Manager (Stan's Assets Google Analytics): gives the client that
// sends the hits.
using UnityEngine.StandIn;

namespace SA.Analytics.Google
{
	public static class Manager
	{
		public static Client Client { get; } = new Client();

		static Manager()
		{
			Engine.resetHooks.Add(() => Client.SentHits.Clear());
		}

		public static void StartTracking() { }
	}
}

// Stand-in for VoxelBusters.NativePlugins.NetworkConnectivity (VoxelBusters Native Plugins): connected
// at start; the host switches it with SetConnected, which raises the changed event.
using System;
using UnityEngine.StandIn;

namespace VoxelBusters.NativePlugins
{
	public class NetworkConnectivity
	{
		public delegate void NetworkConnectivityChanged(bool _isConnected);

		public static event NetworkConnectivityChanged NetworkConnectivityChangedEvent;

		public bool IsConnected { get; private set; } = true;

		static NetworkConnectivity()
		{
			Engine.resetHooks.Add(() =>
			{
				NetworkConnectivityChangedEvent = null;
				NPBinding.NetworkConnectivity.IsConnected = true;
			});
		}

		public void Initialise() { }

		/// <summary>Stand-in control (host's `net on|off`): sets the connection and raises the event when it changes.</summary>
		public void SetConnected(bool isConnected)
		{
			if (isConnected == IsConnected) return;
			IsConnected = isConnected;
			Console.WriteLine("[Network] " + (isConnected ? "connected" : "disconnected"));
			var handler = NetworkConnectivityChangedEvent;
			if (handler != null) Engine.Guard(() => handler(isConnected));
		}
	}
}

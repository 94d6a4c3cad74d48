// Stand-in for NPBinding (VoxelBusters Native Plugins): the entry point to the plugin's features.
using VoxelBusters.NativePlugins;

public class NPBinding
{
	public static NetworkConnectivity NetworkConnectivity { get; } = new NetworkConnectivity();
	public static UI UI { get; } = new UI();
}

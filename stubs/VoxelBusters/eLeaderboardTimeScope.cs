// Stand-in for VoxelBusters.NativePlugins.eLeaderboardTimeScope (VoxelBusters Native Plugins): a demo field type.
namespace VoxelBusters.NativePlugins
{
	public enum eLeaderboardTimeScope { }
}

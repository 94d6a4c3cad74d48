// Stand-in for VoxelBusters.NativePlugins.Leaderboard (VoxelBusters Native Plugins): a demo field type.
namespace VoxelBusters.NativePlugins
{
	public abstract class Leaderboard { }
}

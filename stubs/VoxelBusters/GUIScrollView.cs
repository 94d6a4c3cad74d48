// Stand-in for VoxelBusters.Utility.GUIScrollView (VoxelBusters Native Plugins): a demo field type.
namespace VoxelBusters.Utility
{
	public class GUIScrollView { }
}

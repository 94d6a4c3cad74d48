// Stand-in for VoxelBusters.NativePlugins.NotificationType (VoxelBusters Native Plugins): a demo field type.
using System;

namespace VoxelBusters.NativePlugins
{
	[Flags]
	public enum NotificationType { }
}

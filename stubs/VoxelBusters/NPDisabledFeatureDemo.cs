// Stand-in for VoxelBusters.NativePlugins.Demo.NPDisabledFeatureDemo (VoxelBusters Native Plugins):
// base of the plugin's demo components.
using UnityEngine;

namespace VoxelBusters.NativePlugins.Demo
{
	public class NPDisabledFeatureDemo : MonoBehaviour { }
}

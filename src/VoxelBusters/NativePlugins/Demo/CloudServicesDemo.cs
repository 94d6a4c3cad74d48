/*
 * Subclasses NPDisabledFeatureDemo without adding any members of its own.
 */
using UnityEngine;

namespace VoxelBusters.NativePlugins.Demo
{
	public class CloudServicesDemo : NPDisabledFeatureDemo 
	{

	}
}

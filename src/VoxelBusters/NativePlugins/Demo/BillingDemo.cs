/*
 * Subclasses NPDisabledFeatureDemo without adding any members of its own.
 */
using UnityEngine;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins.Demo
{
	public class BillingDemo : NPDisabledFeatureDemo 
	{

	}
}

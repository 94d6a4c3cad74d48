/*
 * Holds only a serialized NotificationType marked with EnumMaskFieldAttribute, with no behavior of
 * its own.
 */
using UnityEngine;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins.Demo
{
	public class RemoteNotificationTest : NPDisabledFeatureDemo
	{
		#region Fields

		[SerializeField]
		[EnumMaskFieldAttribute(typeof(NotificationType))]
		private NotificationType m_notificationType;

		#endregion
	}
}

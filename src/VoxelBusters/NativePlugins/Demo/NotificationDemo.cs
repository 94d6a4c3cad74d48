/*
 * Holds a serialized NotificationType marked with EnumMaskFieldAttribute and an initially empty
 * ArrayList of scheduled notification IDs.
 */
using UnityEngine;
using System.Collections;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins.Demo
{
	public class NotificationDemo : NPDisabledFeatureDemo
	{
		#region Fields

		[SerializeField]
		[EnumMaskFieldAttribute(typeof(NotificationType))]
		private NotificationType m_notificationType;

		private ArrayList m_scheduledNotificationIDList = new ArrayList();

		#endregion
	}
}

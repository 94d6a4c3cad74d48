using UnityEngine;
using VoxelBusters.Utility;

namespace VoxelBusters.NativePlugins.Demo
{
	/// <summary>
	/// Declares fields only; all behaviour is inherited from NPDisabledFeatureDemo.
	/// </summary>
	public class AddressBookDemo : NPDisabledFeatureDemo
	{
		#region Fields

		private float m_eachRowHeight	= 150f;		// This value must change, if the row height in UI changes
		private float m_eachColumnWidth;
		private int m_maxContactsToRender	= 50;
		private AddressBookContact[] m_contactsInfo				= null;
		private Texture[] 		   m_contactPictures			= null;
		private GUIScrollView		   m_contactsScrollView			= null;

		#endregion
	}
}

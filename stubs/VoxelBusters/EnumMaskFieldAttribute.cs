// Stand-in for VoxelBusters.Utility.EnumMaskFieldAttribute (VoxelBusters Native Plugins): an
// inspector attribute on demo fields.
using System;

namespace VoxelBusters.Utility
{
	public class EnumMaskFieldAttribute : Attribute
	{
		public EnumMaskFieldAttribute(Type enumType) { }
	}
}

// Stand-in for VoxelBusters.NativePlugins.AddressBookContact (VoxelBusters Native Plugins): a demo field type.
namespace VoxelBusters.NativePlugins
{
	public class AddressBookContact { }
}

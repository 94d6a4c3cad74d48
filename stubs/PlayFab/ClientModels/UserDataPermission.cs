// Stand-in for PlayFab.ClientModels.UserDataPermission (PlayFab client SDK): who may read a user data key.
namespace PlayFab.ClientModels
{
	public enum UserDataPermission
	{
		Private,
		Public
	}
}

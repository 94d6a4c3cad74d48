// Stand-in for PlayFab.ClientModels.UserAccountInfo (PlayFab client SDK): an account's id and username.
namespace PlayFab.ClientModels
{
	public class UserAccountInfo
	{
		public string PlayFabId;
		public string Username;
	}
}

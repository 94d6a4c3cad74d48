// Stand-in for PlayFab.ClientModels.RegisterPlayFabUserResult (PlayFab client SDK): the new account's id.
namespace PlayFab.ClientModels
{
	public class RegisterPlayFabUserResult
	{
		public string PlayFabId;
	}
}

// Stand-in for PlayFab.ClientModels.RegisterPlayFabUserRequest (PlayFab client SDK): creates an account.
namespace PlayFab.ClientModels
{
	public class RegisterPlayFabUserRequest
	{
		public string TitleId;
		public string Username;
		public string Email;
		public string Password;
	}
}

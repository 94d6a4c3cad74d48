// Stand-in for PlayFab.ClientModels.GetAccountInfoRequest (PlayFab client SDK): looks an account up by username or email.
namespace PlayFab.ClientModels
{
	public class GetAccountInfoRequest
	{
		public string Username;
		public string Email;
	}
}

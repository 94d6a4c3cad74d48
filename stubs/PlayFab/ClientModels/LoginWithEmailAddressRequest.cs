// Stand-in for PlayFab.ClientModels.LoginWithEmailAddressRequest (PlayFab client SDK): email and password login.
namespace PlayFab.ClientModels
{
	public class LoginWithEmailAddressRequest
	{
		public string TitleId;
		public string Email;
		public string Password;
		public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
	}
}

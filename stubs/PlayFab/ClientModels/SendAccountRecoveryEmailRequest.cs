// Stand-in for PlayFab.ClientModels.SendAccountRecoveryEmailRequest (PlayFab client SDK): asks for a password recovery email.
namespace PlayFab.ClientModels
{
	public class SendAccountRecoveryEmailRequest
	{
		public string Email;
		public string TitleId;
	}
}

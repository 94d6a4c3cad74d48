// Stand-in for PlayFab.ClientModels.SendAccountRecoveryEmailResult (PlayFab client SDK): a recovery email was sent.
namespace PlayFab.ClientModels
{
	public class SendAccountRecoveryEmailResult { }
}

// Stand-in for PlayFab.ClientModels.GetAccountInfoResult (PlayFab client SDK): the account found.
namespace PlayFab.ClientModels
{
	public class GetAccountInfoResult
	{
		public UserAccountInfo AccountInfo;
	}
}

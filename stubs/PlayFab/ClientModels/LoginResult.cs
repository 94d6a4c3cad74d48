// Stand-in for PlayFab.ClientModels.LoginResult (PlayFab client SDK): the logged-in player's id and the info asked for.
namespace PlayFab.ClientModels
{
	public class LoginResult
	{
		public string PlayFabId;
		public GetPlayerCombinedInfoResultPayload InfoResultPayload;
	}
}

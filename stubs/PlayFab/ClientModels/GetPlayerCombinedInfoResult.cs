// Stand-in for PlayFab.ClientModels.GetPlayerCombinedInfoResult (PlayFab client SDK): a player's info.
namespace PlayFab.ClientModels
{
	public class GetPlayerCombinedInfoResult
	{
		public GetPlayerCombinedInfoResultPayload InfoResultPayload;
	}
}

// Stand-in for PlayFab.ClientModels.GetPlayerCombinedInfoRequest (PlayFab client SDK): asks for a player's info (the logged-in player when PlayFabId is null).
namespace PlayFab.ClientModels
{
	public class GetPlayerCombinedInfoRequest
	{
		public string PlayFabId;
		public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
	}
}

// Stand-in for PlayFab.ClientModels.GetPlayerCombinedInfoRequestParams (PlayFab client SDK): which parts of a player's info to return.
namespace PlayFab.ClientModels
{
	public class GetPlayerCombinedInfoRequestParams
	{
		public bool GetUserAccountInfo;
		public bool GetUserData;
		public bool GetUserReadOnlyData;
		public bool GetPlayerProfile;
	}
}

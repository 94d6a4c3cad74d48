// Stand-in for PlayFab.ClientModels.GetPlayerCombinedInfoResultPayload (PlayFab client SDK): the parts of a player's info that were asked for (the rest stay null).
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
	public class GetPlayerCombinedInfoResultPayload
	{
		public UserAccountInfo AccountInfo;
		public Dictionary<string, UserDataRecord> UserData;
		public Dictionary<string, UserDataRecord> UserReadOnlyData;
		public PlayerProfileModel PlayerProfile;
	}
}

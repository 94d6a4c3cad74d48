// Stand-in for PlayFab.ClientModels.GetUserDataResult (PlayFab client SDK): the logged-in player's user data.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
	public class GetUserDataResult
	{
		public Dictionary<string, UserDataRecord> Data;
	}
}

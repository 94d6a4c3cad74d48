// Stand-in for PlayFab.ClientModels.UpdateUserDataRequest (PlayFab client SDK): writes keys of the logged-in player's user data (a null value removes the key).
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
	public class UpdateUserDataRequest
	{
		public Dictionary<string, string> Data;
		public UserDataPermission? Permission;
	}
}

// Stand-in for PlayFab.ClientModels.FriendInfo (PlayFab client SDK): one entry of the player's friend list.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
	public class FriendInfo
	{
		public string FriendPlayFabId;
		public string Username;
		public string TitleDisplayName;
		public List<string> Tags;
	}
}

// Stand-in for PlayFab.ClientModels.SetFriendTagsRequest (PlayFab client SDK): replaces the tags on one of the logged-in player's friends.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
	public class SetFriendTagsRequest
	{
		public string FriendPlayFabId;
		public List<string> Tags;
	}
}

// Stand-in for PlayFab.ClientModels.GetFriendsListResult (PlayFab client SDK): the logged-in player's friends.
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
	public class GetFriendsListResult
	{
		public List<FriendInfo> Friends;
	}
}

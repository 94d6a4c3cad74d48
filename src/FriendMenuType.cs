/// <summary>
/// Friend menu views: list, invites, finding friends, inviting to a game.
/// </summary>
public enum FriendMenuType
{
	FriendsList,
	FriendInvites,
	FindNewFriends,
	InviteFriendsToGame
}

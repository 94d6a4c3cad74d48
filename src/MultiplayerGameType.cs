public enum MultiplayerGameType
{
	QuickMatch,
	PlayWithFriends,
	Invite
}

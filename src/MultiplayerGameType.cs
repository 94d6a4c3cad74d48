public enum MultiplayerGameType
{
	QuickMatch,
	PlayWithFriends,
	PlayWithClosedGroup,
	Invite,
	WithFriends,
	BattleRoyale
}

/// <summary>
/// Multiplayer game kinds: a quick match or a game with friends.
/// </summary>
public enum MultiplayerGameType
{
	QuickMatch,
	PlayWithFriends
}

/// <summary>
/// Another player's profile as read from PlayFab.
/// </summary>
public class PlayFabInfo
{
	public string username;
	public int points;
	public int feathers;
	public string avatarId;
}

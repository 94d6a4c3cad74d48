// Stand-in for PlayFab.ClientModels.PlayerProfileModel (PlayFab client SDK): a player's profile (the game keeps its avatar id as the display name).
namespace PlayFab.ClientModels
{
	public class PlayerProfileModel
	{
		public string DisplayName;
	}
}

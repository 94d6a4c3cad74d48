// Stand-in for PlayFab.ClientModels.UpdateUserTitleDisplayNameRequest (PlayFab client SDK): sets the logged-in player's display name.
namespace PlayFab.ClientModels
{
	public class UpdateUserTitleDisplayNameRequest
	{
		public string DisplayName;
	}
}

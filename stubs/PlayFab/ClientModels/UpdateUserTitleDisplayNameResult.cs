// Stand-in for PlayFab.ClientModels.UpdateUserTitleDisplayNameResult (PlayFab client SDK): the display name was set.
namespace PlayFab.ClientModels
{
	public class UpdateUserTitleDisplayNameResult { }
}

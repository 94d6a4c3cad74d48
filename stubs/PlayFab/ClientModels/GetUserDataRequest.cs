// Stand-in for PlayFab.ClientModels.GetUserDataRequest (PlayFab client SDK): asks for the logged-in player's user data.
namespace PlayFab.ClientModels
{
	public class GetUserDataRequest { }
}

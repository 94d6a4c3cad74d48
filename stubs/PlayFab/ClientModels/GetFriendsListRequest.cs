// Stand-in for PlayFab.ClientModels.GetFriendsListRequest (PlayFab client SDK): asks for the logged-in player's friends.
namespace PlayFab.ClientModels
{
	public class GetFriendsListRequest { }
}

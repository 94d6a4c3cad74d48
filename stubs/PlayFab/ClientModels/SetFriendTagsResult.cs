// Stand-in for PlayFab.ClientModels.SetFriendTagsResult (PlayFab client SDK): the tags were set.
namespace PlayFab.ClientModels
{
	public class SetFriendTagsResult { }
}

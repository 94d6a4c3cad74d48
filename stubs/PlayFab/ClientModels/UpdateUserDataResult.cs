// Stand-in for PlayFab.ClientModels.UpdateUserDataResult (PlayFab client SDK): the data was written.
namespace PlayFab.ClientModels
{
	public class UpdateUserDataResult { }
}

// Stand-in for PlayFab.ClientModels.ExecuteCloudScriptResult (PlayFab client SDK): a cloud-script call's result (nothing in it is read).
namespace PlayFab.ClientModels
{
	public class ExecuteCloudScriptResult { }
}

// Stand-in for PlayFab.ClientModels.ExecuteCloudScriptRequest (PlayFab client SDK): names a cloud-script function and its parameter object.
namespace PlayFab.ClientModels
{
	public class ExecuteCloudScriptRequest
	{
		public string FunctionName;
		public object FunctionParameter;
		public bool? GeneratePlayStreamEvent;
	}
}

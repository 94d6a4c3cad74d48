// Stand-in for PlayFab.PlayFabError (PlayFab client SDK): why a call failed.
namespace PlayFab
{
	public class PlayFabError
	{
		public PlayFabErrorCode Error;
		public string ErrorMessage;
	}
}

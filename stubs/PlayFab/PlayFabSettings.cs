// Stand-in for PlayFab.PlayFabSettings (PlayFab client SDK): the title id, a fixed placeholder.
namespace PlayFab
{
	public static class PlayFabSettings
	{
		public static string TitleId { get { return "STANDIN"; } }
	}
}

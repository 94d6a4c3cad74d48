// Stand-in for PlayFab.PlayFabErrorCode (PlayFab client SDK): Unknown (used by the game) and the
// codes the stand-in backend answers with.
namespace PlayFab
{
	public enum PlayFabErrorCode
	{
		Unknown,
		ConnectionError,
		InvalidParams,
		AccountNotFound,
		InvalidEmailOrPassword,
		EmailAddressNotAvailable,
		UsernameNotAvailable,
		NotAuthenticated,
		UsersAlreadyFriends,
		CloudScriptNotFound
	}
}

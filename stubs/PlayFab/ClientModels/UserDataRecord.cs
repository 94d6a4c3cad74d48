// Stand-in for PlayFab.ClientModels.UserDataRecord (PlayFab client SDK): one value of a player's data.
namespace PlayFab.ClientModels
{
	public class UserDataRecord
	{
		public string Value;
	}
}

// Stand-in backend record for a PlayFab account (no PlayFab server here): what the stand-in keeps
// per player in playfab.json; tests may read it through PlayFabBackend.Accounts.
using System.Collections.Generic;

namespace PlayFab.StandIn
{
	public class PlayFabAccount
	{
		public string PlayFabId;
		public string Username;
		public string Email;
		public string PasswordSalt;
		public string PasswordHash;
		public string DisplayName;
		public Dictionary<string, string> Data = new Dictionary<string, string>();
		/// <summary>Keys of Data written with UserDataPermission.Public (other players may read them).</summary>
		public HashSet<string> PublicKeys = new HashSet<string>();
		public Dictionary<string, string> ReadOnlyData = new Dictionary<string, string>();
		/// <summary>Friend's PlayFabId to the tags this player keeps on that friend.</summary>
		public Dictionary<string, List<string>> Friends = new Dictionary<string, List<string>>();
		public List<string> PushNotes = new List<string>();
	}
}

// Stand-in for the PlayFab title's server and cloud script (no PlayFab server here): accounts, user
// data, read-only data and friend lists kept in playfab.json in the data folder, the player this
// process is logged in as, and the cloud-script functions the game calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json;
using UnityEngine;
using UnityEngine.StandIn;

namespace PlayFab.StandIn
{
	public static class PlayFabBackend
	{
		public const string FileName = "playfab.json";
		static List<PlayFabAccount> accounts;
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

		static PlayFabBackend() { Engine.resetHooks.Add(() => { accounts = null; LoggedIn = null; }); }

		public static string FilePath { get { return Path.Combine(Engine.DataFolder, FileName); } }

		/// <summary>Every account, read from the file on first use after a start or Engine.Reset().</summary>
		public static List<PlayFabAccount> Accounts
		{
			get
			{
				if (accounts == null)
					accounts = File.Exists(FilePath)
						? JsonSerializer.Deserialize<List<PlayFabAccount>>(File.ReadAllText(FilePath), options)
						: new List<PlayFabAccount>();
				return accounts;
			}
		}

		/// <summary>The player the calls act as, set by login and register; tests may set it to act as another.</summary>
		public static PlayFabAccount LoggedIn;

		internal static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(Accounts, options)); }

		internal static PlayFabAccount ByUsername(string username) { return Accounts.Find(a => Same(a.Username, username)); }
		internal static PlayFabAccount ByEmail(string email) { return Accounts.Find(a => Same(a.Email, email)); }

		internal static PlayFabAccount ById(string playFabId)
		{
			return Accounts.Find(a => a.PlayFabId == playFabId) ?? throw new PlayFabRefusal(PlayFabErrorCode.AccountNotFound, "User not found");
		}

		static bool Same(string a, string b) { return string.Equals(a, b, StringComparison.OrdinalIgnoreCase); }

		internal static PlayFabAccount Create(string username, string email, string password)
		{
			string salt = Convert.ToBase64String(RandomNumberGenerator.GetBytes(16));
			var account = new PlayFabAccount
			{
				PlayFabId = (0x5EED000000000000L + Accounts.Count + 1).ToString("X16"),
				Username = username,
				Email = email,
				PasswordSalt = salt,
				PasswordHash = Hash(password, salt)
			};
			Accounts.Add(account);
			return account;
		}

		internal static bool PasswordMatches(PlayFabAccount account, string password)
		{
			return Hash(password, account.PasswordSalt) == account.PasswordHash;
		}

		static string Hash(string password, string salt)
		{
			return Convert.ToBase64String(Rfc2898DeriveBytes.Pbkdf2(password, Convert.FromBase64String(salt), 10000, HashAlgorithmName.SHA256, 32));
		}

		#region Cloud script
		/// <summary>
		/// The functions are fixed C# cases here, where PlayFab runs the JavaScript uploaded for
		/// the title; a name with no case refuses with CloudScriptNotFound.
		/// </summary>
		internal static void RunCloudScript(string function, JsonElement args)
		{
			var me = LoggedIn;
			switch (function)
			{
				case "SendFriendInvite":
				{
					var other = ById(Arg(args, "recipientPlayFabId"));
					if (other == me) throw new PlayFabRefusal(PlayFabErrorCode.InvalidParams, "You cannot invite yourself");
					if (me.Friends.ContainsKey(other.PlayFabId)) throw new PlayFabRefusal(PlayFabErrorCode.UsersAlreadyFriends, "Already a friend or invited");
					SetStatus(me, other.PlayFabId, "Sent");
					SetStatus(other, me.PlayFabId, "Recieved");
					break;
				}
				case "AcceptFriendInvite":
				{
					var other = ById(Arg(args, "playFabId"));
					string status = Status(me, other.PlayFabId);
					if (status != "InviteStatus:Recieved" && status != "InviteStatus:Seen")
						throw new PlayFabRefusal(PlayFabErrorCode.InvalidParams, "No friend invite from that player");
					SetStatus(me, other.PlayFabId, "Accepted");
					SetStatus(other, me.PlayFabId, "Accepted");
					break;
				}
				case "DeleteFriend":
				{
					var other = ById(Arg(args, "friendPlayFabId"));
					if (!me.Friends.Remove(other.PlayFabId)) throw new PlayFabRefusal(PlayFabErrorCode.InvalidParams, "Not a friend");
					other.Friends.Remove(me.PlayFabId);
					break;
				}
				case "SetFriendInvitesAsSeen":
					foreach (string id in me.Friends.Keys.ToList())
						if (Status(me, id) == "InviteStatus:Recieved") SetStatus(me, id, "Seen");
					break;
				case "SendGameInvite":
				{
					var other = ById(Arg(args, "recipientPlayFabId"));
					string invite = Arg(args, "invite") ?? "";
					string inviteId = Field(invite, "InviteId") ?? throw new PlayFabRefusal(PlayFabErrorCode.InvalidParams, "The invite has no InviteId");
					other.ReadOnlyData["invite_" + me.PlayFabId + "_" + inviteId] = invite;
					break;
				}
				case "DeleteGameInvite":
					if (!me.ReadOnlyData.Remove(Arg(args, "inviteId") ?? ""))
						throw new PlayFabRefusal(PlayFabErrorCode.InvalidParams, "No such invite");
					break;
				case "ExpireAllSentGameInvites":
					foreach (var account in Accounts)
						foreach (string key in account.ReadOnlyData.Keys.ToList())
							if (key.Contains("invite") && Field(account.ReadOnlyData[key], "Host") == me.PlayFabId)
								account.ReadOnlyData[key] = string.Join("^", account.ReadOnlyData[key].Split('^')
									.Select(part => part.StartsWith("IsOpen|") ? "IsOpen|false" : part));
					break;
				case "SendPushNote":
				{
					var other = ById(Arg(args, "recipientId"));
					string note = Arg(args, "messageTitle") + ": " + Arg(args, "messageToSend");
					other.PushNotes.Add(note);
					Debug.Log("[PlayFab] push note to " + other.Username + ": " + note);
					break;
				}
				default:
					throw new PlayFabRefusal(PlayFabErrorCode.CloudScriptNotFound, "No cloud script function named " + function);
			}
		}

		static string Arg(JsonElement args, string name)
		{
			return args.ValueKind == JsonValueKind.Object && args.TryGetProperty(name, out var value) && value.ValueKind == JsonValueKind.String
				? value.GetString() : null;
		}

		static string Status(PlayFabAccount owner, string friendId)
		{
			return owner.Friends.TryGetValue(friendId, out var tags) ? tags.FirstOrDefault(t => t.Contains("InviteStatus")) : null;
		}

		static void SetStatus(PlayFabAccount owner, string friendId, string status)
		{
			if (!owner.Friends.TryGetValue(friendId, out var tags)) owner.Friends[friendId] = tags = new List<string>();
			tags.RemoveAll(t => t.Contains("InviteStatus"));
			tags.Insert(0, "InviteStatus:" + status);
		}

		/// <summary>A field of an invite string "Host|id^HostUserName|name^…^IsOpen|true".</summary>
		static string Field(string invite, string name)
		{
			foreach (string part in invite.Split('^'))
				if (part.StartsWith(name + "|")) return part.Substring(name.Length + 1);
			return null;
		}
		#endregion
	}
}

// Stand-in for PlayFab.PlayFabClientAPI (PlayFab client SDK): each call is answered by the stand-in
// backend (PlayFab.StandIn.PlayFabBackend) and its callback, success or error, runs on the next frame;
// while the device is offline every call fails with a connection error.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using PlayFab.ClientModels;
using PlayFab.StandIn;
using UnityEngine.StandIn;

namespace PlayFab
{
	public static class PlayFabClientAPI
	{
		public static void LoginWithEmailAddress(LoginWithEmailAddressRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Answer(resultCallback, errorCallback, false, () =>
			{
				if (string.IsNullOrEmpty(request.Email) || string.IsNullOrEmpty(request.Password))
					throw new PlayFabRefusal(PlayFabErrorCode.InvalidParams, "Email address and password are required");
				var account = PlayFabBackend.ByEmail(request.Email) ?? throw new PlayFabRefusal(PlayFabErrorCode.AccountNotFound, "User not found");
				if (!PlayFabBackend.PasswordMatches(account, request.Password))
					throw new PlayFabRefusal(PlayFabErrorCode.InvalidEmailOrPassword, "Invalid email address or password");
				PlayFabBackend.LoggedIn = account;
				return new LoginResult { PlayFabId = account.PlayFabId, InfoResultPayload = Payload(account, request.InfoRequestParameters) };
			});
		}

		public static void RegisterPlayFabUser(RegisterPlayFabUserRequest request, Action<RegisterPlayFabUserResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Answer(resultCallback, errorCallback, false, () =>
			{
				if (request.Username == null || request.Username.Length < 3 || request.Username.Length > 20)
					throw new PlayFabRefusal(PlayFabErrorCode.InvalidParams, "Username must be between 3 and 20 characters");
				if (request.Password == null || request.Password.Length < 6 || request.Password.Length > 100)
					throw new PlayFabRefusal(PlayFabErrorCode.InvalidParams, "Password must be between 6 and 100 characters");
				if (request.Email == null || !Regex.IsMatch(request.Email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
					throw new PlayFabRefusal(PlayFabErrorCode.InvalidParams, "Email address is not valid");
				if (PlayFabBackend.ByUsername(request.Username) != null)
					throw new PlayFabRefusal(PlayFabErrorCode.UsernameNotAvailable, "Username not available");
				if (PlayFabBackend.ByEmail(request.Email) != null)
					throw new PlayFabRefusal(PlayFabErrorCode.EmailAddressNotAvailable, "Email address not available");
				PlayFabBackend.LoggedIn = PlayFabBackend.Create(request.Username, request.Email, request.Password);
				return new RegisterPlayFabUserResult { PlayFabId = PlayFabBackend.LoggedIn.PlayFabId };
			});
		}

		public static void SendAccountRecoveryEmail(SendAccountRecoveryEmailRequest request, Action<SendAccountRecoveryEmailResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Answer(resultCallback, errorCallback, false, () =>
			{
				var account = PlayFabBackend.ByEmail(request.Email) ?? throw new PlayFabRefusal(PlayFabErrorCode.AccountNotFound, "User not found");
				// Only writes a log line, where PlayFab itself emails the account a link to reset
				// its password.
				UnityEngine.Debug.Log("[PlayFab] password recovery email sent to " + account.Email);
				return new SendAccountRecoveryEmailResult();
			});
		}

		public static void GetAccountInfo(GetAccountInfoRequest request, Action<GetAccountInfoResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Answer(resultCallback, errorCallback, true, () =>
			{
				var account = (request.Username != null ? PlayFabBackend.ByUsername(request.Username) : PlayFabBackend.ByEmail(request.Email))
					?? throw new PlayFabRefusal(PlayFabErrorCode.AccountNotFound, "User not found");
				return new GetAccountInfoResult { AccountInfo = Info(account) };
			});
		}

		public static void GetPlayerCombinedInfo(GetPlayerCombinedInfoRequest request, Action<GetPlayerCombinedInfoResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Answer(resultCallback, errorCallback, true, () =>
			{
				var account = request.PlayFabId == null ? PlayFabBackend.LoggedIn : PlayFabBackend.ById(request.PlayFabId);
				return new GetPlayerCombinedInfoResult { InfoResultPayload = Payload(account, request.InfoRequestParameters) };
			});
		}

		public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Answer(resultCallback, errorCallback, true, () => new GetUserDataResult { Data = Records(PlayFabBackend.LoggedIn.Data) });
		}

		public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Answer(resultCallback, errorCallback, true, () =>
			{
				var me = PlayFabBackend.LoggedIn;
				foreach (var pair in request.Data)
				{
					me.PublicKeys.Remove(pair.Key);
					if (pair.Value == null) { me.Data.Remove(pair.Key); continue; }
					me.Data[pair.Key] = pair.Value;
					if (request.Permission == UserDataPermission.Public) me.PublicKeys.Add(pair.Key);
				}
				return new UpdateUserDataResult();
			});
		}

		public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Answer(resultCallback, errorCallback, true, () =>
			{
				PlayFabBackend.LoggedIn.DisplayName = request.DisplayName;
				return new UpdateUserTitleDisplayNameResult();
			});
		}

		public static void GetFriendsList(GetFriendsListRequest request, Action<GetFriendsListResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Answer(resultCallback, errorCallback, true, () => new GetFriendsListResult
			{
				Friends = PlayFabBackend.LoggedIn.Friends.Select(pair =>
				{
					var friend = PlayFabBackend.ById(pair.Key);
					return new FriendInfo { FriendPlayFabId = pair.Key, Username = friend.Username, TitleDisplayName = friend.DisplayName, Tags = pair.Value.ToList() };
				}).ToList()
			});
		}

		public static void SetFriendTags(SetFriendTagsRequest request, Action<SetFriendTagsResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Answer(resultCallback, errorCallback, true, () =>
			{
				var friends = PlayFabBackend.LoggedIn.Friends;
				if (!friends.ContainsKey(request.FriendPlayFabId ?? ""))
					throw new PlayFabRefusal(PlayFabErrorCode.InvalidParams, "Not a friend");
				friends[request.FriendPlayFabId] = request.Tags == null ? new List<string>() : request.Tags.ToList();
				return new SetFriendTagsResult();
			});
		}

		/// <summary>
		/// A refusal thrown by a function arrives through errorCallback here, while PlayFab reports
		/// an error thrown inside a cloud-script function in the result's Error field and calls the
		/// success callback.
		/// </summary>
		public static void ExecuteCloudScript(ExecuteCloudScriptRequest request, Action<ExecuteCloudScriptResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			Answer(resultCallback, errorCallback, true, () =>
			{
				PlayFabBackend.RunCloudScript(request.FunctionName, JsonSerializer.SerializeToElement(request.FunctionParameter));
				return new ExecuteCloudScriptResult();
			});
		}

		/// <summary>Does the call's work now (saving the backend) and answers on the next frame.</summary>
		static void Answer<T>(Action<T> resultCallback, Action<PlayFabError> errorCallback, bool needsLogin, Func<T> work)
		{
			T result = default(T);
			PlayFabError error = null;
			try
			{
				if (!NPBinding.NetworkConnectivity.IsConnected)
					throw new PlayFabRefusal(PlayFabErrorCode.ConnectionError, "Could not connect to the server");
				if (needsLogin && PlayFabBackend.LoggedIn == null)
					throw new PlayFabRefusal(PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
				result = work();
				PlayFabBackend.Save();
			}
			catch (PlayFabRefusal refusal) { error = refusal.error; }
			Engine.RunNextFrame(() =>
			{
				if (error == null) resultCallback(result);
				else errorCallback(error);
			});
		}

		static UserAccountInfo Info(PlayFabAccount account)
		{
			return new UserAccountInfo { PlayFabId = account.PlayFabId, Username = account.Username };
		}

		static Dictionary<string, UserDataRecord> Records(IEnumerable<KeyValuePair<string, string>> data)
		{
			return data.ToDictionary(pair => pair.Key, pair => new UserDataRecord { Value = pair.Value });
		}

		/// <summary>The parts asked for; another player's user data shows only its public keys, and
		/// read-only data only to its owner.</summary>
		static GetPlayerCombinedInfoResultPayload Payload(PlayFabAccount account, GetPlayerCombinedInfoRequestParams ask)
		{
			if (ask == null) return null;
			bool own = account == PlayFabBackend.LoggedIn;
			return new GetPlayerCombinedInfoResultPayload
			{
				AccountInfo = ask.GetUserAccountInfo ? Info(account) : null,
				UserData = ask.GetUserData ? Records(account.Data.Where(pair => own || account.PublicKeys.Contains(pair.Key))) : null,
				UserReadOnlyData = ask.GetUserReadOnlyData ? Records(own ? account.ReadOnlyData : new Dictionary<string, string>()) : null,
				PlayerProfile = ask.GetPlayerProfile ? new PlayerProfileModel { DisplayName = account.DisplayName } : null
			};
		}
	}
}

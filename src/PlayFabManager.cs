/*
 * Holds the local player's PlayFab session and stats, and wraps the PlayFab client calls for
 * login, friends, game invites and other players' stats. Start clears state, then logs in with the
 * stored email and password if both keys exist, or else loads guest stats from UEncryptPrefs.
 * AddPoints, TakePoints and PlayerWon change the fields, record the change under guest keys or
 * per-PlayFab-ID pending keys, and push totals with SetPlayFabPlayersUserData; a successful push
 * deletes the pending keys, and the next login adds back any that are left. Friend and invite
 * changes run Cloud Script functions, and callers get results through callbacks run from PlayFab
 * responses.
 */
using System;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using System.Linq;
using UnityEngine.SceneManagement;
using System.Text.RegularExpressions;

public class PlayFabManager : MonoBehaviour {

    /// <summary>
    /// Singleton reference set in Awake; other scripts reach the manager through it.
    /// </summary>
    public static PlayFabManager Instance;
    /// <summary>
    /// True only between a successful login or registration and the next Logout; most server calls
    /// return early while it is false.
    /// </summary>
    public bool loggedIn;
    /// <summary>
    /// Set once ReceivedLocalPlayerUserData has merged server and pending stats; Logout clears it.
    /// </summary>
    public bool localDataSet;
    /// <summary>
    /// Cleared with localPlayerFriendsList by every friend change, so a stale list is never treated
    /// as current; GetFriendsList sets both again.
    /// </summary>
    public bool pulledFriends;
    public string localPlayFabId;
    public string localUserName;
    public string localAvatarId;
    /// <summary>
    /// Running total of points gained; GetLocalPoints adds it to a base of 10000.
    /// </summary>
    public int localPointsWon;
    /// <summary>
    /// TakePoints subtracts from this, so it holds a zero or negative total that GetLocalPoints
    /// adds rather than subtracts.
    /// </summary>
    public int localPointsLost;
    /// <summary>
    /// PlayerWon raises this by one per call.
    /// </summary>
    public int localFeathers;
    /// <summary>
    /// Sent as CurrentGameRoom only when not empty; Logout resets it to empty.
    /// </summary>
    public string localCurrentRoom;
    public string localEmailAddress;

    public Dictionary<string, string> localOtherAccountInfo;
    /// <summary>
    /// Searched by avatarId in GetAvatarImage; the first match wins.
    /// </summary>
    public UIAvatarImage[] avatarImages;
    /// <summary>
    /// Returned for the special id "openseat" instead of searching avatarImages.
    /// </summary>
    public UIAvatarImage openSeatAvatarImage;

    /// <summary>
    /// Seconds spent logged in on the main menu scene since the last invite poll in Update.
    /// </summary>
    private float inviteRefreshTimer;
    /// <summary>
    /// Last list from GetFriendsList, or null after any friend change.
    /// </summary>
    public List<FriendInfo> localPlayerFriendsList;
    public List<string> sharedDataGroups = new List<string>();

    //-----------------------------------------------------------------

    void Awake() {
        // The first instance to wake becomes Instance; later instances leave it unchanged and are
        // not destroyed here.
        if (Instance == null) { Instance = this; }
    }

    //-----------------------------------------------------------------

    void Start() {
        // Logout(false) resets the fields and the UI to logged out but keeps stored credentials,
        // so InitPlayFab can still log in with them. UIManagerMain.Instance must already exist.
        Logout(false);
        InitPlayFab();
    }

    //-----------------------------------------------------------------

    public void InitPlayFab() {
        // Both credential keys must be present for an automatic login; otherwise the player starts
        // as a guest with locally stored stats.
        if (CanLoginWithSavedData()) {
            LoginWithSavedData();
            return;
        } else {
            SetupOfflinePlayer();
            return;
        }
    }

    //-----------------------------------------------------------------

    void SetupOfflinePlayer() {
        // Guest stats use fixed keys that are not tied to any account; a missing key reads as 0.
        int offlinePointsWon = UEncryptPrefs.GetInt("offlinePointsWon", 0);
        int offlinePointsLost = UEncryptPrefs.GetInt("offlinePointsLost", 0);
        int offlineFeathers = UEncryptPrefs.GetInt("offlineFeathers", 0);

        localPointsWon = offlinePointsWon;
        localPointsLost = offlinePointsLost;
        localFeathers = offlineFeathers;
        // Guests always get the "panda" avatar.
        localAvatarId = "panda";
    }

    //-----------------------------------------------------------------

    public bool CanLoginWithSavedData() {
        // Checks that keys exist, not that the credentials are valid, so a wrong stored password
        // still counts as savable data.
        if (UEncryptPrefs.HasKey("PlayFab-email") && UEncryptPrefs.HasKey("PlayFab-password")) { return true; }
        return false;
    }

    //-----------------------------------------------------------------

    void LoginWithSavedData() {
        string emailAddress = UEncryptPrefs.GetString("PlayFab-email");
        string password = UEncryptPrefs.GetString("PlayFab-password");

        LoginWithEmailPass(emailAddress, password);
    }

    //-----------------------------------------------------------------

    public void LoginWithEmailPass(string _emailAddress, string _password) {
        // The UI is switched to a logging-in state before the request; both the success path (via
        // LocalPlayerLoggedIn) and the error path call SetUILoggedIn to leave it.
        UIManagerMain.Instance.SetUILoggingIn();

        // Credentials are stored before the request and are not removed on failure, so
        // CanLoginWithSavedData stays true afterwards, which decides which keys AddPoints and the
        // other stat methods write to.
        UEncryptPrefs.SetString("PlayFab-email", _emailAddress);
        UEncryptPrefs.SetString("PlayFab-password", _password);
        PlayerPrefs.Save();

        // The login response also carries account info, user data and profile, so no further
        // request is needed to fill the local fields.
        GetPlayerCombinedInfoRequestParams requestParams = new GetPlayerCombinedInfoRequestParams {
            GetUserAccountInfo = true,
            GetUserData = true,
            GetPlayerProfile = true
        };

        LoginWithEmailAddressRequest request = new LoginWithEmailAddressRequest {
            TitleId = PlayFabSettings.TitleId,
            Email = _emailAddress,
            Password = _password,
            InfoRequestParameters = requestParams
        };

        PlayFabClientAPI.LoginWithEmailAddress(request, result => {
            Debug.Log(string.Format("Login Successful. Welcome Player:{0}!", result.PlayFabId));
            // The profile DisplayName is passed as the avatar id, because SetPlayFabPlayerProfile
            // stores localAvatarId in the display name.
            LocalPlayerLoggedIn(result.PlayFabId, result.InfoResultPayload.AccountInfo.Username, 
                result.InfoResultPayload.PlayerProfile.DisplayName, _emailAddress);
            // Merges server stats with pending local ones and sets localDataSet; it has to run
            // after LocalPlayerLoggedIn because the pending keys are built from localPlayFabId.
            ReceivedLocalPlayerUserData(result.InfoResultPayload.UserData);
            PushNotificationManager.Instance.RegisterPushNotifications();

            // Polls invites once right after login; Update repeats this every 120 seconds on the
            // main menu.
            GetGameInvites(CheckForNewInvites);

        }, error => { //OnError
            Debug.Log("LoginWithUserPass failed: " + error.ErrorMessage);
            UIManagerMain.Instance.SetUILoggedIn(false, error.Error, string.Empty);
        });
    }

    //-----------------------------------------------------------------

    public void CreateAccount(string _username, string _password, string _confirmPassword, string _emailAddress) {
        UIManagerMain.Instance.SetUILoggingIn();

        // Only ASCII letters and digits pass; the pattern uses *, so an empty username also passes
        // and is left for the server to reject.
        Regex alphanumeric = new Regex("^[a-zA-Z0-9]*$");
        if (!alphanumeric.IsMatch(_username)) {
            UIManagerMain.Instance.SetUILoggedIn(false, PlayFabErrorCode.Unknown, "Usernames can only contain alphanumeric characters. Please try again.");
            return;
        }

        // Both local checks report through SetUILoggedIn with PlayFabErrorCode.Unknown and a
        // message, and return before anything is stored or sent.
        if (_password != _confirmPassword) {
            UIManagerMain.Instance.SetUILoggedIn(false, PlayFabErrorCode.Unknown, "Passwords do not match. Please try again.");
            return;
        }

        // Credentials are stored up front so the new account can log in automatically next time;
        // the error handler deletes them again if registration fails.
        UEncryptPrefs.SetString("PlayFab-email", _emailAddress);
        UEncryptPrefs.SetString("PlayFab-password", _password);
        PlayerPrefs.Save();

        var request = new RegisterPlayFabUserRequest {
            TitleId = PlayFabSettings.TitleId,
            Username = _username,
            Email = _emailAddress,
            Password = _password,
        };

        PlayFabClientAPI.RegisterPlayFabUser(request, result => {
            // A new account starts with the "panda" avatar; SaveOfflineDataToNewPlayFabAccount
            // then writes it to the profile display name through SetPlayFabPlayerProfile.
            LocalPlayerLoggedIn(result.PlayFabId, _username, "panda", _emailAddress);
            // Moves guest stats to this account's pending keys and pushes them; it needs
            // localPlayFabId, which LocalPlayerLoggedIn has just set.
            SaveOfflineDataToNewPlayFabAccount();
            PushNotificationManager.Instance.RegisterPushNotifications();
        }, error => { //OnError
            UEncryptPrefs.DeleteKey("PlayFab-email");
            UEncryptPrefs.DeleteKey("PlayFab-password");
            UIManagerMain.Instance.SetUILoggedIn(false, error.Error, error.ErrorMessage);
        });
    }

    //-----------------------------------------------------------------

    public void SendPasswordRecoveryEmail() {
        // The address is read straight from the login panel's email field, so that panel must
        // exist when this is called.
        SendAccountRecoveryEmailRequest request = new SendAccountRecoveryEmailRequest() {
            Email = UIManagerMain.Instance.panelLogin.emailInput.text,
            TitleId = PlayFabSettings.TitleId
        };

        PlayFabClientAPI.SendAccountRecoveryEmail(request, result => {
            UIManagerMain.Instance.panelFeedback.ShowFeedback("Password recovery instructions have been emailed to you.", true);
        }, error => {
            UIManagerMain.Instance.panelFeedback.ShowFeedback("An error occured. Please check your internet connection and try again.", false);
        });
    }

    //-----------------------------------------------------------------

    void LocalPlayerLoggedIn(string _playFabId, string _username, string _avatarId, string _email) {
        // Shared by login and registration; sets the session fields and then switches the UI to
        // logged in.
        loggedIn = true;
        localPlayFabId = _playFabId;
        localUserName = _username;
        GlobalSettings.givenName = _username;
        // Clearing the cached inbox makes SearchForInboxMessages load the new account's inbox
        // instead of showing the previous one.
        GlobalSettings.inboxJSONString = null;
        localAvatarId = _avatarId;
        localEmailAddress = _email;

        UIManagerMain.Instance.SetUILoggedIn(loggedIn, PlayFabErrorCode.Unknown, string.Empty);
    }

    //-----------------------------------------------------------------

    public void Logout(bool _deleteLoginDetails) {
        // Clears session state and stats but leaves localPlayFabId and localEmailAddress as they
        // are.
        loggedIn = false;
        localDataSet = false;

        localUserName = string.Empty;
        localAvatarId = string.Empty;
        localCurrentRoom = string.Empty;
        localPointsWon = 0;
        localPointsLost = 0;
        localFeathers = 0;
        GlobalSettings.inboxJSONString = null;

        // Only an explicit logout with true forgets the credentials; Start passes false so
        // automatic login still works.
        if (_deleteLoginDetails) {
            UEncryptPrefs.DeleteKey("PlayFab-email");
            UEncryptPrefs.DeleteKey("PlayFab-password");
        }

        UIManagerMain.Instance.SetUILoggedIn(loggedIn, PlayFabErrorCode.Unknown, string.Empty);
    }

    //-----------------------------------------------------------------
    //-----------------------------------------------------------------
    //-----------------------------------------------------------------

    public void SendFriendInvite(string _recipientPlayFabId, Action<bool, string> OnResult = null) {
        // Any change to friends drops the cached list so the next screen has to call
        // GetFriendsList again.
        pulledFriends = false;
        localPlayerFriendsList = null;

        // The server-side function gets both player ids and the sender's username; the reply
        // contents are not read, only success or failure.
        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest() {
            FunctionName = "SendFriendInvite",
            FunctionParameter = new { recipientPlayFabId = _recipientPlayFabId, senderPlayFabId = localPlayFabId, 
                senderUserName = localUserName },
            GeneratePlayStreamEvent = true
        };


        PlayFabClientAPI.ExecuteCloudScript(request, result => {
            UIManagerMain.Instance.panelFeedback.ShowFeedback("Friend invite has been sent!", true);

            // OnResult is optional here, unlike in AcceptFriendInvite and DeleteFriend, which call
            // it without a null check.
            if (OnResult != null) {
                OnResult(true, _recipientPlayFabId);
            }

        }, error => {
            //OnError
            Debug.Log("Friend request sent failed: " + error.ErrorMessage);
            UIManagerMain.Instance.panelFeedback.ShowFeedback("Could not send friend invite. Please check your internet connection and try again.", false);

            if (OnResult != null) {
                OnResult(false, _recipientPlayFabId);
            }
        });
    }

    //-----------------------------------------------------------------

    public void AcceptFriendInvite(string _playFabId, Action<bool, string> OnResult) {
        pulledFriends = false;
        localPlayerFriendsList = null;

        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest() {
            FunctionName = "AcceptFriendInvite",
            FunctionParameter = new {playFabId = _playFabId, localPlayFabId = localPlayFabId, 
                localUserName = localUserName },
            GeneratePlayStreamEvent = true
        };

        PlayFabClientAPI.ExecuteCloudScript(request, result => {
            // OnResult is called without a null check, so callers must pass a callback.
            OnResult(true, _playFabId);

        }, error => {
            //OnError
            Debug.Log("Friend request accepted failed: " + error.ErrorMessage);
            UIManagerMain.Instance.panelFeedback.ShowFeedback("Could not accept friend invite. Please check your internet connection and try again.", false);

            OnResult(false, _playFabId);
        });
    }

    //-----------------------------------------------------------------

    public void DeleteFriend(string _playFabId, Action<bool, string> OnResult, bool _wasAnAcceptedFriend=true) {
        // The same Cloud Script call both removes an accepted friend and declines a pending
        // invite; _wasAnAcceptedFriend only changes the feedback text.
        pulledFriends = false;
        localPlayerFriendsList = null;

        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest() {
            FunctionName = "DeleteFriend",
            FunctionParameter = new {friendPlayFabId = _playFabId, ourPlayFabId = localPlayFabId },
			GeneratePlayStreamEvent = true
        };

        PlayFabClientAPI.ExecuteCloudScript(request, result => { 
            if (_wasAnAcceptedFriend) {
                UIManagerMain.Instance.panelFeedback.ShowFeedback("This friend has been deleted.", true);
            } else {
                UIManagerMain.Instance.panelFeedback.ShowFeedback("This friend invite was declined.", true);
            }
            OnResult(true, _playFabId);

        }, error => {
            //OnError
            Debug.Log("DeleteFriend failed: " + error.ErrorMessage);
            UIManagerMain.Instance.panelFeedback.ShowFeedback("Could not remove friend. Please check your internet connection and try again.", false);

            OnResult(false, _playFabId);
        });
    }

    //-----------------------------------------------------------------
    //-----------------------------------------------------------------
    //-----------------------------------------------------------------

    public void SendGameInvite(string _recipientPlayFabId, string _roomName, GameSpeed _gameSpeed, Action<bool, string> OnResult) {
        // The invite is a flat string of Key|Value pairs joined by '^', for example
        // "Host|A1^HostUserName|bob^RoomId|r7^...^IsOpen|true"; ProcessInvites splits it back
        // apart, so values must not contain '^' or '|'.
        string invite = "Host|" + localPlayFabId;
        invite += "^HostUserName|" + localUserName;
        invite += "^RoomId|" + _roomName;
        invite += "^GameSpeed|" + _gameSpeed.ToString();
        // The time is turned into text with the current culture, and ProcessInvites reads it back
        // with DateTime.TryParse.
        invite += "^TimeSent|" + DateTime.UtcNow;
        invite += "^AvatarId|" + localAvatarId;
        // Random.Range with int bounds excludes int.MaxValue; this id, not the PlayFab data key,
        // is what CheckForNewInvites and SetInvitesAsSeen use to track seen invites.
        invite += "^InviteId|" + UnityEngine.Random.Range(int.MinValue, int.MaxValue).ToString();
        invite += "^IsOpen|true";

        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest() {
            FunctionName = "SendGameInvite",
            FunctionParameter = new { recipientPlayFabId = _recipientPlayFabId, invite = invite},
            GeneratePlayStreamEvent = true
        };

        PlayFabClientAPI.ExecuteCloudScript(request, result => {
            UIManagerMain.Instance.panelFeedback.ShowFeedback("Game invite has been sent!", true);
            OnResult(true, _recipientPlayFabId);

            // The push notification goes out only after the Cloud Script call succeeds, and after
            // OnResult has run.
            PushNotificationManager.Instance.SendPushInviteNotification(_recipientPlayFabId);

        }, error => {
            UIManagerMain.Instance.panelFeedback.ShowFeedback("Invite failed to send. Please check your internet connection and try again.", false);
            OnResult(false, _recipientPlayFabId);
        });
    }

    //-----------------------------------------------------------------

    public void ExpireAllSentGameInvites() {
        // Called from OnApplicationQuit and OnApplicationPause; when logged out it does nothing.
        // Both the reply and any error are otherwise ignored apart from a log line.
        if (!loggedIn) { return; }

        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest() {
            FunctionName = "ExpireAllSentGameInvites",
            FunctionParameter = new { },
            GeneratePlayStreamEvent = true
        };

        PlayFabClientAPI.ExecuteCloudScript(request, result => {

        }, error => {//OnError
            Debug.Log("ExpireAllGameInvites failed");
        });
    }

    //-----------------------------------------------------------------

    public void GetGameInvites(Action<bool, GameInvite[]> OnResult) {
        // Returns without calling OnResult when logged out, so callers must not wait for a
        // callback in that case.
        if (!loggedIn) { return; }

        // Invites are read from read-only user data, which the client cannot write directly; the
        // Cloud Script functions manage them.
        GetPlayerCombinedInfoRequestParams requestParams = new GetPlayerCombinedInfoRequestParams {
            GetUserReadOnlyData = true
        };

        GetPlayerCombinedInfoRequest request = new GetPlayerCombinedInfoRequest {
            InfoRequestParameters = requestParams
        };

        PlayFabClientAPI.GetPlayerCombinedInfo(request, result => {
            // The PlayFab success callback does not by itself mean that parsing succeeded;
            // ProcessInvites reports true only after every entry has been read.
            ProcessInvites(result.InfoResultPayload.UserReadOnlyData, OnResult);

        }, error => {
            OnResult(false, null);
        });
    }

    //-----------------------------------------------------------------

    void ProcessInvites(Dictionary<string, UserDataRecord> _data, Action<bool, GameInvite[]> OnResult) {
        List<GameInvite> gameInvites = new List<GameInvite>();

        foreach (KeyValuePair<string, UserDataRecord> kp in _data) {
            // Any key containing "invite" (case-sensitive) is treated as an invite record; other
            // user data keys are skipped.
            if (kp.Key.Contains("invite")) {

                // Splits on '^' into segments, then each segment on '|' into key and value. A
                // segment without '|' or a repeated key throws before OnResult is called, and a
                // later lookup of a missing field throws KeyNotFoundException.
                var pairs = kp.Value.Value.Split('^');
                Dictionary<string, string> vars = new Dictionary<string, string>();
                for (int i = 0; i < pairs.Length; i++) {
                    var pair = pairs[i].Split('|');
                    vars.Add(pair[0], pair[1]);
                }

                GameInvite invite = new GameInvite();
                // The PlayFab data key is kept as playFabInviteId, separate from the random
                // inviteId carried inside the string.
                invite.playFabInviteId = kp.Key;
                invite.hostPlayFabId = vars["Host"];
                invite.hostUserName = vars["HostUserName"];
                invite.gameRoomId = vars["RoomId"];
                invite.avatarId = vars["AvatarId"];
                invite.inviteId = vars["InviteId"];
                // Enum.Parse throws if the stored text is not a GameSpeed name, such as one
                // written by an older enum.
                invite.gameSpeed = (GameSpeed)Enum.Parse(typeof(GameSpeed), vars["GameSpeed"]);
                // If the time text does not parse, timeSent keeps its default value.
                DateTime.TryParse(vars["TimeSent"], out invite.timeSent);
                // Only the exact text "true" counts as open; anything else, including "True", is
                // treated as closed.
                if (vars["IsOpen"] == "true") {
                    invite.isOpen = true;
                } else {
                    invite.isOpen = false;
                }

                gameInvites.Add(invite);
            }
        }
        OnResult(true, gameInvites.ToArray());
    }

    //-----------------------------------------------------------------

    public void DeleteGameInvite(string _inviteId, Action<bool> OnResult) {
        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest() {
            FunctionName = "DeleteGameInvite",
            FunctionParameter = new { inviteId = _inviteId },
            GeneratePlayStreamEvent = true
        };

        PlayFabClientAPI.ExecuteCloudScript(request, result => {
            OnResult(true);

        }, error => {
            OnResult(false);
        });
    }

    //-----------------------------------------------------------------
    //-----------------------------------------------------------------
    //-----------------------------------------------------------------

    public void AddPoints(int _pointsToAdd) {
        Debug.Log("AddPoints: " + _pointsToAdd);
        // Updates the field first, then records the same amount in one of two local stores and
        // pushes totals. For example, with stored credentials and PlayFab id X, AddPoints(30) adds
        // 30 to localPointsWon and to the key "X:OfflinePointsWon".
        this.localPointsWon += _pointsToAdd;

        // Guest with no stored credentials: the amount is added to the account-free guest key,
        // which SaveOfflineDataToNewPlayFabAccount later moves to a new account.
        if (!loggedIn && !CanLoginWithSavedData()) {
            string offlinePointsString = "offlinePointsWon";
            int offlinePointsWon = UEncryptPrefs.GetInt(offlinePointsString, 0);
            offlinePointsWon += _pointsToAdd;
            UEncryptPrefs.SetInt(offlinePointsString, offlinePointsWon);
            PlayerPrefs.Save();

        } else if (CanLoginWithSavedData()) {
            string _offlinePointsKey = localPlayFabId + ":OfflinePointsWon";
            int offlinePoints = UEncryptPrefs.GetInt(_offlinePointsKey, 0);
            offlinePoints += _pointsToAdd;
            UEncryptPrefs.SetInt(_offlinePointsKey, offlinePoints);
            PlayerPrefs.Save();
        }

        // Does nothing unless logged in; if it succeeds, the pending keys are deleted.
        SetPlayFabPlayersUserData();
    }

    //-----------------------------------------------------------------

    public void TakePoints(int _pointsToTake) {
        // Subtracts, so a positive argument makes the lost total more negative. For example, lost
        // 0 and TakePoints(25) gives -25, and with won 40, GetLocalPoints returns 10000 + 40 - 25
        // = 10015.
        this.localPointsLost -= _pointsToTake;

        // Same two-store pattern as AddPoints, with the guest and pending values also subtracted.
        if (!loggedIn && !CanLoginWithSavedData()) {
            string offlinePointsString = "offlinePointsLost";
            int offlinePointsLost = UEncryptPrefs.GetInt(offlinePointsString, 0);
            offlinePointsLost -= _pointsToTake;
            UEncryptPrefs.SetInt(offlinePointsString, offlinePointsLost);
            PlayerPrefs.Save();

        } else if (CanLoginWithSavedData()) {
            string _offlinePointsKey = localPlayFabId + ":OfflinePointsLost";
            int offlinePoints = UEncryptPrefs.GetInt(_offlinePointsKey, 0);
            offlinePoints -= _pointsToTake;
            UEncryptPrefs.SetInt(_offlinePointsKey, offlinePoints);
            PlayerPrefs.Save();
        }

        SetPlayFabPlayersUserData();
    }

    //-----------------------------------------------------------------

    public void PlayerWon(int _points) {
        // A win adds one feather regardless of _points, records it with the same guest or pending
        // rules as AddPoints, then hands the points to AddPoints, whose push also carries the new
        // feather count.
        localFeathers++;
        Debug.Log("PlayerWon: " + _points);

        if (!loggedIn && !CanLoginWithSavedData()) {
            string offlineFeathersString = "offlineFeathers";
            int offlineFeathers = UEncryptPrefs.GetInt(offlineFeathersString, 0);
            offlineFeathers++;
            UEncryptPrefs.SetInt(offlineFeathersString, offlineFeathers);
            PlayerPrefs.Save();

        } else if (CanLoginWithSavedData()) {
            string _offlineFeathersKey = localPlayFabId + ":OfflineFeathers";
            int offlineFeathers = UEncryptPrefs.GetInt(_offlineFeathersKey, 0);
            offlineFeathers++;
            UEncryptPrefs.SetInt(_offlineFeathersKey, offlineFeathers);
            PlayerPrefs.Save();
        }

        AddPoints(_points);
    }

    //-----------------------------------------------------------------

    public void SetAvatarImage(string _avatarId) {
        // The avatar id is stored as the PlayFab display name, which is where login and
        // GetOtherPlayUserData read it from.
        localAvatarId = _avatarId;
        SetPlayFabPlayerProfile();
    }

    //-----------------------------------------------------------------

    public void GetLocalPlayersUserData(Action<Dictionary<string, UserDataRecord>> OnResult) {
        GetUserDataRequest request = new GetUserDataRequest();

        PlayFabClientAPI.GetUserData(request, result => {
            // OnResult is only called on success; on error the caller gets no callback.
            OnResult(result.Data);
        }, error => { //OnError
            Debug.Log("GetPlayersAccountInfo error: " + error.ErrorMessage);
        });
    }

    //-----------------------------------------------------------------

    public void SetPlayFabPlayersUserData(bool newUser = false) {
        // Logged-out calls are dropped, so guest progress lives only in the guest keys until an
        // account is created.
        if (!loggedIn) { return; }

        Dictionary<string, string> data = new Dictionary<string, string>();
        // Fields equal to int.MinValue and an empty current room are left out, so the server keeps
        // its previous values for those keys.
        if (localPointsWon != int.MinValue) { data.Add("PointsWon", localPointsWon.ToString()); }
        if (localPointsLost != int.MinValue) { data.Add("PointsLost", localPointsLost.ToString()); }
        if (localFeathers != int.MinValue) { data.Add("Feathers", localFeathers.ToString()); }
        if (localCurrentRoom != string.Empty) { data.Add("CurrentGameRoom", localCurrentRoom); }

        // Inbox is always written, even when the cached value is null, so it needs to be loaded or
        // set before stats are pushed.
        data.Add("Inbox", GlobalSettings.inboxJSONString);

        UpdateUserDataRequest request = new UpdateUserDataRequest() {
            Data = data,
            Permission = UserDataPermission.Public
        };

        PlayFabClientAPI.UpdateUserData(request, result => {
            // The server now holds the totals, so pending offline deltas are cleared to avoid
            // adding them again at the next login.
            UEncryptPrefs.DeleteKey(localPlayFabId + ":OfflinePointsWon");
            UEncryptPrefs.DeleteKey(localPlayFabId + ":OfflinePointsLost");
            UEncryptPrefs.DeleteKey(localPlayFabId + ":OfflineFeathers");

        }, error => { //OnError
            Debug.Log("Update data failed: " + error.ErrorMessage);
        });
    }

    //-----------------------------------------------------------------

    void SaveOfflineDataToNewPlayFabAccount() {
        // Reads and then deletes the guest keys, so guest progress is moved to an account once and
        // not carried into later accounts.
        int pointsWon = UEncryptPrefs.GetInt("offlinePointsWon", 0);
        int pointsLost = UEncryptPrefs.GetInt("offlinePointsLost", 0);
        int feathers = UEncryptPrefs.GetInt("offlineFeathers", 0);

        UEncryptPrefs.DeleteKey("offlinePointsWon");
        UEncryptPrefs.DeleteKey("offlinePointsLost");
        UEncryptPrefs.DeleteKey("offlineFeathers");

        // Re-stored as this account's pending keys, so the values survive and are merged at the
        // next login if the push below fails.
        UEncryptPrefs.SetInt(localPlayFabId + ":OfflinePointsWon", pointsWon);
        UEncryptPrefs.SetInt(localPlayFabId + ":OfflinePointsLost", pointsLost);
        UEncryptPrefs.SetInt(localPlayFabId + ":OfflineFeathers", feathers);
        PlayerPrefs.Save();

        // Pushes localPointsWon and the other fields, which still hold the guest values loaded by
        // SetupOfflinePlayer unless play changed them since.
        SetPlayFabPlayersUserData(true);
        SetPlayFabPlayerProfile();
    }

    //-----------------------------------------------------------------

    void SetPlayFabPlayerProfile() {
        // The display name holds the avatar id rather than a readable name; the username is kept
        // separately in account info.
        UpdateUserTitleDisplayNameRequest request = new UpdateUserTitleDisplayNameRequest() {
            DisplayName = localAvatarId
        };

        PlayFabClientAPI.UpdateUserTitleDisplayName(request, result => {
        }, error => {
            //OnError
            Debug.Log("UpdateUserTitleDisplayName failed: " + error.ErrorMessage);
        });
    }

    //-----------------------------------------------------------------

    void ReceivedLocalPlayerUserData(Dictionary<string, UserDataRecord> _data) {

        // Server values replace the fields only when a key exists and parses; otherwise the
        // current field value is kept.
        if (_data.ContainsKey("PointsWon")) { int.TryParse(_data["PointsWon"].Value, out localPointsWon); }
        if (_data.ContainsKey("PointsLost")) { int.TryParse(_data["PointsLost"].Value, out localPointsLost); }
        if (_data.ContainsKey("Feathers")) { int.TryParse(_data["Feathers"].Value, out localFeathers); }

        // Pending offline deltas are added on top of the server totals. For example, server
        // PointsWon 200 and pending 30 give localPointsWon 230; the pending key stays until the
        // next successful SetPlayFabPlayersUserData.
        if (UEncryptPrefs.HasKey(localPlayFabId + ":OfflinePointsWon")) {
            localPointsWon += UEncryptPrefs.GetInt(localPlayFabId + ":OfflinePointsWon");
        }
        if (UEncryptPrefs.HasKey(localPlayFabId + ":OfflinePointsLost")) {
            localPointsLost += UEncryptPrefs.GetInt(localPlayFabId + ":OfflinePointsLost");
        }
        if (UEncryptPrefs.HasKey(localPlayFabId + ":OfflineFeathers")) {
            localFeathers += UEncryptPrefs.GetInt(localPlayFabId + ":OfflineFeathers");
        }

        localDataSet = true;
    }

    //-----------------------------------------------------------------
    //TAGS
    //-----------------------------------------------------------------

    public void UpdatePlayerTags(string _recipientPlayFabId, List<string> _tags) {
        // Sets the whole tag list on the friend entry to _tags; errors are only logged.
        SetFriendTagsRequest request = new SetFriendTagsRequest() {
            FriendPlayFabId = _recipientPlayFabId,
            Tags = _tags
        };

        PlayFabClientAPI.SetFriendTags(request, result => {
        }, error => {
            Debug.Log("UpdatePlayerTags failed: " + error.ErrorMessage);
        });
    }

    //-----------------------------------------------------------------
    //HELPERS
    //-----------------------------------------------------------------

    public UIAvatarImage GetAvatarImage(string _avatarId) {
        // A missing id falls back to "panda", the default avatar used for guests and new accounts.
        if(_avatarId == string.Empty || _avatarId == null) { _avatarId = "panda"; }

        UIAvatarImage avatarImage;

        // "openseat" is a reserved id that maps to the separate openSeatAvatarImage field rather
        // than an entry in avatarImages.
        if (_avatarId == "openseat") {
            avatarImage = openSeatAvatarImage;

        } else {
            avatarImage = avatarImages.Where(a => a.avatarId == _avatarId).FirstOrDefault();
           
        }

        // An unknown id logs an error and returns null, so callers have to handle null.
        if (avatarImage != null) {
            return avatarImage;
        }

        Debug.LogError("Could not find avatar image with id: " + _avatarId);
        return null;
    }

    //-----------------------------------------------------------------

    public void GetFriendsList(Action<bool, List<FriendInfo>, FriendMenuType> OnResult, FriendMenuType _menuType) {
        // Returns without calling OnResult when logged out.
        if (!loggedIn) { return; }

        GetFriendsListRequest request = new GetFriendsListRequest();
        PlayFabClientAPI.GetFriendsList(request,
            result => { //OnSuccess
                // The fetched list is cached on the manager and also handed to the caller,
                // together with the menu type that was passed in.
                pulledFriends = true;
                localPlayerFriendsList = result.Friends;
                OnResult(true, result.Friends, _menuType);
            },
            error => { //OnError
                Debug.Log("GetFriendsList failed: " + error.ErrorMessage);
                OnResult(false, null, _menuType);
                // On error OnResult runs before the feedback panel is shown.
                UIManagerMain.Instance.panelFeedback.ShowFeedback("Could not get your friends list. Please check your internet connection and try again.", false);
            });
    }

    //-----------------------------------------------------------------

    public void SearchForFriend(Action<string, string, string> OnResult, string _input, bool _inputIsUsername) {
        GetAccountInfoRequest request;

        if (_inputIsUsername) {
            request = new GetAccountInfoRequest() {
                Username = _input
            };
        } else {
            request = new GetAccountInfoRequest() {
                Email = _input
            };
        }

        // Searching for your own username or email gives an empty result and a message, without a
        // server call.
        if (_input == localUserName || _input == localEmailAddress) {
            OnResult(string.Empty, string.Empty, string.Empty);
            UIManagerMain.Instance.panelFeedback.ShowFeedback("Please search for friends using their Birdie Bam username or email address.", false);

        } else {

            PlayFabClientAPI.GetAccountInfo(request,
                result => { //OnSuccess
                    // The avatar in the result is always "panda"; the other player's real avatar
                    // is not fetched here.
                    OnResult(result.AccountInfo.PlayFabId, result.AccountInfo.Username, "panda");
                },
                error => { //OnError
                    Debug.Log("SearchForFriend failed: " + error.ErrorMessage);
                    // A failed username lookup is retried once with the same text as an email;
                    // only a failed email lookup reports "not found" with empty strings.
                    if (_inputIsUsername) {
                        SearchForFriend(OnResult, _input, false);
                    } else {
                        OnResult(string.Empty, string.Empty, string.Empty);
                        UIManagerMain.Instance.panelFeedback.ShowFeedback("Could not find that player.\nPlease try again.", false);
                    }

                });
        }
    }

    //-----------------------------------------------------------------

    public void GetOtherPlayerAccountInfo(Player _player, Action<bool, Player> OnResult=null) {
        // Resolves a missing PlayFab id from the player's username first, then loads that player's
        // data; the passed Player object is filled in place.
        if(_player.playFabId == string.Empty || _player.playFabId == null) {
            GetAccountInfoRequest request = new GetAccountInfoRequest {
                Username = _player.playerName
            };

            PlayFabClientAPI.GetAccountInfo(request,
                result => { //OnSuccess
                    _player.playFabId = result.AccountInfo.PlayFabId;
                    GetOtherPlayUserData(_player, OnResult);
                },
                error => { //OnError
                    // If the id cannot be found the data request is skipped and OnResult gets
                    // false with the unchanged player.
                    if (OnResult != null) { OnResult(false, _player); }
                    Debug.Log("Could not get other player's play fab id");
                });

        } else {
            GetOtherPlayUserData(_player, OnResult);
        }
    }

    //-----------------------------------------------------------------

    void GetOtherPlayUserData(Player _player, Action<bool, Player> OnResult=null) {
        // Reads the other player's public user data and profile and writes them into the Player
        // instance.
        GetPlayerCombinedInfoRequestParams requestParams = new GetPlayerCombinedInfoRequestParams {
            GetUserAccountInfo = true,
            GetUserData = true,
            GetPlayerProfile = true
        };

        GetPlayerCombinedInfoRequest request = new GetPlayerCombinedInfoRequest {
            PlayFabId = _player.playFabId,
            InfoRequestParameters = requestParams
        };

        PlayFabClientAPI.GetPlayerCombinedInfo(request, result => {
            if (result.InfoResultPayload.UserData.ContainsKey("PointsWon")) {
                // Each stat is written only if its key exists; a missing key leaves the Player's
                // current value as it is.
                int.TryParse(result.InfoResultPayload.UserData["PointsWon"].Value, out _player.playFabPointsWon);
            }
            if (result.InfoResultPayload.UserData.ContainsKey("PointsLost")) {
                int.TryParse(result.InfoResultPayload.UserData["PointsLost"].Value, out _player.playFabPointsLost);
            }
            if (result.InfoResultPayload.UserData.ContainsKey("Feathers")) {
                int.TryParse(result.InfoResultPayload.UserData["Feathers"].Value, out _player.playFabFeathers);
            }

            // The display name is read as the avatar id, matching SetPlayFabPlayerProfile.
            _player.playFabAvatarImageId = result.InfoResultPayload.PlayerProfile.DisplayName;
            // Set only on success, so it marks a Player whose PlayFab stats have been loaded.
            _player.pulledPlayFabInfo = true;
            if(OnResult != null) { OnResult(true, _player); }

        }, error => {
            Debug.Log("Could not get other player's user data");
            if (OnResult != null) { OnResult(false, _player); }
        });
    }

    //-----------------------------------------------------------------

    public void GetOtherPlayUserData(string _playFabId, Action<bool, PlayFabInfo> OnRecievedInfo=null) {
        // Same request as the Player overload, but it returns a new PlayFabInfo and changes
        // nothing else.
        GetPlayerCombinedInfoRequestParams requestParams = new GetPlayerCombinedInfoRequestParams {
            GetUserAccountInfo = true,
            GetUserData = true,
            GetPlayerProfile = true
        };

        GetPlayerCombinedInfoRequest request = new GetPlayerCombinedInfoRequest {
            PlayFabId = _playFabId,
            InfoRequestParameters = requestParams
        };

        PlayFabClientAPI.GetPlayerCombinedInfo(request, result => {
            // Missing or unparsable stats count as 0, so a player with no data gets 10000 points.
            int pointsWon = 0;
            int pointsLost = 0;
            int feathers = 0;

            if (result.InfoResultPayload.UserData.ContainsKey("PointsWon")) { int.TryParse(result.InfoResultPayload.UserData["PointsWon"].Value, out pointsWon); }
            if (result.InfoResultPayload.UserData.ContainsKey("PointsLost")) { int.TryParse(result.InfoResultPayload.UserData["PointsLost"].Value, out pointsLost); }
            if (result.InfoResultPayload.UserData.ContainsKey("Feathers")) { int.TryParse(result.InfoResultPayload.UserData["Feathers"].Value, out feathers); }

            // Same formula as GetLocalPoints: base 10000 plus won plus the negative lost total.
            // For example, won 500 and lost -200 give 10300.
            int points = 10000 + pointsWon + pointsLost;

            PlayFabInfo info = new PlayFabInfo();
            info.username = result.InfoResultPayload.AccountInfo.Username;
            info.points = points;
            info.feathers = feathers;
            info.avatarId = result.InfoResultPayload.PlayerProfile.DisplayName;

            if (OnRecievedInfo != null) { OnRecievedInfo(true, info); }

        }, error => {
            Debug.Log("Could not get other player's user data");
            if (OnRecievedInfo != null) { OnRecievedInfo(false, null); }
        });
    }

    public int GetLocalPoints() {
        // localPointsLost is kept zero or negative by TakePoints, so adding it lowers the score.
        return 10000 + localPointsWon + localPointsLost;
    }

    //-----------------------------------------------------------------

    public void SearchForInboxMessages(Action<string> OnResult) {
        if (loggedIn) {
            GetUserDataRequest request = new GetUserDataRequest();

            // On success the cache is replaced only if the Inbox key exists; otherwise the earlier
            // cached value, which may be null, is returned.
            PlayFabClientAPI.GetUserData(request, result => {
                if (result.Data.ContainsKey("Inbox")) {
                    GlobalSettings.inboxJSONString = result.Data["Inbox"].Value;
                }
                OnResult(GlobalSettings.inboxJSONString);
            }, error => { //OnError
               // On error the caller gets the cached inbox instead of nothing.
               OnResult(GlobalSettings.inboxJSONString);
            });

        } else {
            // Logged-out players always get an empty string, never null.
            OnResult(string.Empty);
        }
    }

    //-----------------------------------------------------------------

    public void CheckForNewInvites(bool _success, GameInvite[] _gameInvites) {
        if (_success) {
            foreach (var invite in _gameInvites) {
                // An invite needs the alert badge only if it is open and its inviteId has no
                // ":Seen" key; this method can show the badge but never hides it.
                if (!UEncryptPrefs.HasKey(invite.inviteId + ":Seen")){
                    // UIPanelMainMenu.Instance may be missing outside the main menu, so it is
                    // checked before use.
                    if(invite.isOpen && UIPanelMainMenu.Instance) {
                        UIPanelMainMenu.Instance.ShowInviteAlertBadge(true);
                    }
                }
            }
        }
    }

    public void SetInvitesAsSeen(GameInvite[] _gameInvites) {
        foreach (var invite in _gameInvites) {
            // Seen markers are kept per inviteId on this device, so they are not shared across
            // devices or accounts.
            UEncryptPrefs.SetString(invite.inviteId + ":Seen", "true");
        }
        PlayerPrefs.Save();
    }

    //-----------------------------------------------------------------

    void Update() {
        if (loggedIn) {
            // The timer only runs while logged in on the main menu scene; elsewhere it keeps its
            // value and carries on when the player returns.
            if (SceneManager.GetActiveScene().name == "MainMenuScene") {
                inviteRefreshTimer += Time.deltaTime;
                // Polls the server for invites after each 120 seconds of main-menu time; for
                // example, 60 s in the menu, a match, then 60 s more triggers the poll.
                if (inviteRefreshTimer >= 120) {//run every 2 minutes
                    inviteRefreshTimer = 0;                    
                    GetGameInvites(CheckForNewInvites);
                }
            }
        }
    }

    public void SetFriendInvitesAsSeen() {
        // Runs a Cloud Script function with no parameters; the reply is ignored and errors are
        // only logged.
        ExecuteCloudScriptRequest request = new ExecuteCloudScriptRequest() {
            FunctionName = "SetFriendInvitesAsSeen",
            FunctionParameter = new { },
            GeneratePlayStreamEvent = true
        };

        PlayFabClientAPI.ExecuteCloudScript(request, result => {

        }, error => {
            //OnError
            Debug.Log("SetFriendInvitesAsSeen failed: " + error.ErrorMessage);
        });
    }

    private void OnApplicationQuit() {
        // Invites sent by this player are expired when the app quits, so recipients do not join a
        // game whose host has left.
        ExpireAllSentGameInvites();
    }

    void OnApplicationPause(bool _isPaused) { 
        // _isPaused is not checked, so this runs both when the app pauses and when it resumes.
        ExpireAllSentGameInvites();
    }
}

/*
 * Sets up the PlayFab Android push plugin on Awake and sends game invites by running the
 * "SendPushNote" cloud script with a message built from the local user name, a title and the
 * recipient's PlayFab id. Registration is triggered manually, and invite results are only logged.
 */
using UnityEngine;
using PlayFab.ClientModels;
using PlayFab;
using PlayFab.Android;

public class PushNotificationManager : MonoBehaviour 
{
    public static PushNotificationManager Instance;    
    string androidSenderId = "YOUR_ANDROID_SENDER_ID";

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }

        // Setup runs on every Awake, even for an instance that does not become Instance.
        PlayFabAndroidPushPlugin.Setup(androidSenderId);
    }

    public void RegisterPushNotifications()
    {        
        PlayFabAndroidPushPlugin.TriggerManualRegistration(null);
    }

    public void SendPushInviteNotification(string recipientPlayFabId)
    {
        var request = new ExecuteCloudScriptRequest
        {            
            FunctionName = "SendPushNote",
            FunctionParameter = new {  messageToSend = PlayFabManager.Instance.localUserName + " invited you to play Mah Jongg with them.", messageTitle = "Game Invite", recipientId = recipientPlayFabId },  
            GeneratePlayStreamEvent = true, // Optional - Shows this event in PlayStream
        };

        PlayFabClientAPI.ExecuteCloudScript(request, (ExecuteCloudScriptResult result) =>
        {            
            Debug.Log("Push successful");
        }, (PlayFabError error) =>
        {            
            Debug.Log("Push failed: " + error.ErrorMessage);
        });
    }
}

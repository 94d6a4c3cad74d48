/*
 * Sends menu and gameplay analytics events to a Google Analytics client. Awake records the first
 * instance as a static singleton and starts tracking through Manager. Callers pass an action as an
 * enum or a raw string. LogGameEvent chooses the category from GlobalSettings. Every path ends in
 * LogEvent, which turns enums into their names, prints a debug line, and forwards through
 * sendEvent to Manager.Client.SendEventHit.
 */
using UnityEngine;
using SA.Analytics.Google;

using System.ComponentModel;
using System.Reflection;

public class AnalyticsManager : MonoBehaviour {

    /// <summary>
    /// Set by the first instance to run Awake. Later instances leave it unchanged.
    /// </summary>
    public static AnalyticsManager Instance;

    void Awake(){
        if( Instance == null){
            Instance = this;
        }
        // This runs on every Awake, including instances that did not become Instance.
        Manager.StartTracking ();
    }



    public void LogMainMenuEvent(GoogleAnalyticsTypeEnum.EventsToTrack _eventType) {
        // Menu events always use the MainMenu category, an empty label and a value of -1.
        LogEvent(GoogleAnalyticsTypeEnum.EventTypes.MainMenu, _eventType, string.Empty, -1);
    }

    public void LogMainMenuEvent(string _eventStr) {
        LogEvent(GoogleAnalyticsTypeEnum.EventTypes.MainMenu, _eventStr, string.Empty, -1);
    }

    public void LogGameEvent(GoogleAnalyticsTypeEnum.EventsToTrack _eventType) {
        // Singleplayer is checked first and wins over multiplayerGameType; any multiplayer type
        // other than PlayWithFriends is reported as RandomMatch_Game.
        if (GlobalSettings.isSingleplayer) {
            LogEvent(GoogleAnalyticsTypeEnum.EventTypes.SinglePlayer_Game, _eventType, string.Empty, -1);
        } else if (GlobalSettings.multiplayerGameType == MultiplayerGameType.PlayWithFriends) {
            LogEvent(GoogleAnalyticsTypeEnum.EventTypes.PlayWithFriends_Game, _eventType, string.Empty, -1);
        } else {
            LogEvent(GoogleAnalyticsTypeEnum.EventTypes.RandomMatch_Game, _eventType, string.Empty, -1);
        }
    }

    /// <summary>
    /// Chooses the category the same way as the enum overload, so the two overloads must be kept in
    /// step.
    /// </summary>
    public void LogGameEvent(string _eventStr) {
        if (GlobalSettings.isSingleplayer) {
            LogEvent(GoogleAnalyticsTypeEnum.EventTypes.SinglePlayer_Game, _eventStr, string.Empty, -1);
        } else if (GlobalSettings.multiplayerGameType == MultiplayerGameType.PlayWithFriends) {
            LogEvent(GoogleAnalyticsTypeEnum.EventTypes.PlayWithFriends_Game, _eventStr, string.Empty, -1);
        } else {
            LogEvent(GoogleAnalyticsTypeEnum.EventTypes.RandomMatch_Game, _eventStr, string.Empty, -1);
        }
    }


	public void LogEvent(GoogleAnalyticsTypeEnum.EventTypes _cat, string _action, string _label = "", int _value = -1){

        // The category sent is the enum member's name, so EventTypes.MainMenu is sent as
        // "MainMenu". Renaming a member changes the reported category.
        string logCat = _cat.ToString();

        print ("LogEvent / logCat =  " + logCat + " / logEvent = " + _action);
        sendEvent (logCat, _action, _label, _value);
	}

    /// <summary>
    /// Same as the string overload, except the action is also sent as its enum name, such as an
    /// EventsToTrack member becoming its identifier text.
    /// </summary>
    public void LogEvent(GoogleAnalyticsTypeEnum.EventTypes _cat, GoogleAnalyticsTypeEnum.EventsToTrack _action, string _label = "", int _value = -1) {

        string logCat = _cat.ToString();
        string logEvent = _action.ToString();

        print ("LogEvent / logCat =  " + logCat + " / logEvent = " + logEvent);
        sendEvent (logCat, logEvent, _label, _value);
	}




	public void sendEvent(string _cat, string _action, string _label, int _value){

        // Label and value are passed through unchanged; the defaults from LogEvent are an empty
        // label and -1.
        Manager.Client.SendEventHit (_cat, _action, _label, _value, false);
	}


    /// <summary>
    /// Description属性が指定されていればその内容を取得する
    /// </summary>
    /// <param name="_type">列挙値</param>
    /// <returns>Description属性内に記述した説明文</returns>
    private string getTypeDescriptionString(GoogleAnalyticsTypeEnum.EventTypes _type) {
        string description = string.Empty;

        // Finds the enum member's field by name through reflection, so that its attributes can be
        // read.
        FieldInfo fi = _type.GetType().GetField(_type.ToString());
        DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
        // Returns an empty string when the member has no DescriptionAttribute, or the first
        // attribute's text when it has one.
        if (attributes != null && attributes.Length > 0) {
            description = attributes[0].Description;
        }
        return description;
    }
    /// <summary>
    /// Reads the DescriptionAttribute the same way as getTypeDescriptionString, but for
    /// EventsToTrack members.
    /// </summary>
    private string getEventDescriptionString(GoogleAnalyticsTypeEnum.EventsToTrack _type) {
        string description = string.Empty;

        FieldInfo fi = _type.GetType().GetField(_type.ToString());
        DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
        if (attributes != null && attributes.Length > 0) {
            description = attributes[0].Description;
        }
        return description;
    }
		
}

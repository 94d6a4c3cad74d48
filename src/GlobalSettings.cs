/*
 * Holds process-wide static settings shared by every scene: multiplayer session flags, table
 * layout sizes and positions, turn timers and game speed. Statics survive SceneManager.LoadScene,
 * so values set before GameManager reloads or quits carry into the next scene. A second class
 * declares the tracked event identifiers and event categories.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityCommons;

public class GlobalSettings : MonoBehaviour
{
	// Multiplayer
	public static bool isSingleplayer = true;
    public static string givenName = "Player";
    public static MultiplayerGameType multiplayerGameType;
    /// <summary>
    /// Set by GameManager.PlayAgain for the local player's choice; it persists across the reload of
    /// the game scene.
    /// </summary>
    public static bool playAgain = false;
    public static int nPlayerInPreviousGame;
    public static string gameIdFromInviteJoined;
    public static SeatPosition lastSeatPosition;

	// Layout
	public static float tileWidthInWall;
	public static float tileHeightInWall;
	public static float tileDepthInWall;
	public static float tileWidthInRack;
	public static float tileHeightInRack;
	public static float tileDepthInRack;

	public static float halfTileWidth;
	public static float halfTileHeight;
	public static float halfTileDepth;


	/// <summary>
	/// Rack tiles are scaled 0.045 against 0.032 in the wall, about 1.4 times larger.
	/// </summary>
	public static Vector3 tileScaleInWall = new Vector3(0.032f, 0.032f, 0.032f);
	public static Vector3 tileScaleInRack = new Vector3(0.045f, 0.045f, 0.045f);
	/// <summary>
	/// Places the play marker 0.26 units above the tile.
	/// </summary>
	public static Vector3 playMarkerPosAboveTile = new Vector3(0, 0.26f, 0);

	/// <summary>
	/// Top and bottom player buttons mirror each other at y ±464, left and right at x ±630 with y
	/// 68.
	/// </summary>
	public static Vector3 playerButtonPosTop = new Vector3(0, 464, 0);
	public static Vector3 playerButtonPosBottom = new Vector3(0, -464, 0);
	public static Vector3 playerButtonPosLeft = new Vector3(-630, 68, 0);
	public static Vector3 playerButtonPosRight = new Vector3(630, 68, 0);

    /// <summary>
    /// Fully opaque, alpha 255.
    /// </summary>
    public static Color32 playerMarkerColor = new Color32(238, 114, 246, 255);

    public static int discardedTilesPerRow = 13;

	public static bool joinedANewGame = false;

    // Game Settings
    public static GameSpeed gameSpeed = GameSpeed.Slow;

    /// <summary>
    /// Set by GameManager.SetGameOptions during GameSetup for Slow and Fast; before that they hold
    /// 0 or the values from the last game.
    /// </summary>
    public static float discardTileTime;
	public static float playerTurnTime;
	public static float charlestonTime;

	public static float npcTurnTime;
    public static float npcChooseCharlestonTileTime;
    public static float npcCallMahjonggDelay;
    public static float npcCallTileDelay;

    public static float seatPositioningDelay;

    public static Vector3 playMarkerCharlestonPos = new Vector3(0, 178, 0);

	/// <summary>
	/// Cleared by GameManager.Awake and set by StartGame.
	/// </summary>
	public static bool newGameSettingsCompleted = false;

	/// <summary>
	/// One shared dictionary for the whole process; a scene reload alone does not reset it.
	/// </summary>
	public static Dictionary<int, SeatPosition> previousSeatPositions = new Dictionary<int, SeatPosition>();

	public static string inboxJSONString;

}

/// <summary>
/// Groups two enums of tracked event names; each member carries a System.ComponentModel Description
/// attribute.
/// </summary>
public class GoogleAnalyticsTypeEnum
{
    /// <summary>
    /// Member values follow declaration order, so inserting a member shifts the numeric value of
    /// every later one and changes any value stored or sent as a number.
    /// </summary>
    public enum EventsToTrack
    {
        [System.ComponentModel.Description("")]
        Init,

        [System.ComponentModel.Description("")]
        NavClick_ShareApp,

        [System.ComponentModel.Description("")]
        NavClick_SettingsMenu,

        [System.ComponentModel.Description("")]
        SubNavClick_Settings_BBWebsite,
        [System.ComponentModel.Description("")]
        SubNavClick_Settings_FAQ,
        [System.ComponentModel.Description("")]
        SubNavClick_Settings_MusicToggleOn,
        [System.ComponentModel.Description("")]
        SubNavClick_Settings_MusicToggleOff,
        [System.ComponentModel.Description("")]
        SubNavClick_Settings_SFXToggleOn,
        [System.ComponentModel.Description("")]
        SubNavClick_Settings_SFXToggleOff,
        [System.ComponentModel.Description("")]
        SubNavClick_Settings_BBDeveloperWebsite,
        [System.ComponentModel.Description("")]
        SubNavClick_Settings_ELDAVELDeveloperWebsite,

        [System.ComponentModel.Description("")]
        NavClick_InboxMenu,

        [System.ComponentModel.Description("")]
        SubNavClick_Inbox_ViewMessageNumber_,
        [System.ComponentModel.Description("")]
        SubNavClick_Inbox_PrintHands,

        [System.ComponentModel.Description("")]
        NavClick_UserAccountMenu,

        [System.ComponentModel.Description("")]
        SubNavClick_UserAccount_EditUserIcon,
        [System.ComponentModel.Description("")]
        SubNavClick_UserAccount_AddFriend,

        [System.ComponentModel.Description("")]
        NavClick_FriendsMenu,

        [System.ComponentModel.Description("")]
        SubNavClick_Friends_FriendsList,
        [System.ComponentModel.Description("")]
        SubNavClick_Friends_FindNewFriends,
        [System.ComponentModel.Description("")]
        SubNavClick_Friends_FriendInvites,

        [System.ComponentModel.Description("")]
        NavClick_LoginMenu,
        [System.ComponentModel.Description("")]
        NavClick_Logout,
        [System.ComponentModel.Description("")]
        SubNavClick_Login,
        [System.ComponentModel.Description("")]
        SubNavClick_CreateAccount,

        [System.ComponentModel.Description("")]
        NavClick_StartGame,
        [System.ComponentModel.Description("")]
        NavClick_ExitGame,
        [System.ComponentModel.Description("")]
        NavClick_ShowBBHands,
        [System.ComponentModel.Description("")]
        SubNavClick_SelectHandNumber_,

        [System.ComponentModel.Description("")]
        NavClick_VoteSecondCharleston,
        [System.ComponentModel.Description("")]
        NavClick_VoteOptionalCharleston,

        [System.ComponentModel.Description("")]
        SubNavClick_AcceptGameInvite,
        [System.ComponentModel.Description("")]
        SubNavClick_DeclineGameInvite,
        [System.ComponentModel.Description("")]
        SubNavClick_SendGameInvite,

        [System.ComponentModel.Description("")]
        NavClick_OpenChat,
        [System.ComponentModel.Description("")]
        SubNavClick_SendChatMessage,
        [System.ComponentModel.Description("")]
        SubNavClick_SendQuickChatMessage,

        [System.ComponentModel.Description("")]
        NavClick_InGameFriendsMenu,

        [System.ComponentModel.Description("")]
        NavClick_Pung,
        [System.ComponentModel.Description("")]
        NavClick_Kong,
        [System.ComponentModel.Description("")]
        NavClick_Quint,
        [System.ComponentModel.Description("")]
        NavClick_MahJongg,
        [System.ComponentModel.Description("")]
        NavClick_SortTiles,
        [System.ComponentModel.Description("")]
        NavClick_DefineJoker,
        [System.ComponentModel.Description("")]
        NavClick_SwapJoker,
        [System.ComponentModel.Description("")]
        NavClick_Discard,        
        [System.ComponentModel.Description("")]
        NavClick_Submit,
        [System.ComponentModel.Description("")]
        NavClick_Pass,

        [System.ComponentModel.Description("")]
        User_Disconnected,
        [System.ComponentModel.Description("")]
        User_Resumed
    }

    /// <summary>
    /// Event categories by game mode: main menu, singleplayer, friends and random match.
    /// </summary>
    public enum EventTypes
    {
        [System.ComponentModel.Description("")]
        MainMenu,
        [System.ComponentModel.Description("")]
        SinglePlayer_Game,
        [System.ComponentModel.Description("")]
        PlayWithFriends_Game,
        [System.ComponentModel.Description("")]
        RandomMatch_Game
    }
}

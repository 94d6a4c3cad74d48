/*
 * Serializable record of one game invitation: sender, room, speed, send time and open flag.
 */
using System;

[Serializable]
public class GameInvite
{
	public string playFabInviteId;
	public string hostUserName;
	public string hostPlayFabId;
	public string gameRoomId;
    public GameSpeed gameSpeed;
	public DateTime timeSent;
	public string avatarId;
    public string inviteId;
    public bool isOpen; 
}

/*
 * Serializable record for one inbox message: who may access it, its list position, its deleted,
 * opened and locked flags, and the texts and IDs used to display it.
 */
using UnityEngine;
using System;

[Serializable()]
public class InboxMessageItemData  {

	public MessageAccessType AccessType;
	public int PositionInList = -1;
	public bool HasBeenDeleted;
	public bool HasBeenOpened;
	public bool IsLocked;
	public string DetailMessagePrefabToLoadID = "InboxMessage-TxtDefault";
	public string HeaderTxt = string.Empty;
	public string SubTxt = string.Empty;
	public string DetailBodyTxt = string.Empty;
	public string DetailBodySpriteID = string.Empty;

	public enum MessageAccessType {
		Both,
		UserAccountsOnly,
		VisitorsOnly
	}

}

/*
 * Serializable wrapper holding the list of inbox message items.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable()]
public class InboxMessageData  {

	public List<InboxMessageItemData> MessageList;

}

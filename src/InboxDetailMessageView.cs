/*
 * Shows the body of one inbox message. Init stores the item data, copies its lock flag, and writes
 * the body text into the TextMeshPro component on bodyTxt when that object is assigned.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class InboxDetailMessageView : MonoBehaviour {

	public static InboxDetailMessageView Instance;
	public GameObject bodyTxt;
	public GameObject bodyImg;

	InboxMessageItemData m_InboxMessageItemData;
	RectTransform m_RT;
	bool m_IsLocked;

	void OnEnable() {
		
	}
		
	void OnDisable() {
		
	}
		
	void Awake() {
		// The first instance to wake becomes Instance; later instances keep running but are not
		// reachable through it.
		if (Instance == null) {
			Instance = this;
		}
		m_RT = gameObject.GetOrAddComponent<RectTransform>();
	}
		
	public void Init ( InboxMessageItemData _inboxMessageItemData ) {
		m_InboxMessageItemData = _inboxMessageItemData;
		m_IsLocked = m_InboxMessageItemData.IsLocked;
		if(bodyTxt != null) {
			bodyTxt.GetOrAddComponent<TextMeshProUGUI>().text = _inboxMessageItemData.DetailBodyTxt;
		}
	}

}

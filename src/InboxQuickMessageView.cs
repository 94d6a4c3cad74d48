using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

/// <summary>
/// Drives one row in the inbox list. Init fills the header and sub texts and shows the opened or
/// closed icon. For locked messages it hides the delete button; otherwise it animates the button
/// in. Clicking the row plays a sound and a scale punch, then raises InitDetailMessageViewEvent
/// with the row's data. The delete button raises DeleteQuickMessageViewEvent with the data and this
/// row's GameObject, so a listener can remove the row.
/// </summary>
public class InboxQuickMessageView : MonoBehaviour {

	public static InboxQuickMessageView Instance;

	public static event InitDetailMessageViewEventDel InitDetailMessageViewEvent;
	public static event DeleteQuickMessageViewEventDel DeleteQuickMessageViewEvent;

	GameObject headerTxt;
	GameObject subHeaderTxt;
	GameObject m_DeletBtn;

	InboxMessageItemData m_InboxMessageItemData;
	bool m_ClickIsAvailable;
  RectTransform m_RT;
  bool m_IsLocked;

	void OnEnable() {

	}
		
	void OnDisable() {

	}

	void Awake() {
		if (Instance == null) {
			Instance = this;
		}
		m_RT = gameObject.GetOrAddComponent<RectTransform>();
		// Requires a child named Button-Delete; without it, Find returns null and reading
		// .gameObject throws.
		m_DeletBtn = transform.Find("Button-Delete").gameObject;
		m_ClickIsAvailable = true;
	}

	public void Init ( InboxMessageItemData _inboxMessageItemData ) {
		m_InboxMessageItemData = _inboxMessageItemData;
		headerTxt = transform.Find("HeaderTxt").gameObject;
		subHeaderTxt = transform.Find("SubTxt").gameObject;
		m_IsLocked = m_InboxMessageItemData.IsLocked;

		transform.Find("Image-IconClosed").gameObject.SetActive(!m_InboxMessageItemData.HasBeenOpened);
		transform.Find("Image-IconOpened").gameObject.SetActive(m_InboxMessageItemData.HasBeenOpened);
		headerTxt.GetOrAddComponent<TextMeshProUGUI>().text = m_InboxMessageItemData.HeaderTxt;
		subHeaderTxt.GetOrAddComponent<TextMeshProUGUI>().text = m_InboxMessageItemData.SubTxt;

    if ( m_IsLocked ) {
      m_DeletBtn.SetActive( false );
    } else {
		m_DeletBtn.GetOrAddComponent<UIMenuNavButton>().Show(0.4f, 0f, DG.Tweening.Ease.OutBack);
    }
	}

	public void OnBtnClick () {
		if ( m_ClickIsAvailable ) {
			// Blocks repeat clicks until clickAnimComplete re-enables them: the 0.25 s punch plus
			// a 0.5 s delay, about 0.75 s in total.
			m_ClickIsAvailable = false;
			
			AudioController.Play("MainBtn-Hit");
			
			Vector3 punchAmount = new Vector3( -0.05f, -0.05f, -0.05f);
			m_RT.DOPunchScale( punchAmount, 0.25f, 1 ).OnComplete(this.clickAnimComplete);
			
			// Fires after 0.25 s, the same as the punch duration; the true argument makes the
			// delay ignore Time.timeScale.
			DOVirtual.DelayedCall( 0.25f, ()=> {
				if ( InitDetailMessageViewEvent != null ) {
					InitDetailMessageViewEvent.Invoke(m_InboxMessageItemData);
				}
			}, true );
		}
	}

	void clickAnimComplete () {
		DOVirtual.DelayedCall( 0.5f, ()=> {
			m_ClickIsAvailable = true;
		}, true );
	}

	public void DeleteMessage () {
		if ( DeleteQuickMessageViewEvent != null ) {
			DeleteQuickMessageViewEvent.Invoke( m_InboxMessageItemData, this.gameObject );
		}
	}

	public delegate void DeleteQuickMessageViewEventDel(InboxMessageItemData _dataVO, GameObject _go);
	public delegate void InitDetailMessageViewEventDel(InboxMessageItemData _dataVO);

}

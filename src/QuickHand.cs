using UnityEngine;
using TMPro;

/// <summary>
/// One hand in the hands panel list; a click shows it in the panel and makes it the target hand.
/// </summary>
public class QuickHand : MonoBehaviour
{
	public int handNumber;

	public TextMeshProUGUI nameAndNumber;
	public TextMeshProUGUI quickHandPointsDescription;
	public TextMeshProUGUI shortDescription;
	public TextMeshProUGUI longDescription;

	/// <summary>
	/// Points read as on the card: "X 25" for an exposed hand, "C 25" for a concealed one.
	/// </summary>
	public void InitQuickHand(int _handNumber, string _numberAndName, string _shortDescription, string _longDescription, int _points, bool _isExposed)
	{
		handNumber = _handNumber;
		nameAndNumber.text = _numberAndName;
		shortDescription.text = _shortDescription;
		longDescription.text = _longDescription;
		quickHandPointsDescription.text = (_isExposed ? "X " : "C ") + _points;
	}

	public void OnButton()
	{
		UIManagerMain.Instance.panelHands.UpdateQuickHand(this);
	}
}

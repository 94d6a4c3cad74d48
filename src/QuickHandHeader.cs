using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Header of a hand type group in the hands panel, with one of its art pieces shown.
/// </summary>
public class QuickHandHeader : MonoBehaviour
{
	public TextMeshProUGUI headerText;
	public List<GameObject> headerArtObjs = new List<GameObject>();

	public void InitQuickHandHeader(string _headerText, int _artIndex)
	{
		headerText.text = _headerText;
		for (int i = 0; i < headerArtObjs.Count; i++) {
			headerArtObjs[i].SetActive(i == _artIndex);
		}
	}
}

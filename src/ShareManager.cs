using UnityEngine;

/// <summary>
/// Shares the app by opening the game's site.
/// </summary>
public class ShareManager : MonoBehaviour
{
	public static ShareManager Instance;

	public string shareUrl = "http://www.gamesite.example";

	void Awake()
	{
		if (Instance == null) {
			Instance = this;
		}
	}

	public void ShareApp()
	{
		Application.OpenURL(shareUrl);
	}
}

using UnityEngine;

/// <summary>
/// Shares the app through the device's share sheet; here the share link opens as a URL.
/// </summary>
public class ShareManager : MonoBehaviour
{
	public static ShareManager Instance;

	public string shareUrl = "https://mahjong.example/share";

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

using UnityEngine;

/// <summary>
/// One avatar picture a player can choose, found by its id.
/// </summary>
public class UIAvatarImage : MonoBehaviour
{
	public string avatarId;
	public Sprite bigSprite;
}

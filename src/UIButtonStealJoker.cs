/*
 * Offers one joker swap: InitButton stores the joker and its replacement and copies the
 * replacement's look into the shown tile, and a click hands both tiles to the steal-joker panel.
 */
using UnityEngine;

public class UIButtonStealJoker : MonoBehaviour
{
	public Tile jokerInUI;
	private Tile jokerTile;
	private Tile replacementTile;

	public void InitButton(Tile _jokerTile, Tile _replacementTile)
	{
		jokerTile = _jokerTile;
		replacementTile = _replacementTile;
		jokerInUI.DuplicateVisuals(replacementTile, false);
	}

	public void OnButton()
	{
		UIManagerMain.Instance.panelStealJoker.StealJoker(jokerTile, replacementTile);
	}
}

/*
 * Caches layer indices and single-bit masks for the tile layers during Awake, so other code can
 * read them through static fields.
 */
using UnityEngine;

public class LayerManager : MonoBehaviour {

	public static int otherPlayersJokerLayer;
	public static int otherPlayersJokerLayerMask;
	public static int playerTilesLayerMask;
	public static int playerTilesLayer;
	public static int setTilesLayer;
	public static int tilesLayer;

	void Awake () {
		// A mask has one bit set at the layer index, so layer 8 gives 256.
		playerTilesLayerMask = 1 << LayerMask.NameToLayer("PlayerTile");
		playerTilesLayer = LayerMask.NameToLayer("PlayerTile");
		setTilesLayer = LayerMask.NameToLayer("SetTile");
		tilesLayer = LayerMask.NameToLayer("Tile");
		otherPlayersJokerLayer = LayerMask.NameToLayer("OtherPlayersJoker");
		otherPlayersJokerLayerMask = 1 << otherPlayersJokerLayer;
		
	}
	
}

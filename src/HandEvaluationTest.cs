/*
 * Test harness for hand evaluation. Start lays the tiles out in a sorted grid, and clicks select
 * up to 14 of them. SubmitTiles checks the selection against every hand and logs, for each
 * matching hand, a C# line that adds the selection as an example hand. FindClosest passes the same
 * selection to the NPC hand search.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using UnityEngine.UI;

public class HandEvaluationTest : MonoBehaviour 
{
	public Tile[] tiles;
	public List<Tile> selectedTiles;

	public Transform tileMarker;
	public int tilesPerRow;

	public Text handsMadeText;
	public GameObject selectedMarker;
	public GameObject submitButton;

	/// <summary>
	/// Accumulates generated lines across submissions, separated by newlines.
	/// </summary>
	public string exampleHandsText = string.Empty;

	public void FindClosest()
    {
        NPCHandManager.Instance.FindClosestHand(selectedTiles.ToArray());
    }

	public void SubmitTiles()
	{
		Hand[] possibleHands = HandManager.Instance.EvaluateTilesAgainstAllHands(selectedTiles, null);
        
        if (possibleHands.Length > 0) {
			handsMadeText.text = "Possible hands: ";
			
			for (int i = 0; i < possibleHands.Length; i++) {
				string handBuild = "HandManager.Instance.hands [" + possibleHands [i].handIndex + "].exampleHands.Add(new SimpleTile[] { ";

				int counter = 0;
				foreach (Tile tile in selectedTiles)
				{
					counter++;
					// selectedState 1, the blue marker, writes the two-argument constructor; any
					// other state, such as the red marker at 2, adds false as a third argument.
					if (tile.selectedState == 1)
						handBuild += "new SimpleTile(Suit." + tile.suit + ", " + tile.value + ")";
                    else
						handBuild += "new SimpleTile(Suit." + tile.suit + ", " + tile.value + ", false)";

                    // The counter omits the separator after the last tile, so three tiles give "a,
                    // b, c".
                    if (counter != selectedTiles.Count)
						handBuild += ", ";
				}

				handBuild += "});";

				Debug.Log(handBuild);
				if (exampleHandsText.Length != 0)
					exampleHandsText += "\n";

				exampleHandsText += handBuild;
				handsMadeText.text += possibleHands [i].handName + ", ";
			}
		} else {
			handsMadeText.text = "No possible hands";
		}
	}

	void Start()
	{
		DealTiles ();
	}

	void DealTiles ()
	{
		// Sorting by suit, then value, orders the grid; the first tile's collider sets the
		// spacing, so the array must not be empty.
		tiles = tiles.OrderBy (tile => tile.suit).ThenBy (tile => tile.value).ToArray ();

		float tileWidth = tiles [0].GetComponent<BoxCollider> ().bounds.size.x;
		float tileHeight = tiles [0].GetComponent<BoxCollider> ().bounds.size.y;

		for (int i = 0; i < tiles.Length; i++) {
			tiles [i].transform.position = tileMarker.position;
			tiles [i].transform.localRotation = Quaternion.Euler (270, 0, 0);
			tiles [i].gameObject.layer = LayerMask.NameToLayer ("PlayerTile");

			Vector3 nextPosition = tileMarker.position;
			nextPosition.x += tileWidth;

			// Every tilesPerRow tiles the marker returns to the row start one tile height down;
			// with 4 per row, tile 3 sits at 3 widths and tile 4 starts the next row at 0. The
			// marker itself moves and ends past the last tile.
			if ((i + 1) % tilesPerRow == 0) {
				nextPosition.x -= tileWidth * tilesPerRow;
				nextPosition.y -= tileHeight;
			}

			tileMarker.position = nextPosition;
		}
	}

	void Update ()
	{
		if (Input.GetMouseButtonDown(0))
			{
				int layerMask = 1 << LayerMask.NameToLayer("PlayerTile");
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit, 100, layerMask)) {
					
					Tile tile = hit.collider.gameObject.GetComponent<Tile>();
					
					// Clicks cycle a tile from unselected to blue (1), then red (2), then removed
					// with its marker destroyed; once 14 are chosen, new tiles are ignored.
					if (selectedTiles.Contains (tile))
					{

						if (tile.selectedState == 1)
						{
							tile.selectedState = 2;
							tile.selectedMarker.GetComponent<SpriteRenderer>().color = Color.red;
						}
						else
						{
							tile.selectedState = 0;
							selectedTiles.Remove (tile);
							Destroy (tile.selectedMarker);
						}
					} else if (selectedTiles.Count < 14)
					{
						selectedTiles.Add (tile);
						tile.selectedState = 1;
						tile.selectedMarker = Instantiate(selectedMarker);

						tile.selectedMarker.GetComponent<SpriteRenderer>().color = Color.blue;

						tile.selectedMarker.transform.position = tile.transform.position + new Vector3(0, 0, -1);
					}

					// Submit is enabled only at exactly 14 tiles.
					if (selectedTiles.Count == 14)
					{
						submitButton.GetComponent<Button>().interactable = true;
					} else
					{
						submitButton.GetComponent<Button>().interactable = false;
					}
				}
			}
	}

	public void ClearSelection()
	{
		submitButton.GetComponent<Button>().interactable = false;

		for (int i = 0; i < selectedTiles.Count; i++)
		{
			Destroy(selectedTiles[i].selectedMarker);
		}
		selectedTiles.Clear();
	}
}

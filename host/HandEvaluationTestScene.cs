using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.SceneKit;

namespace Host
{
	/// <summary>
	/// HandEvaluationTest: a full set of tiles for the component to lay out, its text, submit
	/// button and marker prefab, the hand catalogue and the computer players' hand finder.
	/// </summary>
	public static class HandEvaluationTestScene
	{
		public const string Name = "HandEvaluationTest";

		public static void Build()
		{
			var camera = Make<Camera>("Main Camera", null, false);
			camera.gameObject.tag = "MainCamera";
			Make<HandManager>("HandManager", null, false, hands => hands.testingHands = true);
			Make<NPCHandManager>("NPCHandManager", null, false);
			var tilesRoot = Obj("Tiles");
			int id = 0;
			var tiles = GameScene.DeckFaces().Select(face => GameScene.Tile(face.suit, face.value, face.suit + "-" + face.value + "-" + id++, tilesRoot.transform)).ToArray();
			Make<HandEvaluationTest>("HandEvaluationTest", null, true, test =>
			{
				test.tiles = tiles;
				test.tilesPerRow = 19;
				test.selectedMarker = Prefab("SelectedMarker", go => go.AddComponent<SpriteRenderer>(), false);
				test.submitButton = UI("submitButton", test.transform);
				test.submitButton.AddComponent<Button>().interactable = false;
			});
		}
	}
}

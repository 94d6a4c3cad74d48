/*
 * Builds the game table scene in code. Each manager object is made with its fields set in a setup
 * callback, and Make wires only the fields still empty afterwards, so the callback's values are
 * kept. Seats are spaced by a quarter turn around the table. The 152 deck tiles are created under
 * the deck manager, with one discard slot per tile laid out in a grid. DeckFaces and Tile are
 * public so that other scenes can make tiles in the same way.
 */
using System.Collections.Generic;
using System.Linq;
using DiceMaster;
using TMPro;
using UnityEngine;
using UnityEngine.StandIn;
using static Host.SceneKit;

namespace Host
{
	/// <summary>
	/// GameScene: the table with its camera, four players and seats with racks, the deck of 152
	/// tiles and its walls, the dice throwers, and the managers; GameManager last, since its Awake
	/// reads the others.
	/// </summary>
	public static class GameScene
	{
		public const string Name = "GameScene";

		/// <summary>
		/// The array index sets each seat's turn in Seat: East at 0 degrees, South at -90, West at
		/// -180, North at -270.
		/// </summary>
		static readonly SeatPosition[] seatPositions = { SeatPosition.East, SeatPosition.South, SeatPosition.West, SeatPosition.North };

		public static void Build()
		{
			// Passing false gives these objects plain Transforms rather than RectTransforms.
			Make<CameraManager>("CameraHolder", null, false, cameraManager =>
			{
				var main = Make<Camera>("Main Camera", cameraManager.transform, false);
				main.gameObject.tag = "MainCamera";
				main.transform.localPosition = new Vector3(0, 12, -12);
				cameraManager.m_FirstPersonRackTrans = Obj("FirstPersonRack", main.transform).transform;
				cameraManager.m_TableLogo = Obj("TableLogo", cameraManager.transform);
				cameraManager.m_TableLogo.AddComponent<MeshRenderer>();
				cameraManager.m_CamHolderIntroRot = new Vector3(0, 45, 0);
				cameraManager.m_MainCamIntroPos = new Vector3(0, 14, -14);
				cameraManager.m_MainCamActivePos = new Vector3(0, 12, -12);
				cameraManager.m_FirstPersonRackIdlePos = new Vector3(0, -3, 2);
				cameraManager.m_FirstPersonRackActivePos = new Vector3(0, -1, 2);
			});
			Make<LayerManager>("LayerManager", null, false);
			Make<PlayerManager>("PlayerManager", null, false, playerManager =>
			{
				playerManager.players = Enumerable.Range(0, 4).Select(i => Make<Player>("Player" + i, playerManager.transform, false)).ToArray();
				// Select hands each position together with its array index to Seat, which turns
				// the index into a rotation.
				playerManager.seats = seatPositions.Select(Seat).ToArray();
				playerManager.positionForLocalRack = Obj("positionForLocalRack", playerManager.transform).transform;
				playerManager.positionForLocalRack.localPosition = new Vector3(0, 0.5f, -5);
				playerManager.seatAssignmentDiceThrower = Make<DiceThrower>("SeatDiceThrower", playerManager.transform, false, thrower =>
				{
					thrower.dice = Dice("Dice", thrower.transform);
					thrower.diceInitialPosition = Obj("diceInitialPosition", thrower.transform).transform;
				});
			});
			Make<DeckManager>("DeckManager", null, false, BuildDeck);
			Make<CharlestonManager>("CharlestonManager", null, false);
			Make<HandManager>("HandManager", null, false);
			Make<NPCHandManager>("NPCHandManager", null, false);
			var multiplayer = Make<MultiplayerManager>("MultiplayerManager", null, false);
			multiplayer.gameObject.AddComponent<PhotonView>();
			Make<GameManager>("GameManager", null, false);
		}

		static Seat Seat(SeatPosition position, int index)
		{
			return Make<Seat>("Seat-" + position, null, false, seat =>
			{
				seat.seatPosition = position;
				// Placing the seat by rotating (0,0,-5) by its own rotation puts East at (0,0,-5),
				// South at (5,0,0), West at (0,0,5) and North at (-5,0,0), all facing the table
				// centre.
				seat.transform.localRotation = Quaternion.Euler(0, index * -90, 0);
				seat.transform.position = seat.transform.rotation * new Vector3(0, 0, -5);
				// Each rack's tiles begin 3 units to the left of the rack's centre.
				seat.rack = Make<Rack>("Rack", seat.transform, false, rack =>
				{
					rack.tilesStartPosition = Obj("tilesStartPosition", rack.transform).transform;
					rack.tilesStartPosition.localPosition = new Vector3(-3, 0, 0);
				});
			});
		}

		static Dice Dice(string name, Transform parent)
		{
			var dice = Obj(name, parent).AddComponent<Dice>();
			dice.gameObject.AddComponent<Spinner>();
			return dice;
		}

		/// <summary>Every tile of the deck: 4 of each number, wind and dragon, 8 flowers, 8 jokers.</summary>
		public static IEnumerable<(Suit suit, int value)> DeckFaces()
		{
			foreach (var face in MainMenuScene.TileFaces().Where(f => f.suit != Suit.Flower))
				for (int i = 0; i < 4; i++) yield return face;
			for (int i = 0; i < 8; i++) yield return (Suit.Flower, 0);
			for (int i = 0; i < 8; i++) yield return (Suit.Joker, 0);
		}

		/// <summary>A tile with its collider and its face (a blank texture named after it).</summary>
		public static Tile Tile(Suit suit, int value, string name, Transform parent)
		{
			var tile = Obj(name, parent).AddComponent<Tile>();
			tile.suit = suit;
			tile.value = value;
			tile.isJoker = suit == Suit.Joker;
			tile.gameObject.AddComponent<BoxCollider>().size = new Vector3(20, 26, 14);
			// The blank texture's name, for example "Dot-5", is the only mark of the face on the
			// tile's renderer.
			tile.gameObject.AddComponent<MeshRenderer>().material.mainTexture = new Texture { name = suit + "-" + value };
			tile.transform.localScale = GlobalSettings.tileScaleInWall;
			return tile;
		}

		static void BuildDeck(DeckManager deck)
		{
			// The id counts across all 152 tiles, so the four copies of a face still get unique
			// names: Bam-1-0 through Bam-1-3.
			int id = 0;
			foreach (var face in DeckFaces())
				Tile(face.suit, face.value, face.suit + "-" + face.value + "-" + id++, deck.transform);
			deck.walls = Enumerable.Range(0, 5).Select(i => Obj("Wall" + i).transform).ToArray();
			// One discard slot per deck tile: 152 in total.
			deck.discardTilePositions = Enumerable.Range(0, 152).Select(i =>
			{
				var position = Make<DiscardPosition>("DiscardPosition" + i, null, false);
				// Slot i sits in column i % discardedTilesPerRow, 0.5 apart from x = -3, and in
				// row i / discardedTilesPerRow, 0.7 apart from z = -2. Index discardedTilesPerRow
				// + 1 lands at (-2.5, 0, -1.3).
				position.transform.position = new Vector3(-3 + (i % GlobalSettings.discardedTilesPerRow) * 0.5f, 0, -2 + (i / GlobalSettings.discardedTilesPerRow) * 0.7f);
				return position;
			}).ToArray();
			deck.wallBreakDiceThrower = Make<DiceThrower>("WallBreakDiceThrower", null, false);
			deck.wallBreakDicePrefab = Prefab("WallBreakDice", go =>
			{
				go.AddComponent<Dice>();
				go.AddComponent<Spinner>();
				go.AddComponent<DiceNetworking>();
				go.AddComponent<MeshCollider>();
				go.AddComponent<Rigidbody>();
			}, false);
			// The prefab is registered under its own name, "WallBreakDice", so it can be loaded as
			// a resource by that name.
			Engine.RegisterResource(deck.wallBreakDicePrefab.name, deck.wallBreakDicePrefab);
			var replicas = Obj("DebugReplicaTiles");
			// Nine replica faces: the joker, the flower, the three dragons and the four winds.
			// They are named like "Replica-Wind-2" and kept outside the deck, under
			// DebugReplicaTiles.
			var replicaFaces = new[] { (Suit.Joker, 0), (Suit.Flower, 0), (Suit.Dragon, 0), (Suit.Dragon, 1), (Suit.Dragon, 2),
				(Suit.Wind, 0), (Suit.Wind, 1), (Suit.Wind, 2), (Suit.Wind, 3) };
			deck.debugReplicaTiles = replicaFaces.Select(f => Tile(f.Item1, f.Item2, "Replica-" + f.Item1 + "-" + f.Item2, replicas.transform)).ToArray();
		}
	}
}

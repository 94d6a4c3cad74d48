/*
 * Tests the computer players' hand logic against the example layouts that every hand in the
 * catalogue carries. The constructor puts a HandManager and an NPCHandManager on one object and
 * installs a 152-tile deck as DeckManager.Instance, which joker definitions and discard checks
 * read. Helpers build fresh tiles, jokers and NPC players from a layout. Each test walks every
 * (hand index, layout) pair, changes the rack in a known way (missing tiles, added strangers,
 * jokers), then checks the target hand, tiles left, discards, passes, joker definitions and calls
 * that NPCHandManager returns.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The computer players' decisions, on racks built from the example layouts of the catalogue.
	/// </summary>
	public class NpcHandManagerTests : GameTest
	{
		/// <summary>
		/// Both managers share the "Managers" object, so the NPC logic works against this same hand
		/// catalogue.
		/// </summary>
		readonly HandManager manager;
		readonly NPCHandManager npc;
		/// <summary>
		/// Test-made tiles take ids from 1000 up, which keeps them apart from deck tiles, whose ids
		/// are reset to their positions 0 to 151.
		/// </summary>
		int nextTileId = 1000;

		/// <summary>
		/// 27 suited kinds (three suits, values 1 to 9), 4 winds, 3 dragons and one flower kind: 35
		/// kinds in catalogue order. Tests take the first kinds a layout lacks from this order.
		/// </summary>
		static readonly (Suit suit, int value)[] kinds = new[] { Suit.Bam, Suit.Crak, Suit.Dot }
			.SelectMany(suit => Enumerable.Range(1, 9).Select(value => (suit, value)))
			.Concat(Enumerable.Range(0, 4).Select(value => (Suit.Wind, value)))
			.Concat(Enumerable.Range(0, 3).Select(value => (Suit.Dragon, value)))
			.Append((Suit.Flower, 0)).ToArray();

		public NpcHandManagerTests()
		{
			var managers = new GameObject("Managers");
			manager = managers.AddComponent<HandManager>();
			manager.testingHands = true;
			npc = managers.AddComponent<NPCHandManager>();
			Engine.Step();

			// A deck of 152: four of each kind, eight flowers, eight jokers; ids are deck positions.
			var deck = new GameObject("Deck");
			deck.SetActive(false);
			var deckManager = deck.AddComponent<DeckManager>();
			// 35 kinds × 4 = 140 tiles, plus 4 more flowers (8 in all) = 144, plus 8 jokers = 152.
			var deckTiles = kinds.SelectMany(kind => Enumerable.Repeat(kind, 4)).Concat(Enumerable.Repeat((Suit.Flower, 0), 4))
				.Select(kind => NewTile(kind.Item1, kind.Item2)).Concat(Enumerable.Range(0, 8).Select(i => NewJoker())).ToArray();
			for (int i = 0; i < deckTiles.Length; i++) {
				deckTiles[i].transform.SetParent(deck.transform);
				deckTiles[i].tileId = i;
			}
			deckManager.allTiles = deckTiles;
			// Sets the static instance, so code that reads DeckManager.Instance finds this deck's
			// tiles and discard list.
			DeckManager.Instance = deckManager;
		}

		IEnumerable<(int index, SimpleTile[] layout)> Layouts
		{
			// Flattens the catalogue: one entry per example layout, each tagged with the handIndex
			// of the hand it belongs to.
			get { return manager.hands.SelectMany(hand => hand.exampleHands.Select(layout => (hand.handIndex, layout))); }
		}

		/// <summary>
		/// Name, suit and value come from the arguments. The id comes from the running counter, so
		/// every tile made here is a distinct object with its own id.
		/// </summary>
		Tile NewTile(Suit _suit, int _value)
		{
			var tile = new GameObject(_suit + " " + _value).AddComponent<Tile>();
			tile.suit = _suit;
			tile.value = _value;
			tile.tileId = nextTileId++;
			return tile;
		}

		/// <summary>
		/// A joker has suit Joker, value 0 and isJoker set. Until DefineJoker is called it stands
		/// for no tile.
		/// </summary>
		Tile NewJoker()
		{
			Tile joker = NewTile(Suit.Joker, 0);
			joker.isJoker = true;
			return joker;
		}

		/// <summary>
		/// Makes natural tiles only, one new Tile per layout entry, in layout order.
		/// </summary>
		List<Tile> Tiles(IEnumerable<SimpleTile> _layout)
		{
			return _layout.Select(tile => NewTile(tile.suit, tile.value)).ToList();
		}

		/// <summary>
		/// The layout's tiles, with jokers defined as the tiles _jokerIn picks.
		/// </summary>
		List<Tile> WithJokers(SimpleTile[] _layout, System.Func<SimpleTile, bool> _jokerIn)
		{
			return _layout.Select(tile => {
				if (!_jokerIn(tile)) {
					return NewTile(tile.suit, tile.value);
				}
				Tile joker = NewJoker();
				// DefineJoker takes the value first and then the suit.
				joker.DefineJoker(tile.value, tile.suit);
				return joker;
			}).ToList();
		}

		/// <summary>
		/// Builds an NPC whose rack holds _rack. A null _setTiles becomes an empty list, so callers
		/// need pass exposed tiles only when a test needs them.
		/// </summary>
		Player NewNpc(List<Tile> _rack, List<Tile> _setTiles = null)
		{
			var player = new GameObject("Npc").AddComponent<Player>();
			player.isNpc = true;
			player.rack = player.gameObject.AddComponent<Rack>();
			player.rack.owner = player;
			player.rack.tiles = _rack;
			player.rack.setTiles = _setTiles ?? new List<Tile>();
			return player;
		}

		/// <summary>
		/// True when the hand at _handIndex is among the hands that EvaluateTilesAgainstAllHands
		/// finds for this rack and set.
		/// </summary>
		bool Makes(List<Tile> _rack, int _handIndex, List<Tile> _setTiles = null)
		{
			return manager.EvaluateTilesAgainstAllHands(_rack, _setTiles).Contains(manager.hands[_handIndex]);
		}

		/// <summary>
		/// Compares suit and value only. A defined joker matches the tile it stands for.
		/// </summary>
		static bool Same(Tile _tile, SimpleTile _simple)
		{
			return _tile.suit == _simple.suit && _tile.value == _simple.value;
		}

		[Fact]
		public void EveryHandHasLayoutsThatItMakesWithJokersOnlyInTheTilesMarkedForThem()
		{
			// The catalogue holds 70 hands, and each hand needs at least one layout for the checks
			// below to cover it.
			Assert.Equal(70, manager.hands.Count);
			Assert.All(manager.hands, hand => Assert.NotEmpty(hand.exampleHands));
			foreach (var (index, layout) in Layouts) {
				string name = "hand index " + index + ": " + string.Join(" ", layout.Select(tile => tile.suit + "" + tile.value));
				Assert.True(layout.Length == 14, name);
				Assert.True(Makes(Tiles(layout), index), name);
				// Jokers stand only in groups of three or more (singles and pairs are marked false).
				Assert.True(layout.Where(tile => tile.canBeJoker).All(tile => layout.Count(other => other.suit == tile.suit && other.value == tile.value) >= 3), name);
				Assert.True(Makes(WithJokers(layout, tile => tile.canBeJoker), index), "with jokers, " + name);
				// A joker in a tile marked false (no tile of that kind marked true) breaks the hand.
				foreach (SimpleTile marked in layout.Where(tile => !layout.Any(other => other.canBeJoker && other.suit == tile.suit && other.value == tile.value))) {
					Assert.False(Makes(WithJokers(layout, tile => tile == marked), index), "joker as " + marked.suit + marked.value + ", " + name);
				}
			}
		}

		[Fact]
		public void TheClosestHandIsALayoutTheRackIsNearestToAndConcealedHandsGoOnceTilesAreExposed()
		{
			foreach (var (index, layout) in Layouts) {
				Player player = NewNpc(Tiles(layout));
				npc.FindClosestHand(player);
				// A rack built from a layout is zero tiles away from the target it picks, and that
				// target is a catalogue layout the rack makes.
				Assert.Equal(0, npc.nTilesLeftToGet(player.rack.tiles.ToArray(), player.npcTargetHand));
				Assert.Contains(player.npcTargetHand, manager.hands[player.npcTargetHandIndex].exampleHands);
				Assert.True(Makes(player.rack.tiles, player.npcTargetHandIndex));

				// Three tiles off its layout, the rack aims at a layout at most three tiles away.
				var others = kinds.Where(kind => !layout.Any(tile => tile.suit == kind.suit && tile.value == kind.value)).Take(3);
				Player offBy3 = NewNpc(Tiles(layout.Take(11)).Concat(others.Select(kind => NewTile(kind.suit, kind.value))).ToList());
				npc.FindClosestHand(offBy3);
				Assert.InRange(npc.nTilesLeftToGet(offBy3.rack.tiles.ToArray(), offBy3.npcTargetHand), 0, 3);
			}

			SimpleTile[] concealed = manager.hands[0].exampleHands[0];
			Assert.False(manager.hands[0].isExposed);
			// Three exposed west winds rule out the concealed hand 0, even though the rack matches
			// its layout exactly.
			Player exposing = NewNpc(Tiles(concealed), new List<Tile> { NewTile(Suit.Wind, 0), NewTile(Suit.Wind, 0), NewTile(Suit.Wind, 0) });
			npc.FindClosestHand(exposing);
			Assert.True(manager.hands[exposing.npcTargetHandIndex].isExposed);
			Assert.DoesNotContain(exposing.npcTargetHand, manager.hands.Where(hand => !hand.isExposed).SelectMany(hand => hand.exampleHands));

			var logged = new List<string>();
			Application.LogCallback log = (condition, stackTrace, type) => logged.Add(condition);
			// Captures log lines from the Tile[] overload, which reports through Debug logging and
			// not through a Player. The handler is removed right after so that later logging is
			// not collected.
			Application.logMessageReceived += log;
			npc.FindClosestHand(Tiles(concealed).ToArray());
			Application.logMessageReceived -= log;
			Assert.Contains(logged, line => line.Contains(manager.hands[0].handName) && line.Contains("0 tiles to get"));
		}

		[Fact]
		public void DiscardsAndPassesGiveUpTilesTheTargetDoesNotNeedAndAJokerOnlyWhenNothingElseCanGo()
		{
			foreach (var (index, layout) in Layouts) {
				List<Tile> rack = Tiles(layout.Take(12));
				// Finds the first rack tile whose kind is marked canBeJoker at its first
				// occurrence in the layout, if any. That tile becomes a joker, which the target
				// can still use.
				int jokerSlot = rack.FindIndex(tile => layout.First(simple => Same(tile, simple)).canBeJoker);
				if (jokerSlot >= 0) {
					rack[jokerSlot] = NewJoker();
				}
				var others = kinds.Where(kind => !layout.Any(tile => tile.suit == kind.suit && tile.value == kind.value)).Take(2);
				List<Tile> unneeded = others.Select(kind => NewTile(kind.suit, kind.value)).ToList();
				// Rack: 12 layout tiles (one may be a joker) plus 2 strangers = 14. It lacks the
				// last 2 layout tiles, hence 2 tiles to get.
				rack.InsertRange(5, unneeded);

				Assert.Equal(2, npc.nTilesLeftToGet(rack.ToArray(), layout));
				Tile discard = npc.GetTileToDiscard(rack.ToArray(), layout);
				Assert.Contains(discard, unneeded);
				// Reversing the rack must give the same discard, so the choice does not depend on
				// tile order.
				Assert.Same(discard, npc.GetTileToDiscard(Enumerable.Reverse(rack).ToArray(), layout));
				// Asked for three passes, only the two strangers come back. The needed tiles and
				// the joker are kept.
				Tile[] passes = npc.GetTilesToDiscard(rack.ToArray(), layout, 3);
				Assert.Equal(unneeded.OrderBy(tile => tile.tileId), passes.OrderBy(tile => tile.tileId));
				Assert.Single(npc.GetTilesToDiscard(rack.ToArray(), layout, 1), tile => unneeded.Contains(tile));
			}

			// Seven pairs take no joker: with every natural needed the joker goes, and is never passed.
			SimpleTile[] pairs = manager.hands[2].exampleHands[0];
			// 13 pair tiles plus a joker = 14. The one missing tile leaves 1 to get, and the joker
			// is the only tile the target does not use.
			List<Tile> pairsRack = Tiles(pairs.Skip(1));
			Tile joker = NewJoker();
			pairsRack.Insert(3, joker);
			Assert.Equal(1, npc.nTilesLeftToGet(pairsRack.ToArray(), pairs));
			Assert.Same(joker, npc.GetTileToDiscard(pairsRack.ToArray(), pairs));
			Assert.Empty(npc.GetTilesToDiscard(pairsRack.ToArray(), pairs, 3));
			// With no target a natural tile is discarded, not the joker.
			Assert.False(npc.GetTileToDiscard(pairsRack.ToArray(), null).isJoker);
		}

		[Fact]
		public void JokersAreDefinedAsDeckTilesTheTargetLacksOneAfterAnotherUntilTheRackMakesTheHand()
		{
			foreach (var (index, layout) in Layouts.Where(entry => entry.layout.Count(tile => tile.canBeJoker) >= 3)) {
				List<Tile> rack = Tiles(layout);
				int[] jokerSlots = Enumerable.Range(0, 14).Where(i => layout[i].canBeJoker).ToArray();
				// Puts jokers at the first, middle and last markable slots. NpcChooseHand must
				// then define each of them as a tile that restores the hand.
				foreach (int slot in new[] { jokerSlots.First(), jokerSlots[jokerSlots.Length / 2], jokerSlots.Last() }.Distinct()) {
					rack[slot] = NewJoker();
				}
				Player player = NewNpc(rack);
				player.NpcChooseHand();
				Assert.All(rack.Where(tile => tile.isJoker), tile => Assert.NotEqual(Suit.Joker, tile.suit));
				Assert.True(Makes(rack, player.npcTargetHandIndex), "hand index " + index);
				// Null means no joker in the rack is left undefined.
				Assert.Null(npc.GetTileForJokerDefine(player));
			}

			// Dazzle: pungs of 1 in each suit; jokers for a 1 Bam and a 1 Crak.
			SimpleTile[] dazzle = manager.hands[12].exampleHands[0];
			List<Tile> dazzleRack = Tiles(dazzle);
			// Slots 0 and 3 are a 1 Bam and a 1 Crak in this layout, so two jokers leave one tile
			// of each missing.
			Tile first = dazzleRack[0] = NewJoker();
			Tile second = dazzleRack[3] = NewJoker();
			Player dazzler = NewNpc(dazzleRack);
			npc.FindClosestHand(dazzler);
			Assert.Same(dazzle, dazzler.npcTargetHand);
			Tile defineAs = npc.GetTileForJokerDefine(dazzler);
			// The definition is an actual deck tile, not a new one. Defining the first joker with
			// it turns the next request to the 1 Crak.
			Assert.Contains(defineAs, DeckManager.Instance.allTiles);
			Assert.Equal((Suit.Bam, 1, false), (defineAs.suit, defineAs.value, defineAs.isJoker));
			first.DefineJoker(defineAs);
			defineAs = npc.GetTileForJokerDefine(dazzler);
			Assert.Equal((Suit.Crak, 1, false), (defineAs.suit, defineAs.value, defineAs.isJoker));
			second.DefineJoker(defineAs);
			Assert.Null(npc.GetTileForJokerDefine(dazzler));
			Assert.True(Makes(dazzleRack, 12));
		}

		[Fact]
		public void CallsTakeTilesTheTargetLacksAndCountOnlyTheRoomLeftInItsGroup()
		{
			// Even Steven: B22 B4444 B6666 B8888.
			SimpleTile[] target = manager.hands[36].exampleHands[0];
			// B22 B4444 B6666 B8888 as values, all in Bam.
			Assert.Equal(new[] { 2, 2, 4, 4, 4, 4, 6, 6, 6, 6, 8, 8, 8, 8 }, target.Select(tile => tile.value));
			Tile b4 = NewTile(Suit.Bam, 4), b4b = NewTile(Suit.Bam, 4), b6 = NewTile(Suit.Bam, 6), b2 = NewTile(Suit.Bam, 2), joker = NewJoker();
			Tile b8 = NewTile(Suit.Bam, 8), b8b = NewTile(Suit.Bam, 8), setJoker = NewJoker();
			setJoker.DefineJoker(8, Suit.Bam);
			List<Tile> rack = new List<Tile> { b2, b4, b4b, b6, NewTile(Suit.Bam, 6), NewTile(Suit.Bam, 6), joker, NewTile(Suit.Crak, 5) };
			Player player = NewNpc(rack, new List<Tile> { b8, b8b, setJoker });
			player.npcTargetHand = target;
			player.npcTargetHandIndex = 36;

			Assert.True(npc.CheckIfTileHelpsTowardsHand(player, NewTile(Suit.Bam, 4)));
			// Two 4s and a joker fill three of the four slots of the 4s group, so all three count.
			// Without the joker, two count.
			Assert.Equal(3, npc.HowManyTilesInSetHelpTowardsHand(player, new[] { b4, b4b, joker }));
			Assert.Equal(2, npc.HowManyTilesInSetHelpTowardsHand(player, new[] { b4, b4b }));
			Assert.True(npc.CheckIfTileHelpsTowardsHand(player, NewTile(Suit.Bam, 6)));
			// Four tiles are offered but only 3 count, the room the test name says is left in the
			// 6s group.
			Assert.Equal(3, npc.HowManyTilesInSetHelpTowardsHand(player, new[] { b6, rack[4], rack[5], joker }));
			// The pair's tile helps, but a pair is never called.
			Assert.True(npc.CheckIfTileHelpsTowardsHand(player, NewTile(Suit.Bam, 2)));
			Assert.Equal(0, npc.HowManyTilesInSetHelpTowardsHand(player, new[] { b2, joker }));
			Assert.False(npc.CheckIfTileHelpsTowardsHand(player, NewTile(Suit.Crak, 5)));
			// Three 8s are exposed: the fourth helps, but no set of three or more fits any more.
			Tile discardedB8 = NewTile(Suit.Bam, 8);
			// With B8 B8 and a joker-as-B8 exposed, one 8 is still missing. The discarded 8 helps,
			// yet no set of three or more can fit.
			DeckManager.Instance.discardedTiles.Add(discardedB8);
			Assert.True(npc.CheckIfTileHelpsTowardsHand(player, discardedB8));
			Assert.Equal(0, npc.HowManyTilesInSetHelpTowardsHand(player, new[] { joker, NewJoker() }));
			// The joker is defined as a missing tile of a group, not as the 8 the exposed joker stands for.
			Tile defineAs = npc.GetTileForJokerDefine(player);
			// The rack's undefined joker goes to the 4s group. The group's missing tiles are its
			// targets, not the 8 the exposed joker already fills.
			Assert.Equal((Suit.Bam, 4), (defineAs.suit, defineAs.value));

			// A call exposes tiles, so it never helps a concealed target.
			player.npcTargetHand = manager.hands[0].exampleHands[0];
			// Hand 0 is concealed (checked in the second test), so a call can never help it.
			player.npcTargetHandIndex = 0;
			Assert.False(npc.CheckIfTileHelpsTowardsHand(player, NewTile(Suit.Bam, 1)));
		}
	}
}

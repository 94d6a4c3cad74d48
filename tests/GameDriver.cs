using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;

namespace Game.Tests
{
	/// <summary>
	/// Plays the local human of a game through the typed commands, reading the
	/// game's state to decide what to click. What the program prints is kept in Log.
	/// </summary>
	public abstract class GameDriver : GameTest, IDisposable
	{
		readonly TextWriter console = Console.Out;
		protected readonly StringWriter Log = new StringWriter();

		protected GameDriver() { Console.SetOut(Log); }

		void IDisposable.Dispose()
		{
			Console.SetOut(console);
			Dispose();
		}

		protected static Player Local { get { return PlayerManager.Instance.localPlayer; } }
		protected static Player[] Players { get { return PlayerManager.Instance.players; } }
		protected static GameState State { get { return GameManager.Instance.gameState; } }
		protected static CharlestonState Charleston { get { return CharlestonManager.Instance.charlestonState; } }
		protected static UIManagerMain UI { get { return UIManagerMain.Instance; } }
		protected static DeckManager Deck { get { return DeckManager.Instance; } }

		protected static Player PlayerAt(SeatPosition seat) { return Players.First(p => p.seat.seatPosition == seat); }

		/// <summary>Whether a button stands shown on screen.</summary>
		protected static bool Shown(GameObject button)
		{
			var group = button.GetComponent<CanvasGroup>();
			return button.activeInHierarchy && (!group || group.alpha > 0.5f);
		}

		/// <summary>Runs game time in small steps (acting after each) until the condition holds; false if it never did.</summary>
		protected bool Until(Func<bool> condition, float seconds, float step = 0.1f, Action act = null)
		{
			for (float t = 0; t < seconds && !condition(); t += step)
			{
				Run(FormattableString.Invariant($"wait {step}"));
				act?.Invoke();
			}
			return condition();
		}

		protected void Wait(Func<bool> condition, float seconds, string what)
		{
			// The end of what the program printed tells where the game stood.
			if (!Until(condition, seconds)) throw new TimeoutException("Waited in vain for " + what + ":\n" + string.Join("\n", Log.ToString().Split('\n').TakeLast(40)));
		}

		/// <summary>
		/// From the menu to the end of the deal: the Charleston or, with C pressed in its window,
		/// play. stack names, once the seats are known, faces ("R0 W3 F J") dealt first to players.
		/// </summary>
		protected void StartGame(bool skipCharleston = false, Func<Dictionary<Player, string>> stack = null)
		{
			if (Engine.ActiveScene == "") host.Start("MainMenuScene");
			Run("wait 3", "call UIPanelMainMenu.InitSinglePlayerGame");
			Wait(() => GameManager.Instance && State == GameState.Dealing, 40, "the deal");
			if (stack != null) StackDeal(stack());
			Wait(() => Deck.remainingTilesText.gameObject.activeSelf && Deck.remainingTilesText.text == Deck.tilesToBeDealt.Count.ToString(), 30, "the walls removed");
			if (skipCharleston) Run("wait 0.1", "key C");
			Wait(() => State != GameState.Dealing, 3, "the end of the deal");
		}

		/// <summary>
		/// Deals the faces through the debug keys: three rounds of four tiles to each seat from
		/// East, one more each, one more to East.
		/// </summary>
		void StackDeal(Dictionary<Player, string> hands)
		{
			var plan = new (Suit, int)?[53];
			var faces = Players.Select(p => hands.TryGetValue(p, out string spec) ? new Queue<(Suit, int)>(Faces(spec)) : new Queue<(Suit, int)>()).ToArray();
			for (int k = 0; k < plan.Length; k++)
			{
				var queue = faces[k < 48 ? k / 4 % 4 : k < 52 ? k - 48 : 0];
				if (queue.Count > 0) plan[k] = queue.Dequeue();
			}
			for (int k = 0; k < plan.Length; k = 152 - Deck.tilesToBeDealt.Count)
			{
				if (plan[k] is (Suit suit, int value) && SetNextWallTile(suit, value)) continue;
				Run("wait 0.016");
			}
		}

		/// <summary>Faces from a spec such as "R0 W3 F J": dragon, wind, flower, joker.</summary>
		protected static IEnumerable<(Suit, int)> Faces(string spec)
		{
			return spec.Split(' ').Select(f => (f[0] == 'R' ? Suit.Dragon : f[0] == 'W' ? Suit.Wind : f[0] == 'F' ? Suit.Flower : Suit.Joker, f.Length > 1 ? f[1] - '0' : 0));
		}

		/// <summary>Presses the debug key that makes the next wall tile this face (keys 1 to 9: joker, flower, dragons, winds).</summary>
		protected bool SetNextWallTile(Suit suit, int value)
		{
			Tile next = Deck.tilesToBeDealt[0];
			if (next.suit == suit && next.value == value) return false;
			int key = Array.FindIndex(Deck.debugReplicaTiles, t => t.suit == suit && t.value == value) + 1;
			Run("key Alpha" + key);
			return true;
		}

		/// <summary>Gives this face from the wall to the next player to draw, if it is one of those meant.</summary>
		protected void Feed(Func<Player, bool> meant, Suit suit, int value)
		{
			var playerManager = PlayerManager.Instance;
			Player next = Players[playerManager.nextPlayersTurn];
			if (next != playerManager.currentPlayersTurn && meant(next) && Deck.tilesToBeDealt.Count > 0) SetNextWallTile(suit, value);
		}

		/// <summary>Clicks rack tiles to select them, as the player does with the mouse.</summary>
		protected void Click(params Tile[] tiles)
		{
			foreach (Tile tile in tiles) Run("click " + tile.name);
		}

		/// <summary>The local player's side of one moment of play: declare, pass on a call, or discard the last tile it need not keep.</summary>
		protected void PlayLocal(Func<Tile, bool> keep = null)
		{
			var gameplay = UI.panelGameplay;
			if (Shown(gameplay.mahJonggButton)) Run("call UIPanelGameplay.OnMahJonggButton");
			else if (Shown(gameplay.passButton)) Run("call UIPanelGameplay.OnPassButton");
			else if (Local.myTurn && Shown(gameplay.discardButton))
			{
				Tile tile = Local.rack.tiles.LastOrDefault(t => keep == null ? !t.isJoker : !keep(t));
				if (tile && Local.rack.selectedTileForDiscard != tile) Click(tile);
				Run("call UIPanelGameplay.OnDiscardTile");
			}
		}
	}
}

using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// A single-player game from the main menu: the deal, the Charleston, turns and calls, jokers,
	/// Mah Jongg and its scoring, the debug shortcuts. The local human acts through the typed
	/// commands; the deal is stacked, where a test needs certain tiles, with the debug keys 1 to 9.
	/// </summary>
	public class SinglePlayerGameTests : GameDriver
	{
		/// <summary>An exposed hand of honors only (five points), so the debug keys can deal all of it.</summary>
		const string Honors = "R0 R0 R0 R0 R1 R1 R1 R1 W0 W0 W0 W3 W3 W3";

		static bool Is(Tile tile, Suit suit, int value) { return tile.suit == suit && tile.value == value; }

		static Player After(Player player, int seats) { return PlayerAt((SeatPosition)(((int)player.seat.seatPosition + seats) % 4)); }

		/// <summary>
		/// These hands, and thirteen flowers to every other bot: no hand within their reach, and no
		/// call on a flower, which they do not lack. Fed flowers too, no bot draws a tile it could use.
		/// </summary>
		static Dictionary<Player, string> Deal(params (Player player, string faces)[] hands)
		{
			var deal = Players.Where(p => p.isNpc).ToDictionary(p => p, p => string.Join(" ", Enumerable.Repeat("F", 13)));
			foreach (var hand in hands) deal[hand.player] = hand.faces;
			return deal;
		}

		void FeedBotsFlowers() { Feed(p => p.isNpc, Suit.Flower, 0); }

		static string Titles(Player player)
		{
			return string.Join(" | ", player.uiScoreOperationElement.queuedOperations.Select(o => o.operationTitle.Replace("\n", " ") + " " + o.value));
		}

		[Fact]
		public void TheMenuStartsAGameWhoseSeatsWallAndDealFollowTheDiceAndCSkipsTheCharleston()
		{
			// The speed toggle, slow at first, set to fast.
			host.Start("MainMenuScene");
			Run("wait 3", "call speedtoggleButton/UIToggleNavButton.OnToggleClick");
			StartGame(skipCharleston: true);

			Assert.Equal("GameScene", Engine.ActiveScene);
			Assert.Equal(GameSpeed.Fast, GlobalSettings.gameSpeed);
			Assert.Equal(30, GlobalSettings.playerTurnTime);
			// The menu's background loops ended with its fade-out.
			Assert.Equal(0, UI.panelBground.blur1.GetComponent<CanvasGroup>().alpha);
			Assert.Equal(new[] { SeatPosition.East, SeatPosition.South, SeatPosition.West, SeatPosition.North }, Players.Select(p => p.seat.seatPosition));
			Assert.All(Players, p => Assert.InRange(p.diceRoll, 1, 12));
			Assert.Equal(Players.Select(p => p.diceRoll).OrderByDescending(r => r), Players.Select(p => p.diceRoll));
			Assert.Equal((3 - (int)Local.seat.seatPosition) * 90, CameraManager.Instance.transform.eulerAngles.y, 1);
			Assert.Equal(CameraManager.Instance.m_MainCamActivePos, Camera.main.transform.localPosition);

			// The wall is dealt from twice the wall-break roll on; the stacks before it come last.
			int start = 2 * Deck.wallBreakDiceThrower.diceResult;
			Assert.Same(Deck.allTiles[start], Players[0].rack.tiles[0]);
			Assert.Same(Deck.allTiles[start - 1], Deck.tilesToBeDealt.Last());
			Assert.Equal(new[] { 14, 13, 13, 13 }, Players.Select(p => p.rack.tiles.Count));
			// A dealt tile is not picked for discard (East picks on its turn).
			Assert.Null(Local.rack.selectedTileForDiscard);
			Assert.Equal("99", Deck.remainingTilesText.text);
			Assert.Equal(152, Players.SelectMany(p => p.rack.tiles).Concat(Deck.tilesToBeDealt).Distinct().Count());

			Assert.Equal(GameState.Playing, State);
			Assert.Equal(CharlestonState.Default, Charleston);

			// A computer player's die shows every face from 1 to 12 (with two rolls missing the
			// seats stay as they are).
			Player bot = Players.First(p => p.isNpc);
			Players.Last(p => p.isNpc).diceRoll = -1;
			var faces = new HashSet<int>();
			for (int i = 0; i < 300; i++)
			{
				bot.diceRoll = -1;
				PlayerManager.Instance.seatAssignmentDiceThrower.ThrowDice(bot);
				faces.Add(bot.diceRoll);
			}
			Assert.Equal(Enumerable.Range(1, 12), faces.OrderBy(f => f));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TheCharlestonPassesTheChosenTilesToTheirSeatsThenVotesAndEndsInPlay()
		{
			StartGame();
			Wait(() => UI.panelHands.open, 5, "the hands to review");
			Run("call UIPanelHands.OnCloseButton");

			foreach (var (round, seatsOn) in new[] { (CharlestonState.FirstPassingRight, 1), (CharlestonState.FirstPassingAcross, 2), (CharlestonState.FirstPassingLeft, 3) })
			{
				Wait(() => Charleston == round && UI.panelInstructionsActions.instructionsText.text.StartsWith("Choose"), 10, round.ToString());
				Tile[] chosen = Local.rack.tiles.Where(t => !t.isJoker).Take(3).ToArray();
				Click(chosen);
				Assert.Equal(chosen, Local.rack.charlestonTiles);
				Run("call UIPanelGameplay.OnSubmitCharlestonTilesButton");
				Wait(() => Charleston != round, 20, "the pass");
				// The blind pass may send tiles on, so only the fixed passes are followed.
				if (round != CharlestonState.FirstPassingLeft)
					Assert.All(chosen, t => Assert.Contains(t, After(Local, seatsOn).rack.tiles));
			}

			Wait(() => UI.panelInstructionsActions.secondCharlestonVoteButtons.activeSelf, 5, "the second Charleston vote");
			Run("call UIPanelInstructionsActions.OnSecondCharlestonVoteButton false");
			Wait(() => UI.panelInstructionsActions.courtesyPassVoteButtons.activeSelf, 5, "the courtesy vote");
			Assert.Equal(CharlestonState.CourtesyPassChoice, Charleston);
			Run("call UIPanelInstructionsActions.OnSelectCourtesyNumber 0");
			Wait(() => State == GameState.Playing, 20, "play");

			Assert.Equal(CharlestonState.Complete, Charleston);
			Assert.Equal(new[] { 14, 13, 13, 13 }, Players.Select(p => p.rack.tiles.Count));
			Assert.Equal(152, Players.SelectMany(p => p.rack.tiles).Concat(Deck.tilesToBeDealt).Distinct().Count());
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void TurnsDrawAndDiscardAndEachDiscardCanBeCalledUpToMahJongg()
		{
			Player bot = null;
			StartGame(true, () =>
			{
				bot = After(Local, 1);
				return Deal((Local, "R0 R0 J J J"), (bot, "R0 R0 R1 R1 R1 R1 W0 W0 W0 W3 W3 W3 F F"));
			});

			// The local player draws (East starts with fourteen), picks a tile and discards it.
			Wait(() => { FeedBotsFlowers(); if (!Local.myTurn) PlayLocal(); return Local.myTurn && Shown(UI.panelGameplay.discardButton); }, 30, "the local turn");
			Assert.Equal(14, Local.rack.tiles.Count);
			Tile white = Local.rack.tiles.First(t => Is(t, Suit.Dragon, 0));
			Click(white);
			Assert.Same(white, Local.rack.selectedTileForDiscard);
			Run("call UIPanelGameplay.OnDiscardTile");
			Assert.Same(white, Deck.discardedTiles.Last());
			Assert.Equal(13, Local.rack.tiles.Count);
			// The turn ended with the discard: a click picks no second tile.
			Click(Local.rack.tiles[0]);
			Run("wait 0.5");
			Assert.Null(Local.rack.selectedTileForDiscard);
			Assert.False(Shown(UI.panelGameplay.discardButton));

			// The next bot pungs it; with three jokers the local player may call a kong on any discard.
			Wait(() => bot.rack.setTiles.Count >= 3, 10, "the bot's pung");
			Assert.All(bot.rack.setTiles, t => Assert.True(Is(t, Suit.Dragon, 0)));
			Tile called = null;
			int wall = 0;
			Wait(() =>
			{
				FeedBotsFlowers();
				if (Local.rack.setTiles.Count == 0 && Shown(UI.panelGameplay.kongButton) && called != Deck.discardedTiles.Last())
				{
					called = Deck.discardedTiles.Last();
					int set = Local.rack.tiles.Count(t => Is(t, called.suit, called.value) || Is(t, Suit.Joker, 0)) + 1;
					Assert.True(Shown(UI.panelGameplay.pungButton) && Shown(UI.panelGameplay.passButton));
					Assert.Equal(set > 4, Shown(UI.panelGameplay.quintButton));
					wall = Deck.tilesToBeDealt.Count;
					Run("call UIPanelGameplay.OnKongButton");
				}
				else if (!Local.myTurn || Local.rack.setTiles.Count == 0) PlayLocal(t => t.isJoker || Is(t, Suit.Dragon, 0));
				return Local.rack.setTiles.Count > 0 && Local.myTurn && Shown(UI.panelGameplay.discardButton);
			}, 60, "the turn after a kong");
			Assert.Equal(4, Local.rack.setTiles.Count);
			Assert.All(Local.rack.setTiles, t => Assert.True(Is(t, called.suit, called.value)));
			Assert.Equal(wall, Deck.tilesToBeDealt.Count);

			// The other white dragon completes the bot's hand: it calls Mah Jongg on the discard.
			white = Local.rack.tiles.First(t => Is(t, Suit.Dragon, 0));
			Click(white);
			Run("call UIPanelGameplay.OnDiscardTile");
			Wait(() => PlayerManager.Instance.winner, 10, "the bot's Mah Jongg");
			Assert.Same(bot, PlayerManager.Instance.winner);
			Assert.True(bot.lastTileCameFromCall);
			Assert.Contains(white, bot.rack.tiles);
			Wait(() => Players.All(p => p == bot || p.uiScoreOperationElement.queuedOperations.Count > 0), 2, "the scores");
			int points = bot.winningHand.points;
			Assert.Equal($"Hand points {-points} | Jokerless hand: x2 2 | Game won from discarded tile: x2 2", Titles(Local));
			Assert.All(Players.Where(p => p != bot && p != Local), p => Assert.Equal($"Hand points {-points} | Jokerless hand: x2 2", Titles(p)));
			Assert.Empty(Engine.Errors);

			// The local player's loss outlasts a restart.
			Engine.Reset();
			host.Start("MainMenuScene");
			Run("wait 1");
			Assert.Equal(10000 - 4 * points, PlayFabManager.Instance.GetLocalPoints());
		}

		[Fact]
		public void WhenTheWallRunsOutItIsAWallGameAndNotPlayingAgainQuitsToTheMenu()
		{
			// Bots dealt and fed flowers have no hand within reach, so the wall runs out.
			StartGame(true, () => Deal());
			Wait(() => { FeedBotsFlowers(); PlayLocal(); return State == GameState.GameOver; }, 900, "the end of the wall");
			Assert.Empty(Deck.tilesToBeDealt);
			Wait(() => UI.panelEndGame.header.text == "Wall Game", 3, "the wall game");
			Assert.Null(PlayerManager.Instance.winner);
			Assert.Equal(GameState.GameOver, State);
			Wait(() => UI.panelEndGame.playAgainButtons.activeSelf, 5, "the play again buttons");

			Run("call UIPanelEndGame.OnDontPlayAgainButton", "wait 3");
			Assert.Equal("MainMenuScene", Engine.ActiveScene);
			Assert.True(UI.panelMainMenu.open);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void AJokerCanBeDefinedAndUndefinedAndAnExposedOneStolen()
		{
			Player bot = null;
			StartGame(true, () =>
			{
				bot = After(Local, 1);
				return Deal((Local, "R2 R2"), (bot, "R2 J R1 R1 R1 R1 W0 W0 W0 W3 W3 W3 F F"));
			});

			// The bot pungs the local player's red dragon with its joker, which it defined as one.
			Wait(() => { FeedBotsFlowers(); if (!Local.myTurn) PlayLocal(); return Local.myTurn && Shown(UI.panelGameplay.discardButton); }, 30, "the local turn");
			Click(Local.rack.tiles.First(t => Is(t, Suit.Dragon, 2)));
			Run("call UIPanelGameplay.OnDiscardTile");
			Wait(() => bot.rack.setTiles.Any(t => t.isJoker), 10, "the bot's pung");
			Assert.All(bot.rack.setTiles, t => Assert.True(Is(t, Suit.Dragon, 2)));
			Tile[] exposed = bot.rack.setTiles.ToArray();

			// On the next turn the other red dragon takes the joker from the bot's pung.
			Wait(() =>
			{
				FeedBotsFlowers();
				if (!Local.myTurn) PlayLocal(t => Is(t, Suit.Dragon, 2));
				return Local.myTurn && Shown(bot.playerButton.stealJokerButton);
			}, 60, "the steal button");
			Tile red = Local.rack.tiles.First(t => Is(t, Suit.Dragon, 2));
			Run("call " + bot.playerButton.name + "/UIButtonPlayer.OnStealJokerButton", "call StealJokerButton(Clone)/UIButtonStealJoker.OnButton");
			Tile joker = Assert.Single(exposed, t => Local.rack.tiles.Contains(t));
			Assert.True(joker.isJoker);
			Assert.Equal(exposed.Except(new[] { joker }).Append(red).OrderBy(t => t.tileId), bot.rack.setTiles.OrderBy(t => t.tileId));
			Assert.Equal(14, Local.rack.tiles.Count);

			// The local player defines the joker as the north wind, then undefines it.
			Run("wait 1", "call UIPanelGameplay.OnDefineJokerButton", "wait 0.5");
			if (Local.rack.tiles.Count(t => t.isJoker) > 1) Click(joker);
			Run("click UI-Wind-0", "call UIPanelDefineJoker.OnDefineButton");
			Assert.True(joker.isJoker && Is(joker, Suit.Wind, 0));
			Run("wait 1", "call UIPanelGameplay.OnDefineJokerButton", "wait 0.5");
			if (Local.rack.tiles.Count(t => t.isJoker) > 1) Click(joker);
			Run("call UIPanelDefineJoker.OnUndefineButton");
			Assert.True(Is(joker, Suit.Joker, 0));
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void AJokerInTheLocalPlayersOwnExposedSetIsSwappedForTheTileItStandsFor()
		{
			// The two jokers pung a flower; a flower drawn later takes a joker's place in the set.
			StartGame(true, () => Deal((Local, "J J R0 R1 R2 W0 W1 W2 W3 R0 R1 R2 W0")));
			Wait(() =>
			{
				FeedBotsFlowers();
				if (Shown(UI.panelGameplay.pungButton) && Is(Deck.discardedTiles.Last(), Suit.Flower, 0)) Run("call UIPanelGameplay.OnPungButton");
				else PlayLocal(t => t.isJoker);
				return Local.rack.setTiles.Count > 0;
			}, 60, "a pung of flowers");
			Wait(() =>
			{
				if (Local.myTurn && Shown(UI.panelGameplay.swapJokerButton)) return true;
				Feed(p => p == Local, Suit.Flower, 0);
				PlayLocal(t => t.isJoker || Is(t, Suit.Flower, 0));
				return false;
			}, 60, "the swap button");
			Tile flower = Local.rack.tiles.First(t => Is(t, Suit.Flower, 0));
			Tile joker = Local.rack.setTiles.First(t => t.isJoker);
			Run("call UIPanelGameplay.OnSwapJokerButton", "call StealJokerButton(Clone)/UIButtonStealJoker.OnButton", "wait 1");
			Assert.Contains(joker, Local.rack.tiles);
			Assert.Contains(flower, Local.rack.setTiles);
			// Like every tile of a set, the flower given for the joker is no rack tile to pick.
			Click(flower);
			Assert.NotSame(flower, Local.rack.selectedTileForDiscard);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void MahJonggScoresEachLoserAndPlayingAgainMovesEverySeatOn()
		{
			StartGame(true, () => Deal((Local, Honors)));
			// With no joker in the rack the define-joker button opens nothing.
			Run("call UIPanelGameplay.OnDefineJokerButton");
			Assert.False(UI.panelDefineJoker.open);
			// A button shown again while it hides stays on screen.
			Run("call UIPanelGameplay.ShowDefineJokerButton", "wait 1", "call UIPanelGameplay.HideDefineJokerButton", "call UIPanelGameplay.ShowDefineJokerButton", "wait 1");
			Assert.True(Shown(UI.panelGameplay.defineJokerButton));
			Run("call UIPanelGameplay.HideDefineJokerButton");
			Wait(() =>
			{
				FeedBotsFlowers();
				Feed(p => p == Local, Suit.Wind, 3);
				if (!Local.myTurn) PlayLocal();
				return Shown(UI.panelGameplay.mahJonggButton);
			}, 60, "a Mah Jongg hand");
			Run("call UIPanelGameplay.OnMahJonggButton");

			Wait(() => Players.All(p => p == Local || p.uiScoreOperationElement.queuedOperations.Count > 0), 3, "the scores");
			Assert.Same(Local, PlayerManager.Instance.winner);
			int points = Local.winningHand.points;
			Assert.All(Players.Where(p => p != Local), p => Assert.Equal($"Hand points {-points} | Jokerless hand: x2 2 | Game won from dealt tile: x2 2", Titles(p)));
			Assert.Equal("Mah Jongg!", UI.panelEndGame.header.text);
			Assert.Equal("You won with the hand\n''" + Local.winningHand.handName + "''.", UI.panelEndGame.instructionsText.text);

			Wait(() => UI.panelEndGame.playAgainButtons.activeSelf, 30, "the play again buttons");
			Assert.All(Players, p => Assert.Equal(p.playerName + " | " + (p == Local ? 10000 + 12 * points : 10000 - 4 * points).ToString("n0"), p.seat.nameScoreText.text));
			Assert.Equal(12 * points, PlayFabManager.Instance.localPointsWon);
			Assert.Equal(1, PlayFabManager.Instance.localFeathers);

			var seats = Players.ToDictionary(p => p.playerId, p => p.seat.seatPosition);
			Run("call UIPanelEndGame.OnPlayAgainButton");
			Wait(() => State == GameState.WallBuilding, 20, "the next game");
			Assert.All(Players, p => Assert.Equal(((int)seats[p.playerId] + 1) % 4, (int)p.seat.seatPosition));
			Assert.Equal(Local.playerName + " | " + (10000 + 12 * points).ToString("n0"), Local.seat.nameScoreText.text);
			Assert.Empty(Engine.Errors);
		}

		[Fact]
		public void DebugKeysSortDiscardsSetTheNextTileAndForceAWinAndTheBugReportMailsTheLog()
		{
			StartGame(true);

			// S lays the discards out in order, the one on display too; a number key sets the next wall tile.
			Wait(() => { PlayLocal(); return Deck.waitingForTileCall && Deck.discardedTiles.Count >= 3; }, 60, "a third discard");
			Run("wait 0.5", "key S");
			for (int i = 0; i < Deck.discardedTiles.Count; i++)
				Assert.Equal(Deck.discardTilePositions[i].transform.position, Deck.discardedTiles[i].transform.position);
			Run("key Alpha2");
			Assert.True(Is(Deck.tilesToBeDealt[0], Suit.Flower, 0));

			Run("call UIPanelGameplay.OnReportBugButton");
			string url = Application.OpenedUrls.Last();
			Assert.StartsWith("mailto:support@tilestudio.example?subject=Tile%20Game%20Bug%20v1.0.0%20ref", url);
			Assert.Contains(System.Net.WebUtility.UrlEncode("Local Player = " + Local.seat.seatPosition).Replace("+", "%20"), url);
			Assert.Contains("Tile%20discarded", url);

			// U makes the third seat win at once.
			Player west = Players[2];
			Run("key U", "wait 2");
			Assert.Same(west, PlayerManager.Instance.winner);
			Assert.Equal(GameState.GameOver, State);
			Assert.Equal("Mah Jongg!", UI.panelEndGame.header.text);
			Assert.Empty(Engine.Errors);
		}
	}
}

using System.Collections.Generic;
using System.Linq;
using SA.Analytics.Google;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class HandEvaluationTests : GameTest
	{
		readonly HandManager handManager;

		public HandEvaluationTests()
		{
			handManager = new GameObject("HandManager").AddComponent<HandManager>();
			// Set once in the constructor, so every evaluation in these tests runs with the flag
			// on.
			handManager.testingHands = true;
		}

		/// <summary>
		/// Tiles from a spec such as "B1 C9 D5 R0 W3 F J JB8": Bam, Crak, Dot, dragon (R), wind (W)
		/// with their value, a flower, an undefined joker, a joker defined as the tile after J.
		/// </summary>
		public static List<Tile> Tiles(string spec)
		{
			var tiles = new List<Tile>();
			foreach (string token in spec.Split(' ', System.StringSplitOptions.RemoveEmptyEntries))
			{
				var tile = new GameObject(token).AddComponent<Tile>();
				string face = token;
				// A leading J marks a joker and is stripped off. "J" alone leaves an empty face
				// and stays an undefined joker. "JB8" goes on to take suit Bam and value 8 from
				// the rest.
				if (face.StartsWith("J")) { tile.isJoker = true; tile.suit = Suit.Joker; face = face.Substring(1); }
				if (face.Length > 0)
				{
					// The letter's index in "BCDRWF" picks the suit. F sits at index 5 and falls
					// to the default arm, so it becomes Flower, as does any letter not in the
					// string, since IndexOf gives -1 for it.
					tile.suit = "BCDRWF".IndexOf(face[0]) switch { 0 => Suit.Bam, 1 => Suit.Crak, 2 => Suit.Dot, 3 => Suit.Dragon, 4 => Suit.Wind, _ => Suit.Flower };
					// The digit after the letter is the value, so "W3" gives 3, while a bare "F"
					// or "R" gets 0.
					tile.value = face.Length > 1 ? face[1] - '0' : 0;
				}
				tiles.Add(tile);
			}
			return tiles;
		}

		string[] Made(string rack, string exposed = null)
		{
			// With no exposed spec the evaluator gets null, not an empty list; only the names of
			// the matched hands are kept.
			return handManager.EvaluateTilesAgainstAllHands(Tiles(rack), exposed == null ? null : Tiles(exposed))
				.Select(hand => hand.handName).ToArray();
		}

		[Theory]
		[InlineData("Honarable Pairs", "W0 W0 W1 W1 W2 W2 W3 W3 R1 R1 R2 R2 R0 R0", "W0 W0 W1 W1 W2 W2 W3 W3 R1 R1 R2 R2 R0 R1")]
		[InlineData("Windy Dragons", "W0 W0 W0 W0 W1 W1 W2 W2 W3 W3 R0 R0 R1 R1", "W0 W0 W0 W0 W1 W1 W2 W2 W3 B1 R0 R0 R1 R1")]
		[InlineData("Lucky Seven", "B3 B3 B4 B4 B5 B5 B6 B6 B7 B7 B8 B8 B9 B9", "B3 B3 B4 B4 B5 B5 B6 B6 B7 B7 B8 B8 C9 C9")]
		[InlineData("Dazzle", "B8 B8 B8 C8 C8 C8 D8 D8 D8 F F F R1 R1", "B8 B8 B8 C8 C8 C8 D7 D7 D7 F F F R1 R1")]
		[InlineData("Dashwood", "B2 B2 B2 C6 C6 C6 D8 D8 D8 W0 W0 W0 W1 W1", "B2 B2 B2 C6 C6 C6 D7 D7 D7 W0 W0 W0 W1 W1")]
		[InlineData("Hendricks", "C5 C5 C5 D7 D7 D7 B9 B9 B9 W3 W3 W3 W2 W2", "C5 C5 C5 D7 D7 D7 B8 B8 B8 W3 W3 W3 W2 W2")]
		[InlineData("Tito", "B2 B2 B2 C3 C3 C3 D4 D4 D4 W3 W3 W3 R0 R0", "B2 B2 B2 C3 C3 C3 D4 D4 D4 W3 W3 W3 W1 W1")]
		[InlineData("Progressive Dragons", "C1 C2 C3 C4 C5 B6 B7 B8 B9 R1 R1 R1 R2 R2", "C1 C2 C3 C4 C5 B6 B7 B8 B9 R1 R1 R1 R0 R0")]
		[InlineData("Miss Lizzy", "D2 D3 D4 D2 D3 D4 D3 D4 D5 D7 D8 D9 R0 R0", "D2 D3 D4 D2 D3 D4 D3 D4 D5 D7 D6 D9 R0 R0")]
		[InlineData("Terminal Velocity", "B1 B1 B1 D9 D9 D9 B9 B9 B9 C9 C9 C9 C1 C1", "B1 B1 B1 D9 D9 D9 B9 B9 B9 C9 C9 C9 C2 C2")]
		[InlineData("Palace Gates", "B2 B3 B4 B4 B5 B6 B7 B8 C1 C1 C1 D9 D9 D9", "B2 B3 B4 C5 B5 B6 B7 B8 C1 C1 C1 D9 D9 D9")]
		public void EachSetConditionAcceptsAMadeHandAndRefusesANearMiss(string hand, string made, string nearMiss)
		{
			Assert.Contains(hand, Made(made));
			// The near miss must fail the same named hand, so each row checks both sides of that
			// hand's condition.
			Assert.DoesNotContain(hand, Made(nearMiss));
		}

		[Fact]
		public void AConcealedHandIsRefusedOnceTilesAreExposed()
		{
			Assert.DoesNotContain("Honarable Pairs", Made("W2 W2 W3 W3 R1 R1 R2 R2 R0 R0", "W0 W0 W1 W1"));
			Assert.Contains("Dazzle", Made("D8 D8 D8 F F F R1 R1", "B8 B8 B8 C8 C8 C8"));
		}

		[Fact]
		public void JokersCountOnlyDefinedAndOnlyWhereTheSetAllowsThem()
		{
			Assert.Contains("Dazzle", Made("B8 B8 JB8 C8 C8 C8 D8 D8 D8 F F F R1 R1"));
			Assert.DoesNotContain("Dazzle", Made("B8 B8 J C8 C8 C8 D8 D8 D8 F F F R1 R1"));
			Assert.Contains("The Queen's Choice", Made("B2 B2 C5 C5 D8 D8 F F R0 R0 R1 R1 R2 R2"));
			Assert.DoesNotContain("The Queen's Choice", Made("B2 B2 C5 C5 D8 D8 F F R0 R0 R1 JR1 R2 R2"));
			Assert.DoesNotContain("The Queen's Choice", Made("B2 B2 C5 C5 D8 D8 F JF R0 R0 R1 R1 R2 R2"));
		}

		[Fact]
		public void AnEventNamedByAStringReachesTheAnalytics()
		{
			var analytics = new GameObject("AnalyticsManager").AddComponent<AnalyticsManager>();
			analytics.LogGameEvent("Hand 12");

			Assert.Contains("SinglePlayer_Game/Hand 12", Manager.Client.SentHits);
		}
	}
}

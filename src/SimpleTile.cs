using System;

/// <summary>
/// A tile of an example hand: its suit and value. canBeJoker is false for a tile a joker may not
/// stand in for (singles and pairs), which HandEvaluationTest writes for a tile marked twice.
/// </summary>
[Serializable]
public class SimpleTile
{
	public Suit suit;
	public int value;
	public bool canBeJoker;

	public SimpleTile(Suit _suit, int _value, bool _canBeJoker = true)
	{
		suit = _suit;
		value = _value;
		canBeJoker = _canBeJoker;
	}
}

/// <summary>
/// Hand categories, from pairs and pungs to winds, dragons, flowers and dates.
/// </summary>
public enum HandType
{
	Pairs,
	Pungs,
	Sequence,
	Chows,
	TwoFourSixEight,
	OneThreeFiveSevenNine,
	OnesNines,
	WindsDragons,
	Flowers,
	Dates
}

/// <summary>
/// Tile suits; Tile gives an undefined joker the suit Joker, and Any comes last.
/// </summary>
public enum Suit
{
	Bam,
	Crak,
	Dot,
	Dragon,
	Wind,
	Flower,
	Joker,
	Any
}

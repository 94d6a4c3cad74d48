/// <summary>
/// Four seats with explicit numbers from East 0 to North 3, so their int values don't depend on
/// member order.
/// </summary>
public enum SeatPosition
{
	East = 0,
	South = 1,
	West = 2,
	North = 3
}

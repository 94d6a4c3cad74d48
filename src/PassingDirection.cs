/// <summary>
/// The three directions for passing tiles: right, across, left.
/// </summary>
public enum PassingDirection
{
	Right,
	Across,
	Left
}

/// <summary>
/// The four screen edges, numbered 0 to 3 in declared order.
/// </summary>
public enum ScreenPosition
{
	Bottom,
	Right,
	Top,
	Left
}

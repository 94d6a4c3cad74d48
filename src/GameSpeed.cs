/// <summary>
/// The two game speeds: slow and fast.
/// </summary>
public enum GameSpeed
{
	Slow,
	Fast
}

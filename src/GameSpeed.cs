public enum GameSpeed
{
	Slow,
	Normal,
	Fast
}

/// <summary>
/// Answers to playing again: unset, play again, or don't play again.
/// </summary>
public enum PlayAgainStatus
{
	Default,
	PlayAgain,
	DontPlayAgain
}

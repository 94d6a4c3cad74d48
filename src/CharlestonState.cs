/// <summary>
/// Charleston stages, with passes right, across, left, then left, across, right, then courtesy.
/// </summary>
public enum CharlestonState
{
	Default,
	ReviewHandsTimeout,
	FirstPassingRight,
	FirstPassingAcross,
	FirstPassingLeft,
	SecondCharlestonChoice,
	SecondPassingLeft,
	SecondPassingAcross,
	SecondPassingRight,
	CourtesyPassChoice,
	CourtesyPass,
	Complete
}

/// <summary>
/// Kinds of condition on a set's suit, numbered 0 to 5 in declared order.
/// </summary>
public enum SetSuitConditions
{
	Specific,
	SameAsSetX,
	DifferentToSetXYZ,
	SuitXorY,
	OppositeHonors,
	BamCrakOrDot
}

/// <summary>
/// Kinds of condition on a set's values, numbered 0 to 10 in declared order.
/// </summary>
public enum SetValueConditions
{
	OfAKind_Any,
	OfAKind_FirstInConsecutiveSets,
	SameAsSetX,
	Specific,
	PairWithAnyValueInSetX,
	OfAKind_ConsecutiveToSetX,
	OfAKind_Even,
	OfAKind_Odd,
	OfAKind_XorY,
	DragonMatchingSuitToX,
	Chow
}

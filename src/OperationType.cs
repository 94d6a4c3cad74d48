/// <summary>
/// Score operation kinds: addition or multiplication.
/// </summary>
public enum OperationType
{
	Addition,
	Multiplication
}

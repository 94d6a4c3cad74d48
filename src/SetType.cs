/// <summary>
/// Kinds of set; None comes first, so it is 0 and the default of an unset field.
/// </summary>
public enum SetType
{
	None,
	Pung,
	Kong,
	Quint
}

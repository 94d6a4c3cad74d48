/// <summary>
/// Names what follows once a resync completes: nothing, or starting the next turn.
/// </summary>
public enum ResyncCompleteActionType
{
	None,
	StartNextTurn
}

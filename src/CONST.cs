using UnityEngine;

/// <summary>
/// Build numbers shown as "v{MAJOR}.{MINOR}.{REVISION}" and the status colours of the player buttons.
/// </summary>
public static class CONST
{
	public const int MAJOR_BUILD = 1;
	public const int MINOR_BUILD = 0;
	public const int REVISION_BUILD = 0;

	public static readonly Color POSITIVE_COLOR = new Color(0.3f, 0.75f, 0.3f);
	public static readonly Color NEGATIVE_COLOR = new Color(0.85f, 0.25f, 0.25f);
	public static readonly Color NEUTRAL_COLOR = new Color(0.6f, 0.6f, 0.6f);
}

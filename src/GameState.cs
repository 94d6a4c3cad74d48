/// <summary>
/// Game phases from pregame through seating, walls, dealing and Charleston to game over.
/// </summary>
public enum GameState
{
	Default,
	Pregame,
	GameSetup,
	DiceRollSeatPositioning,
	SeatPositioningNoDiceRoll,
	SeatPositioning,
	WallBuilding,
	DiceRollWallBreak,
	Dealing,
	Charleston,
	Playing,
	GameOver
}

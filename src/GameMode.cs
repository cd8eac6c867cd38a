/// <summary>
/// What the player is doing, read through Utility.gm and set through Utility.sm: Common on the
/// castle map, GameMenu while the room entry window is open (RoomsController), Search inside a
/// search room (LevelController). Battle and MAIN_MENU are only compared against.
/// </summary>
public enum GameMode
{
	Common,
	GameMenu,
	Search,
	Battle,
	MAIN_MENU
}

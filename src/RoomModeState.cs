/// <summary>
/// The mode a room is searched in. The item data names DayText, NightText, DayFigure or Any
/// (ResourceParser, by name); quest conditions write text, night and shadows for the first three
/// (ConditionFactory). GamePlay.getRandomRoomTimeMode picks only DayText, NightText and DayFigure;
/// Any is an item's "every mode" and the value before any room was played (GameState).
/// </summary>
public enum RoomModeState
{
	DayText,
	NightText,
	DayFigure,
	NightFigure,
	Any
}

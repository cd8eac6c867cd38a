/// <summary>
/// How EnterRoomWindow.Setup shows a room; it gets the mode as an int, cast from
/// EnterWindowInfo.RoomLockStatus, so the two enums keep the same numbers.
/// Common: an owned room, entered for energy. HaveLevelAndBuying: not owned, level high enough,
/// bought with silver. DontHaveLevelAndBuying: the next room above the player's level, bought with
/// gold. DontHaveLevelAndNotBuying: any higher room, shown locked.
/// </summary>
public enum EnterRoomWindowMode
{
	Common,
	HaveLevelAndBuying,
	DontHaveLevelAndBuying,
	DontHaveLevelAndNotBuying
}

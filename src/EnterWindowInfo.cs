using System.Collections.Generic;

/// <summary>
/// What the room entry windows show about a room and what the search reads once it is entered
/// (GS.currentEnterWindowInfo): its level and progress, energy cost, rewards, mode and the items it
/// can drop.
/// </summary>
public class EnterWindowInfo
{
	/// <summary>
	/// The state a map room opens the entry window in, passed to RoomsController.OpenEnterWindow as
	/// an int and read by EnterRoomWindow.Setup as an EnterRoomWindowMode; each value is the
	/// number of the window mode it stands for.
	/// </summary>
	public enum RoomLockStatus
	{
		UNLOCKED = (int)EnterRoomWindowMode.Common,
		UNLOCKED_BY_NEW_MODEL = (int)EnterRoomWindowMode.HaveLevelAndBuying,
		LOCKED_FOR_LEVEL = (int)EnterRoomWindowMode.DontHaveLevelAndBuying,
		LOCKED = (int)EnterRoomWindowMode.DontHaveLevelAndNotBuying
	}

	public string RoomId { get; set; }
	public RoomLevel PlayerRoomLevel { get; set; }
	public LockRoom.LockState RoomLockState { get; set; }
	public RoomIcon.LockState RLockState { get; set; }
	/// <summary>
	/// Room experience as a fraction of 100, for the progress bar.
	/// </summary>
	public float PlayerRoomProgress { get; set; }
	public int PlayerRequirementEnergyValue { get; set; }
	public int ResultExpValue { get; set; }
	public int ResultMoneyValue { get; set; }
	public string RoomDescription { get; set; }
	public string RoomName { get; set; }
	public RoomModeState RoomTimeMode { get; set; }
	public List<InventoryObjectInfo> YouCanFindObjects { get; set; }
	public RoomXmlDescription XmlDescription { get; set; }
	public bool IsMatch3 { get; set; }

	public EnterWindowInfo()
	{
	}

	/// <summary>
	/// Used by the crypt, portal and snowball rooms, which pass 0 as the energy cost (their callers
	/// call it the unlock price): they are entered with tokens.
	/// </summary>
	public EnterWindowInfo(string roomId, RoomLevel playerRoomLevel, LockRoom.LockState roomLockState, float playerRoomProgress,
		int playerRequirementEnergyValue, int resultExpValue, int resultMoneyValue, string roomDescription, string roomName,
		RoomModeState roomTimeMode, List<InventoryObjectInfo> youCanFindObjects, RoomXmlDescription xmlDescription)
	{
		RoomId = roomId;
		PlayerRoomLevel = playerRoomLevel;
		RoomLockState = roomLockState;
		PlayerRoomProgress = playerRoomProgress;
		PlayerRequirementEnergyValue = playerRequirementEnergyValue;
		ResultExpValue = resultExpValue;
		ResultMoneyValue = resultMoneyValue;
		RoomDescription = roomDescription;
		RoomName = roomName;
		RoomTimeMode = roomTimeMode;
		YouCanFindObjects = youCanFindObjects;
		XmlDescription = xmlDescription;
	}

	/// <summary>
	/// The localized name of PlayerRoomLevel, from the same texts as RoomInfo.getRoomLevelLoc.
	/// </summary>
	public string getRoomLevelLoc()
	{
		RoomInfo info = new RoomInfo(RoomId);
		info.setRoomLevel(PlayerRoomLevel);
		return info.getRoomLevelLoc();
	}
}

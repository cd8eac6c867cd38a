/*
 * Supplies data for the snowball room entry window: level, experience, rewards, localized texts, a
 * random time mode and droppable items. Start picks the mode, which must differ from the previous
 * pick kept in a static field.
 */
using System.Collections.Generic;

public class SnowballEnter : Singleton<SnowballEnter>
{
    public static RoomModeState prevRoomMod = RoomModeState.DayText;
    
    public string roomId = "r19";
    RoomModeState roomMode;
	List<InventoryObjectInfo> droppedItems;
    public EnterWindowInfo getRoomInfo()
    {
        RoomInfo roomInfo = PlayerRoomsAPI.getRoom(roomId); 
        RoomXmlDescription roomDescr = GS.resourceParser.GetRoomXmlDescription(roomId);

		// Drops are fetched here when Start skipped them because the user was not yet initialized.
		if(droppedItems == null)
		{
			droppedItems = GamePlay.getDropObjectsForRoom(roomId, roomMode);
		}

        // Room experience is passed divided by 100, so 250 becomes 2.5.
        EnterWindowInfo enterWindowInfo = new EnterWindowInfo(
            roomId, 
            roomInfo.getRoomLevel(),
            LockRoom.LockState.Unlocked,
            roomInfo.getRoomExp()/100f,
			0, //unlock price
            GamePlay.getRewardRoomExp(roomId),
            GamePlay.getRewardRoomSilver(roomId),
            roomDescr.getDescriptionLoc(),
            roomDescr.getNameLoc(),
            roomMode,
            droppedItems,
            roomDescr
            );

        return enterWindowInfo;
    }
    
    private void Start()
    {
        RoomModeSt();
        if(GS.userInitialized)
            droppedItems = GamePlay.getDropObjectsForRoom(roomId, roomMode);
    }
        
    private void RoomModeSt()
	{
		// Redraws recursively until the mode differs from prevRoomMod, then records it.
		roomMode = GamePlay.getRandomRoomTimeMode();
        if(roomMode == prevRoomMod)
            RoomModeSt();
        else
            prevRoomMod = roomMode;
	}
    
    public int getEnterBallCount()
    {
        return 10;
    }
    
    public int getBuyBallCount()
    {
        return 50;
    }
    
    public string getBallStuffId()
    {
        return "NY001";
    }
}

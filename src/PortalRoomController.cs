/*
 * Holds the room id and a random time mode drawn in Start, and builds the entry window info for
 * that room on request, caching the drop list once computed.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("FC/Rooms/Portal Room Controller")]
public class PortalRoomController : Singleton<PortalRoomController> {

	public string roomId = "r8";

	private RoomModeState roomMode;
	private List<InventoryObjectInfo> droppedItems;

	public EnterWindowInfo getRoomInfo()
	{
		RoomInfo roomInfo = PlayerRoomsAPI.getRoom(roomId);
		
		RoomXmlDescription xmlDesc = GS.resourceParser.GetRoomXmlDescription(roomId);
		
		if(droppedItems == null){
			droppedItems = GamePlay.getDropObjectsForRoom(roomId, roomMode);
		}

		// Progress is room exp divided by 100, so 45 exp gives 0.45.
		EnterWindowInfo info = new EnterWindowInfo(roomId, roomInfo.getRoomLevel(), LockRoom.LockState.Unlocked, roomInfo.getRoomExp()/100.0f,
		                                           0, GamePlay.getRewardRoomExp(roomId), GamePlay.getRewardRoomSilver(roomId),
		                                           xmlDesc.getDescriptionLoc(), xmlDesc.getNameLoc(), roomMode, droppedItems, xmlDesc);
		
		return info;
	}



	void Start(){
		roomMode = GamePlay.getRandomRoomTimeMode();

		// Without an initialized user the drop list is left for getRoomInfo to compute.
		if(GS.userInitialized){
			droppedItems = GamePlay.getDropObjectsForRoom(roomId, roomMode);
		}
	}

	public int getEnterRubyCount()
	{
		return 10;
	}

	/// <summary>
	/// Size of the bundle offered when buying rubies.
	/// </summary>
	public int getBuyRubyCount()
	{
		return 50;
	}
	
	public string getRubyStuffId()
	{
		return "S00002714";
	}
}

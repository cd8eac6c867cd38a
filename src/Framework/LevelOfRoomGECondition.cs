/*
 * Condition that holds when PlayerRoomsAPI reports the player's level for the stored room as at
 * least the stored RoomLevel; ConditionFactory saves that level by its enum name.
 */
using UnityEngine;

namespace Framework {
public class LevelOfRoomGECondition:Condition {
	private RoomLevel level;
	private string room_id;
	
	public LevelOfRoomGECondition(string room_id, RoomLevel level) {
		this.room_id = room_id;
		this.level = level;
	}
	
	public override bool verify() {
		if (PlayerRoomsAPI.playerRoomLevelIsGreaterThanOrEqual(room_id, level)) {
			return true;
		}
		return false;
	}

	public RoomLevel getRoomLevel() {
		return level;
	}

	public string getRoomId() {
		return room_id;
	}
	
	public override string ToString() {
		return string.Format("level of room {0} >= {1}",room_id,level);
	}
}
}

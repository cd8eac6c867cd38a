/*
 * Condition that holds when the stored room is the last one GameState unlocked or is already among
 * the player's rooms, so a room unlocked earlier still satisfies it.
 */
using UnityEngine;

namespace Framework {
public class LastUnlockedRoomCondition:Condition {
	private string roomId;
	
	public LastUnlockedRoomCondition(string roomId) {
		this.roomId = roomId;
	}
	
	public override bool verify() {
		if (GameState.getLastUnlockedRoomId() == roomId) {
			return true;
		}
		if (PlayerRoomsAPI.containRoom(roomId)) {
			return true;
		}
		return false;
	}

	public string getRoomId() {
		return roomId;
	}
	
	public override string ToString() {
		return string.Format("last unlocked room {0}",roomId);
	}
}
}

/*
 * Condition that holds when the stored room id equals GameState's last room id; GenericQuestData
 * uses it as a generated quest's completion check.
 */
using UnityEngine;

namespace Framework {
public class LastRoomIdCondition:Condition {
	private string room_id;
	public LastRoomIdCondition(string room_id) {
		this.room_id = room_id;
	}

	public override bool verify() {
		if (room_id == GameState.getLastRoomId()) {
			return true;
		}
		return false;
	}

	public string getRoomId() {
		return room_id;
	}
	
	public override string ToString() {
		return string.Format("last room id: {0}",room_id);
	}
}
}

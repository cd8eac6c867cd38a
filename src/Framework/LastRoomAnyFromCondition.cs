/*
 * Condition that holds when GameState's last room id equals any id in the stored array, checked in
 * order until the first match; an empty array never matches.
 */
using UnityEngine;

namespace Framework {
public class LastRoomAnyFromCondition:Condition {
	private string[] roomIds;
	
	public LastRoomAnyFromCondition(string[] roomIds) {
		this.roomIds = roomIds;
	}
	
	public override bool verify() {
		string room_id = GameState.getLastRoomId();
		foreach( string id in roomIds) {
			if (room_id == id) {
				return true;
			}
		}
		return false;
	}

	public string[] getRoomIds() {
		return roomIds;
	}

	public override string ToString() {
		string str = string.Empty;
		foreach(string roomId in roomIds) {
			str += roomId + ",";
		}
		return string.Format("any from rooms: {0}", str);
	}
}
}

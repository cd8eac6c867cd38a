/*
 * Condition that holds when GameState's last room mode equals the stored RoomModeState, which
 * ConditionFactory maps to and from the words text, night and shadows.
 */
using UnityEngine;

namespace Framework {
public class LastRoomModeCondition:Condition {
	private RoomModeState mode;
	public LastRoomModeCondition(RoomModeState mode) {
		this.mode = mode;
	}
	
	public override bool verify() {
		if (GameState.getLastRoomMode() == mode) {
			return true;
		}
		return false;
	}

	public RoomModeState getMode() {
		return mode;
	}
	
	public override string ToString() {
		return string.Format("last room mode {0}",mode);
	}
}
}

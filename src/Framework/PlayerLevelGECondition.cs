/*
 * Condition that holds when the player's current level is at least the stored one: with level 5, a
 * level 5 player passes and a level 4 player does not.
 */
using UnityEngine;

namespace Framework {
public class PlayerLevelGECondition:Condition {
	private int playerLevel;
	
	public PlayerLevelGECondition(int level) {
		this.playerLevel = level;
	}
	
	public override bool verify() {
		if (GS.Player.GetLevel() >= playerLevel) {
			return true;
		}
		return false;
	}

	public int getPlayerLevel() {
		return playerLevel;
	}
	
	public override string ToString() {
		return string.Format("player level >= {0}",playerLevel);
	}
}
}

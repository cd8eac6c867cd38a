/*
 * Condition on kills of one mob id that holds at every multiple of count. With count 3 it is true
 * at 3, 6 or 9 kills and false at 4, and it is always false at zero kills.
 */
using UnityEngine;

namespace Framework {
public class MobKilledCountCondition:Condition {
	private string mob_id;
	private int count;
	
	public MobKilledCountCondition(string mob_id, int count) {
		this.mob_id = mob_id;
		this.count = count;
	}
	
	public override bool verify() {
		if (PlayerMobsAPI.getNumberOfKilledMobs(mob_id) == 0) {
			return false;
		}
		if (PlayerMobsAPI.getNumberOfKilledMobs(mob_id) % count == 0) {
			return true;
		}
		return false;
	}

	public string getMobId() {
		return mob_id;
	}

	public int getCount() {
		return count;
	}

	public override string ToString() {
		return string.Format("mobs {0} killed {1} times", mob_id, count);
	}
}
}

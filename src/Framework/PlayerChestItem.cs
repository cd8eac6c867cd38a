/*
 * A stack of one chest type the player holds. The ChestData is looked up by id when the stack is
 * constructed, and addCount and removeCount change the count by the given amount.
 */
using UnityEngine;

namespace Framework {
	public class PlayerChestItem {
		private int count;
		private ChestData data;

		public PlayerChestItem(string id, int count) {
			data = GS.resourceParser.getChestData(id);
			this.count = count;
		}

		public ChestData getData() {
			return data;
		}

		public void addCount(int val) {
			count += val;
		}

		public void removeCount(int val) {
			count -= val;
		}

		public string getId() {
			return data.getChestId();
		}

		public int getCount() {
			return count;
		}
	}
}

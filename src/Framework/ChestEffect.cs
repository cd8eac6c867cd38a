/*
 * Pairs a chest id with a list of drop item ids and a list of float drop probabilities. Both lists
 * are stored as passed rather than copied, so changes made through the getters reach this object.
 */
using UnityEngine;
using System.Collections.Generic;
using Framework;

namespace Framework {
	public class ChestEffect {
		private string chestId;
		private List<string> dropitems;
		private List<float> dropProb;

		public ChestEffect(string chestID, List<string> drop, List<float> prob) {
			this.chestId = chestID;
			this.dropitems = drop;
			this.dropProb = prob;
		}

		public string getChestId() {
			return chestId;
		}

		public List<string> getDropItems() {
			return this.dropitems;
		}

		public int ItemsCount() {
			return dropitems.Count;
		}

		public List<float> getDropProb() {
			return this.dropProb;
		}
	}
}

/*
 * Keeps a player's item counts, one entry per string id. addItem and removeItem adjust the
 * matching entry or create one, then drop every entry whose count is zero or below;
 * removeStuffObjects empties the list and saves.
 */
using UnityEngine;

namespace Framework {
	public class PlayerStuffItemManager {

		/// <summary>
		/// setItems and getItems pass this same list instance around, so changes made through
		/// either are seen here.
		/// </summary>
		private System.Collections.Generic.List<PlayerStuffItem> items = new System.Collections.Generic.List<PlayerStuffItem>();

		public PlayerStuffItemManager() {
		}

		public void setItems(System.Collections.Generic.List<PlayerStuffItem> its){
			items = its;
		}

		public System.Collections.Generic.List<PlayerStuffItem> getItems(){
			return items;
		}

		/// <summary>
		/// Returns the count of the first entry with a matching id, or 0 if there is none.
		/// </summary>
		public int getItemCount(string id){
			foreach(PlayerStuffItem item in items){
				if (item.getId() == id) {
					return item.getCount();
				}
			}
			return 0;
		}

		private bool hasItemEntry(string id){
			foreach(PlayerStuffItem item in items){
				if (item.getId() == id) {
					return true;
				}
			}
			return false;
		}

		public void addItem(string id, int count){
			if (hasItemEntry (id)) {
				foreach(PlayerStuffItem item in items){
					if (item.getId() == id) {
						item.addCount(count);
					}
				}
			} else {
				items.Add (new PlayerStuffItem(id, count));
			}
			deleteUnusedItems ();
		}

		public void removeItem(string id, int count){
			if (hasItemEntry (id)) {
				foreach(PlayerStuffItem item in items){
					if (item.getId() == id) {
						item.removeCount(count);
					}
				}
			} else {
				items.Add (new PlayerStuffItem(id, -count));
			}
			deleteUnusedItems ();
		}

		/// <summary>
		/// A new empty list replaces the old one, so a list fetched earlier through getItems keeps
		/// its entries.
		/// </summary>
		public void removeStuffObjects(){
			items = new System.Collections.Generic.List<PlayerStuffItem>();
			LocalSaver.save();
		}

		/// <summary>
		/// Entries are collected first and removed in a second pass, because removing from a List
		/// inside its own foreach throws InvalidOperationException. For example, counts 0 and -2
		/// are removed and a count of 1 is kept.
		/// </summary>
		private void deleteUnusedItems(){
			System.Collections.Generic.List<PlayerStuffItem> itemsToRemove = new System.Collections.Generic.List<PlayerStuffItem>();
			foreach(PlayerStuffItem item in items){
				if (item.getCount() <= 0) {
					itemsToRemove.Add(item);
				}
			}
			foreach (PlayerStuffItem item in itemsToRemove){
				items.Remove(item);
			}
		}
		
	}
}

/*
 * Keeps the chest's items as id/count entries, found by a linear scan of ids. addItem and
 * removeItem change the matching entries or append one, then drop any entry whose count is zero or
 * below. Only removeChestObjects calls LocalSaver.save.
 */
using System.Collections.Generic;

namespace Framework {
	/*
	Manager für alle Items in der Truhe
	*/
	public class PlayerChestItemManager {
		private List<PlayerChestItem> items = new List<PlayerChestItem> ();

		/// <summary>
		/// Keeps the given list itself, so later changes here also show in the caller's list.
		/// </summary>
		public void setItems(List<PlayerChestItem> its) {
			items = its;
		}

		public List<PlayerChestItem> getItems() {
			return items;
		}

		public int getItemCount(string id) {
			foreach (PlayerChestItem i in items) {
				if (i.getId() == id) {
					return i.getCount();
				}
			}
			return 0;
		}

		private bool hasItemEntry(string id) {
			foreach(PlayerChestItem i in items) {
				if(i.getId() == id) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A new id with a count of 0 or below is appended, then removed at once.
		/// </summary>
		public void addItem(string id, int count) {
			if(hasItemEntry (id) == true) {
				foreach(PlayerChestItem i in items) {
					if(i.getId() == id) {
						i.addCount(count);
					}
				}
			} else {
				items.Add(new PlayerChestItem(id, count));
			}
			deleteUnusedItems ();
		}

		/// <summary>
		/// An unknown id changes nothing.
		/// </summary>
		public void removeItem(string id, int count) {
			if(hasItemEntry (id) == true) {
				foreach(PlayerChestItem i in items) {
					if(i.getId() == id) {
						i.removeCount(count);
					}
				}
			}
			deleteUnusedItems ();
		}

		public void removeChestObjects() {
			this.items = new List<PlayerChestItem> ();
			LocalSaver.save ();
		}

		private void deleteUnusedItems() {
			// Entries are collected first, because removing from items inside its own foreach
			// would throw.
			List<PlayerChestItem> removableItems = new List<PlayerChestItem>();;
			foreach (PlayerChestItem i in items) {
				if (i.getCount () <= 0) {
					removableItems.Add(i);
				}
			}
			foreach (PlayerChestItem i in removableItems) {
				items.Remove(i);
			}
		}
	}
}

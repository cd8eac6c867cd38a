/*
 * Keeps the player's friend list as FriendData entries and routes late-arriving avatars, names and
 * wishlists to them by database id or social id. Lookups scan the whole list, and the setters
 * update every matching entry. The first, second and third friends are ranked by experience, and
 * the list is re-sorted on each of those calls.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Framework
{
	public class PlayerFriendsManager {
		private List<FriendData> friends;

		public PlayerFriendsManager() {
			friends = new List<FriendData>();
		}

		/// <summary>
		/// Skips a friend already present with the same db id or the same fb id, so this method
		/// never adds a second entry sharing either id.
		/// </summary>
		public void addFriend(PlayerData data) {
			bool		exist = false;
			foreach (FriendData friend in friends) {
				if (friend.getDbId() == data.getDbId()
				   ||
					friend.getFbId() == data.getFbId()) {
					exist = true;
					break;
				}
			}
			if (!exist) {
				friends.Add(new FriendData(data));
			}
		}

		public void setAvatarForFriendDbId(string db_id, Texture2D tex) {
			foreach (FriendData data in friends) {
				if (data.getDbId() == db_id) {
					data.setAvatar(tex);
				}
			}
		}

		public void setAvatarForFriendFbId(string fb_id, Texture2D tex) {
			foreach (FriendData data in friends) {
				if (data.getFbId() == fb_id) {
					data.setAvatar(tex);
				}
			}
		}

		public FriendData getFriend1st() {
			if (friends.Count > 0) {
				// OrderByDescending is a stable sort, so friends with equal experience keep the
				// order they were added in.
				List<FriendData> sortedFriends = friends.OrderByDescending(f => f.getExp()).ToList();
				return sortedFriends[0];
			}
			return null;
		}

		public FriendData getFriend2nd() {
			if (friends.Count > 1) {
				List<FriendData> sortedFriends = friends.OrderByDescending(f => f.getExp()).ToList();
				return sortedFriends[1];
			}
			return null;
		}

		public FriendData getFriend3rd() {
			if (friends.Count > 2) {
				List<FriendData> sortedFriends = friends.OrderByDescending(f => f.getExp()).ToList();
				return sortedFriends[2];
			}
			return null;
		}

		public FriendData getFriendWithFbId(string fb_id) {
			foreach (FriendData data in friends) {
				if (data.getFbId() == fb_id) {
					return data;
				}
			}
			return null;
		}

		public void setFriendWishlist(string db_id, List<string> wishlist) {
			foreach (FriendData data in friends) {
				if (data.getDbId() == db_id) {
					data.setWishlist(wishlist);
				}
			}
		}

		public void setFriendNameForFriendFbId(string fb_id, string name) {
			foreach (FriendData data in friends) {
				if (data.getFbId() == fb_id) {
					data.setName(name);
				}
			}
		}

		public int getFriendsCount() {
			return friends.Count;
		}

		/// <summary>
		/// Returns the live list, so changes made by the caller affect this manager.
		/// </summary>
		public List<FriendData> getFriends() {
			return friends;
		}

		public bool existFriend1st() {
			return friends.Count > 0;
		}
		public bool existFriend2nd() {
			return friends.Count > 1;
		}
		public bool existFriend3rd() {
			return friends.Count > 2;
		}
	}
}

/*
 * Wraps a friend's PlayerData and adds an avatar texture, a display name and a wishlist, each of
 * which arrives separately through its setter. Each setter also marks its flag as received. Ids,
 * level and experience are read through from the wrapped PlayerData on every call, while
 * getAvatarSprite turns the stored texture into a new sprite object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Framework {
	public class FriendData {
		private PlayerData playerData;
		private Texture2D avatar;
		private string playerName;
		
		private	bool	avatarReceived	=	false;
		private	bool	nameReceived	=	false;
		private	bool	wishlistReceived	=	false;
		private List<string> wishlist;
		
		private GameObject spritePrefab;
		
		public FriendData(PlayerData playerData) {
			this.playerData = playerData;
			avatarReceived = false;
			nameReceived = false;
			wishlistReceived = false;
			// Starts empty so that getWishlist returns a list, not null, before setWishlist is
			// called; setWishlist then replaces the reference with the caller's list.
			wishlist = new List<string>();
		}
		
		public void setAvatar(Texture2D texture) {
			avatar = texture;
			avatarReceived = true;
		}
		
		public void setName(string name) {
			playerName = name;
			nameReceived = true;
		}
		
		public void setWishlist(List<string> wishlist) {
			this.wishlist = wishlist;
			wishlistReceived = true;
		}
		
		public List<string> getWishlist() {
			return wishlist;
		}
		
		public string getName() {
			return playerName;
		}
		
		public string getDbId() {
			return playerData.getDbId();
		}
		
		public string getFbId() {
			return playerData.getFbId();
		}
		
		public int getLevel() {
			return playerData.getLevel();
		}
		
		public int getExp() {
			return playerData.getExp();
		}
		
		/// <summary>
		/// Returns null until an avatar texture is set. After that, each call instantiates a new
		/// sprite GameObject, which the caller then owns.
		/// </summary>
		public SpriteBase getAvatarSprite(int width, int height) {
			if (avatar!=null) {
				if (avatarReceived) {
					// spritePrefab is passed by ref, so whatever U.LoadPrefabIfNeeded places there
					// stays in this object's field for later calls.
					U.LoadPrefabIfNeeded(ref spritePrefab, "SpritePrefab");
					GameObject obj = MonoBehaviour.Instantiate(spritePrefab) as GameObject;
					obj.renderer.material.SetTexture("_MainTex", avatar);
					obj.GetComponent<Sprite>().Setup(width, height, Vector2.zero,
					                         new Vector2(avatar.width, avatar.height));
					return obj.GetComponent<Sprite>();
				} else {
					GameObject loadingSprite = null;
					U.LoadPrefabIfNeeded(ref loadingSprite, "Loading_sprite");
					GameObject obj = MonoBehaviour.Instantiate(loadingSprite) as GameObject;
					return obj.GetComponent<PackedSprite>();
				}
			}
			return null;
		}
	}
}

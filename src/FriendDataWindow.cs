/*
 * Read-only window for one friend. InitFriendData stores the friend's player data and wishlist,
 * passes them to the wish view and fills in the avatar, level, gold, silver and name. The close
 * button shifts the shared dark texture by +10 on z and destroys the window.
 */
using UnityEngine;

public class FriendDataWindow : MonoBehaviour {
	
    public SpriteBase AvatarIcon;
	public SpriteText friendLevel;
	public SpriteText friendGold;
	public SpriteText friendSilver;
	public SpriteText friendName;
    public FriendWish friendWishes;
    
    public UIButton closeBtn;

    #region private_fields
    private PlayerData friendData;
    private WishlistData friendWishList;
    #endregion
    
    #region unity_methods
	void OnEnable ()
	{
		closeBtn.SetValueChangedDelegate(btn =>{
			SocialWindowController.GetSingleton().DarkTextureMove(10f);
			Destroy(gameObject);
		});
	}
    #endregion
    
    #region data_init

    /// <summary>
    /// Call this right after instantiation. friend must not be null, since its getters are called
    /// directly.
    /// </summary>
    public void InitFriendData(PlayerData friend, WishlistData wishs) {
        friendData = friend;
        friendWishList = wishs;
        friendWishes.Setup(friendWishList, friendData.getSmallId());
        setAvatar(friendData.getAvatar());
		friendLevel.Text = friendData.getLevel().ToString();
        friendGold.Text = friendData.getTotalGold().ToString();
        friendSilver.Text = friendData.getTotalSilver().ToString();
        friendName.Text = friendData.getName();
    }
    #endregion

    #region method
    private void setAvatar(string ava_ID) {
		// The texture is loaded from Resources by avatar code, and each call creates a new
		// material for the sprite.
		Texture2D tex = (Texture2D)Resources.Load("Social/avatars/"+ ava_ID, typeof(Texture2D));
		Material m = new Material(Shader.Find("Sprite/Vertex Colored, Fast"));
        AvatarIcon.SetMaterial(m);
        AvatarIcon.SetTexture(tex);
    }
    #endregion
}

/*
 * Root of the social window. Init starts the friend list and gift coroutines, fills the player,
 * wishlist and send-code panels, adds a dark backdrop as a child and wires the close button. Child
 * windows move the backdrop's z through DarkTextureMove. Closing saves locally, writes the player
 * through DbHandler, reloads the avatar texture, refreshes the HUD and dismisses dialogs before
 * destroying the window.
 */
using UnityEngine;

public class SocialWindowController : Singleton<SocialWindowController>
{
    public UIButton closeBtn;

    public AddFriend  addFriendPanel;
    public FriendsListPanel friendListPanel;
    public SocialGift giftsPanel;
    public SocialPlayer playerPanel;
    public WishlistArea playerWishListPanel;
    public SendCode sendCodePanel;
    private GameObject darkTexture;

    #region methods
    public void Init() {
        StartCoroutine(friendListPanel.InitFriends());
        StartCoroutine(giftsPanel.UpdateGifts());
        playerPanel.InitPlayer();
        playerWishListPanel.LoadPage();
        sendCodePanel.InitSendCode();

        CreateDarkTexture();
        closeBtn.SetValueChangedDelegate(OnCloseButton);
    }

    /// <summary>
    /// Adds moveToZ to the current z, so a -10 call followed by a +10 call returns to the start. It
    /// does nothing once the backdrop is gone.
    /// </summary>
    public void DarkTextureMove(float moveToZ) {
        if(darkTexture) {
            darkTexture.transform.localPosition = new Vector3(0f, 0f, darkTexture.transform.localPosition.z + moveToZ);
        }
    }

    private void CreateDarkTexture() {
        GameObject tempDarkTexture = (GameObject)Resources.Load("DarkTexture", typeof(GameObject));
        GameObject darkTextureInstance = (GameObject)GameObject.Instantiate(tempDarkTexture);
        darkTextureInstance.transform.parent = transform;
        // Fixed local z offset of 0.1 relative to this window.
        darkTextureInstance.transform.localPosition = new Vector3(0f, 0f, 0.1f);

        darkTexture = darkTextureInstance;
    }
    #endregion

    #region callback
    private void OnCloseButton(IUIObject btn) {
        // Close is ignored while a friend-removal dialog is open.
        if(!FriendsListPanel.GetSingleton().removeFriendFlag) {
            LocalSaver.save();
            DbHandler.GetSingleton().writePlayer(GS.Player.getPlayerData());
			// Reloads the avatar texture by the current code, picking up any change made in the
			// avatar picker.
			GS.Player.setAvatarTex((Texture2D)Resources.Load("Social/avatars/"+GS.Player.getAvatar(), typeof(Texture2D)));
			HUDv2.GetSingleton().UpdateViews();
			Utility.DisableModalDialog();	
			Utility.DisableActiveDialog();

            if(darkTexture)
                Destroy(darkTexture);
            Destroy(gameObject);
        }
    }
    #endregion 
}

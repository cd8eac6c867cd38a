/*
 * One row of the friends list. Setup binds a PlayerData, shows its name and avatar, and names the
 * GameObject after the friend's small id. The show button fetches the friend's wishlist through
 * DbHandler and opens a FriendDataWindow. The remove button asks for confirmation before
 * FriendsListPanel drops the row and a local save is written.
 */
using UnityEngine;
using System.Collections;
using System;

public class FriendInit : MonoBehaviour {
	
	public GameObject avatarIcon;
	public SpriteText friendName; 
	public UIButton showFriendBtn;
	public UIButton removeFriend;
	
	/// <summary>
	/// Set while a wishlist fetch or its failure window is active. It is cleared once the friend
	/// window opens or the failure message is dismissed.
	/// </summary>
	private bool serverFlag = false;
	private PlayerData friendData;
	
	#region Unity_methods
	void Awake()
	{
		showFriendBtn.SetValueChangedDelegate ( ShowFriendBtn);
		removeFriend.SetValueChangedDelegate( btn => {
			// removeFriendFlag lives on the shared panel, so only one removal dialog can be open
			// across all rows. Both the confirm and the cancel callbacks clear it.
			if(!FriendsListPanel.GetSingleton().removeFriendFlag)
			{
				FriendsListPanel.GetSingleton().removeFriendFlag = true;
				
				// A copy of the avatar object is handed to the dialog as its picture.
				GameObject tempTexture = (GameObject)Instantiate(avatarIcon);
				string text = Localizator.getText("Social_Choice_remove_text");
				// Puts the friend's name in place of %name% in the localized prompt; Setup must
				// have run first.
				text = TextUtils.replaceVars(text, "%name%",friendData.getName());
				Utility.ShowUniversalDialog(string.Empty,
					text,
					tempTexture,
					()=>{
						// Removal uses both this row's index in the list container and the
						// friend's small id.
						FriendsListPanel.GetSingleton().RemoveFriend( GetComponent<UIListItemContainer>().Index, friendData.getSmallId());
						FriendsListPanel.GetSingleton().removeFriendFlag = false;
						// Saves right away so the shorter friend list persists.
						LocalSaver.save();
					},
					()=>{
						FriendsListPanel.GetSingleton().removeFriendFlag = false;
					});
			}
		});
	}
	#endregion
	
	#region utils
	public void Setup(PlayerData friend)
	{
		friendData = friend;
		
		CreateAvatarTex(friendData.getAvatar());
		Debug.Log("name = " + friendData.getName());
		friendName.Text = friendData.getName();
        // The GameObject takes the friend's small id as its name.
        name = friendData.getSmallId();
	}
	
	public void CreateAvatarTex(string textureId)
	{
		Texture2D tex = (Texture2D)Resources.Load("Social/avatars/"+ textureId , typeof(Texture2D));
		Material m = new Material(Shader.Find("Sprite/Vertex Colored, Fast"));
		avatarIcon.GetComponent<SpriteBase>().SetMaterial(m);
		avatarIcon.GetComponent<SpriteBase>().SetTexture(tex);
	}
	#endregion
	
	#region Button_callbacks
	public void ShowFriendBtn(IUIObject btn) {
        Debug.Log("fdsdfsdfsdfsdf");
		StartCoroutine(ShowFriendWindow());
	}
	
	IEnumerator ShowFriendWindow() {
		if(!serverFlag) {
			
			Utility.CreateWaitTexture();
			serverFlag = true;
			WWW www = new WWW("http://server.example/phpmyadmin/index.php");
			yield return www;
            if (www.error == null)
            {
                // Waits for the request so that DbHandler.wishlist holds this friend's data when
                // it is read next.
                yield return StartCoroutine(DbHandler.GetSingleton().getWishListCor(friendData.getSmallId()));
                WishlistData wishList = DbHandler.GetSingleton().wishlist;
                GameObject AvatrsPrefab = (GameObject)Resources.Load("Social/FriendWindow", typeof(GameObject));
                GameObject instance = (GameObject)Instantiate(AvatrsPrefab, new Vector3(0f, 0f, -55f), Quaternion.identity);
                instance.GetComponent<FriendDataWindow>().InitFriendData(friendData, wishList);
                if (!DeviceManager.isScreenHD())
                {
                    instance.transform.localScale = Vector3.one * 0.5f;
                }
                else
                {
                    instance.transform.localScale = Vector3.one;
                }

                Utility.DestroyWaitTexture();
                // Shifts the dark texture by -10 on z; the friend window's close button shifts it
                // back by +10.
                SocialWindowController.GetSingleton().DarkTextureMove(-10f);
                serverFlag = false;
            }
            else
            {
                showFailWindow();
            }
		}
	}

    /// <summary>
    /// Dismissing the message removes the wait overlay and clears serverFlag, allowing another
    /// fetch.
    /// </summary>
    private void showFailWindow() { 
        GameObject TextInfoWindowPrefab = PrefabsHolder.GetTextInfoWindowPrefab();
        GameObject instance = (GameObject)Instantiate(TextInfoWindowPrefab,new Vector3(0f,0f,-420f),Quaternion.identity);
        instance.GetComponent<TextInfoWindow>().initWithText(Localizator.getText("static_need_connection"), () => 
            {
                Utility.DestroyWaitTexture();
                serverFlag = false;
            });

        instance.GetComponent<TextInfoWindow>().setButtonText("Ok");
    }
	
	#endregion
}

/*
 * Shows one friend's name, level, avatar and up to five wished items, each with the player's owned
 * count and a gift button. FriendWishListPanel calls Setup with a friend or Reset to empty the
 * slot; Setup starts with Reset, so objects made for a previous friend are destroyed before new
 * ones are created. Gift buttons are told apart by their GameObject names, and a gift takes one
 * item out of the player's inventory and saves locally. UpdateImage replaces the avatar when the
 * given id matches the shown friend's.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("MM/Wishlist/Friend Wish List View")]
public class FriendWishListView : MonoBehaviour
{
    /// <summary>
    /// Per-wish slot data set in the Inspector; itemImage and itemId are filled at runtime by
    /// Setup. itemId is cleared by Reset and SetToDefault, itemImage is destroyed only by Reset.
    /// </summary>
    [Serializable]
    public class WishInfo
    {
        public SpriteText youHaveText;
        [HideInInspector]
        public GameObject itemImage;
        public UIButton giftButton;
        [HideInInspector]
        public string itemId;
        public SingleWishView singleWishView;

        /// <summary>
        /// Writes only the bare count, without the localized prefix Setup puts in front of it.
        /// </summary>
        public void UpdateYouHaveText()
        {
            int count = GS.Player.GetItemsCount(itemId);
            youHaveText.Text = count.ToString();
        }
    }

    public SpriteText friendName;
    public SpriteText friendLevel;
    [HideInInspector]
    public GameObject friendImage;

    public WishInfo[] wishesInfo;

    //settings
    public Vector3 localPositionOfFriendImage = new Vector3(0,0,-0.6f);

    private Framework.FriendData friendData;
    private static Dictionary<string, int> bnt;

    /// <summary>
    /// Destroys the avatar and item images made by Setup, blanks texts and item ids and removes
    /// gift handlers; each reference is null-checked, so unassigned Inspector fields are skipped.
    /// </summary>
    public void Reset()
    {
        if (friendImage)
            GameObject.Destroy(friendImage.gameObject);

        if (friendName)
            friendName.Text = string.Empty;

        if (friendLevel)
            friendLevel.Text = string.Empty;

        for (int i = 0; i < wishesInfo.Length; i++)
        {
            if (wishesInfo[i].youHaveText)
                wishesInfo[i].youHaveText.Text = string.Empty;
            if (wishesInfo[i].itemImage)
                GameObject.Destroy(wishesInfo[i].itemImage.gameObject);
            if (wishesInfo[i].giftButton)
                wishesInfo[i].giftButton.SetValueChangedDelegate(null);
            wishesInfo[i].itemId = string.Empty;
        }
    }

    public void Setup(Framework.FriendData friendData)
    {
        // Stored for UpdateImage, which compares its getFbId() value.
        this.friendData = friendData;

        Reset();

        this.friendName.Text = friendData.getName();

        this.friendLevel.Text = friendData.getLevel().ToString();

        //set avatar
        friendImage = friendData.getAvatarSprite(GS.resourceParser.WishlistAvatarWidth, GS.resourceParser.WishlistAvatarHeight).gameObject;
        // The avatar is parented to this view and placed at localPositionOfFriendImage; HD screens
        // get double scale.
        friendImage.transform.parent = this.transform;
        if (!DeviceManager.isScreenHD())
        {
            friendImage.transform.localScale = Vector3.one;
        }
        else
        {
            friendImage.transform.localScale = Vector3.one * 2.0f;
        }
        friendImage.transform.localPosition = localPositionOfFriendImage;

        List<string> wishList = friendData.getWishlist();

        // Exactly five wish slots are processed, so wishesInfo needs five entries: slots past the
        // friend's list are blanked, and wishes beyond the fifth are not shown.
        for (int i = 0; i < 5; i++)
        {
            if (i < wishList.Count)
            {
                InventoryObjectInfo ioi = GS.resourceParser.GetObjectInfoForPrefabId(wishList[i]);

                GameObject go = ioi.GetGamePrefab();
                wishesInfo[i].itemImage = GameObject.Instantiate(go) as GameObject;
                wishesInfo[i].itemImage.transform.parent = wishesInfo[i].singleWishView.transform;
                // Item images are half scale on non-HD screens and full scale on HD, under the
                // slot's SingleWishView.
                if (!DeviceManager.isScreenHD())
                {
                    wishesInfo[i].itemImage.transform.localScale = Vector3.one * 0.5f;
                }
                else
                {
                    wishesInfo[i].itemImage.transform.localScale = Vector3.one;
                }
                wishesInfo[i].itemImage.transform.localPosition = wishesInfo[i].singleWishView.localPositionOfWishImage;

                wishesInfo[i].itemImage.renderer.material.SetColor("_Color", new Color(0.5f, 0.5f, 0.5f, 1f));

                // Shows the localized label, a space, then the owned count, e.g. the label
                // followed by " 3" when the player owns three.
                wishesInfo[i].youHaveText.Text = Localizator.getText("static_you_have_text") + " " + GS.Player.GetItemsCount(wishList[i]).ToString();
                wishesInfo[i].itemId = wishList[i];

                wishesInfo[i].giftButton.SetValueChangedDelegate(GiftButton);
            }
            else
            {                
                // Leaves itemImage alone; the Reset at the top of Setup already destroyed it.
                SetToDefault(ref wishesInfo[i]);                
            }
                
        }
            
    }

    public void SetToDefault(ref WishInfo wi)
    {
        wi.giftButton.SetValueChangedDelegate(null);
        wi.itemId = string.Empty;
        wi.youHaveText.Text = string.Empty;
    }

    void GiftButton(IUIObject btn)
    {
        if (Utility.ExistModalDialog)
            return;
        
        UIButton b = btn as UIButton;
        if (b)
        {
            // Names are upper-cased and trimmed, so "GiftButton1" maps to wishesInfo[0]; a gift is
            // sent only when the player owns at least one of that item.
            switch (b.name.ToUpper().Trim())
            {
                case "GIFTBUTTON1": if (GS.Player.GetItemsCount(wishesInfo[0].itemId) > 0) { SendGift(wishesInfo[0]); } else { };
                    break;
                case "GIFTBUTTON2": if (GS.Player.GetItemsCount(wishesInfo[1].itemId) > 0) { SendGift(wishesInfo[1]); } else { };
                    break;
                case "GIFTBUTTON3": if (GS.Player.GetItemsCount(wishesInfo[2].itemId) > 0) { SendGift(wishesInfo[2]); } else { };
                    break;
                case "GIFTBUTTON4": if (GS.Player.GetItemsCount(wishesInfo[3].itemId) > 0) { SendGift(wishesInfo[3]); } else { };
                    break;
                case "GIFTBUTTON5": if (GS.Player.GetItemsCount(wishesInfo[4].itemId) > 0) { SendGift(wishesInfo[4]); } else { };
                    break;
            }

        }

    }

    /// <summary>
    /// Editor gizmo marking where the avatar will be placed.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.TransformPoint(localPositionOfFriendImage), 3f);
    }

    /// <summary>
    /// Removes one unit of the item by its trimmed id, saves at once, then refreshes that slot's
    /// count text.
    /// </summary>
    void SendGift(WishInfo wi)
    {
        GS.Player.ModifyInventoryItemCount(wi.itemId.Trim(), -1);
        LocalSaver.save();
        wi.UpdateYouHaveText();
    }

    /// <summary>
    /// Acts only when the trimmed id equals the shown friend's getFbId() value; the new avatar uses
    /// the AvatarSizeVar size.
    /// </summary>
    public void UpdateImage(string id)
    {
        if ((friendData != null) && (friendData.getFbId() == id.Trim()))
        {
            if (friendImage)
                GameObject.Destroy(friendImage);

            friendImage = friendData.getAvatarSprite(GS.resourceParser.AvatarSizeVar.Widht, GS.resourceParser.AvatarSizeVar.Height).gameObject;
            friendImage.transform.parent = this.transform;
            friendImage.transform.localPosition = localPositionOfFriendImage;
        }
    }

}

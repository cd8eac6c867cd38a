/*
 * Shows up to five of a friend's wished items and lets the player give one of them. Setup stores
 * the friend's wishlist and id, clears every slot with Reset, then fills one slot per wish with a
 * grey-tinted copy of the item's prefab, the player's own count of that item and a gift handler. A
 * gift button press is mapped to a slot by the button's name and, if the player owns that item,
 * starts SendGift, which posts the gift to the server and on success takes one item from the
 * inventory and saves. serverFlag is shared by SendGift and the failure dialog so that only one
 * gift request runs at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FriendWish : MonoBehaviour {

    /// <summary>
    /// One wish slot: its UI pieces and the item id shown there; itemImage and itemId are set in
    /// code by Setup rather than in the Inspector.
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
        /// Rereads the inventory count for itemId, so after a gift is sent the shown number drops
        /// by one.
        /// </summary>
        public void UpdateYouHaveText()
        {
            int count = GS.Player.GetItemsCount(itemId);
            youHaveText.Text = Localizator.getText("static_you_have_text") + " " + count.ToString();
        }
    }

    public WishInfo[] wishesInfo;

    public WishlistData friendWishes;
    /// <summary>
    /// Friend id kept from Setup and sent as small_id with each gift request.
    /// </summary>
    string friendSmall_id;
    /// <summary>
    /// True while a gift request or its failure dialog is open; SendGift does nothing while it is
    /// set.
    /// </summary>
    public bool serverFlag = false;
    /// <summary>
    /// Used only to draw the editor gizmo; the default lies 0.6 units along negative local z.
    /// </summary>
    public Vector3 localPositionOfFriendImage = new Vector3(0,0, -(600f/1000f));


    /// <summary>
    /// Clears each slot's label text, spawned item copy, gift handler and item id. Destroy takes
    /// effect at the end of the frame, so the old image stays visible until then.
    /// </summary>
    public void Reset()
    {
        for (int i = 0; i < wishesInfo.Length; i++)
        {
            if (wishesInfo[i].youHaveText)
                wishesInfo[i].youHaveText.Text = string.Empty;
            if (wishesInfo[i].itemImage)
                Destroy(wishesInfo[i].itemImage.gameObject);
            if (wishesInfo[i].giftButton)
                wishesInfo[i].giftButton.SetValueChangedDelegate(null);
            wishesInfo[i].itemId = string.Empty;
        }
    }

    public void Setup(WishlistData Wishes, string small_id)
    {
        friendWishes = Wishes;
        friendSmall_id = small_id;
        // Reset runs before the loop so images left from an earlier friend are removed before new
        // ones are spawned.
        Reset();

        List<string> wishesList = friendWishes.getWishes();
        // Always walks five slots, so wishesInfo needs at least five entries, and wishes past the
        // fifth are not shown. Example: three wishes fill slots 0 to 2, and slots 3 and 4 are set
        // to default.
        for (int i = 0; i < 5; i++)
        {
            if (i < wishesList.Count)
            {
                InventoryObjectInfo objectInfo = GS.resourceParser.GetObjectInfoForPrefabId(wishesList[i]);
                GameObject go = objectInfo.GetGamePrefab();

                wishesInfo[i].itemImage = Instantiate(go) as GameObject;
                // The copy is parented under the slot's view, then scaled to 1 and placed at the
                // view's wish image position, so its placement follows that view.
                wishesInfo[i].itemImage.transform.parent = wishesInfo[i].singleWishView.transform;
                wishesInfo[i].itemImage.transform.localScale = Vector3.one;
                wishesInfo[i].itemImage.transform.localPosition = wishesInfo[i].singleWishView.localPositionOfWishImage;
                // Halves the red, green and blue of the material colour, so the item is shown
                // darkened.
                wishesInfo[i].itemImage.renderer.material.SetColor("_Color", new Color(0.5f, 0.5f, 0.5f, 1));


                wishesInfo[i].youHaveText.Text = Localizator.getText("static_you_have_text") + " " + GS.Player.GetItemsCount(wishesList[i]).ToString();

                wishesInfo[i].itemId = wishesList[i];
                // All five gift buttons share one handler, which tells them apart by name.
                wishesInfo[i].giftButton.SetValueChangedDelegate(GiftButton);
            }
            else
            {
                SetToDefault(ref wishesInfo[i]);
            }
        }
    }

    /// <summary>
    /// Empties a slot that has no wish; its image was already removed by Reset.
    /// </summary>
    public void SetToDefault(ref WishInfo wi)
    {
        wi.giftButton.SetValueChangedDelegate(null);
        wi.itemId = string.Empty;
        wi.youHaveText.Text = string.Empty;
    }

    void GiftButton(IUIObject btn)
    {
        Debug.Log("trololo");
        UIButton button = btn as UIButton;
        if (button)
        {
            Debug.Log("trololo");
            // Names are compared uppercased and trimmed, so a button named giftButton1 maps to
            // slot 0, GIFTBUTTON2 to slot 1, and so on; any other name does nothing.
            switch (button.name.ToUpper().Trim())
            {
                case "GIFTBUTTON1":
                    Debug.Log("trololo");
                    // A gift is sent only when the player holds at least one of the wished item;
                    // with a count of zero the press is ignored.
                    if (GS.Player.GetItemsCount(wishesInfo[0].itemId) > 0)
                    {
                        Debug.Log("trololo");
                        StartCoroutine(SendGift(wishesInfo[0]));
                    }
                    break;
                case "GIFTBUTTON2":
                    if (GS.Player.GetItemsCount(wishesInfo[1].itemId) > 0)
                    {
                        StartCoroutine(SendGift(wishesInfo[1]));
                    }
                    break;
                case "GIFTBUTTON3":
                    if (GS.Player.GetItemsCount(wishesInfo[2].itemId) > 0)
                    {
                        StartCoroutine(SendGift(wishesInfo[2]));
                    }
                    break;
                case "GIFTBUTTON4":
                    if (GS.Player.GetItemsCount(wishesInfo[3].itemId) > 0)
                    {
                        StartCoroutine(SendGift(wishesInfo[3]));
                    }
                    break;
                case "GIFTBUTTON5":
                    if (GS.Player.GetItemsCount(wishesInfo[4].itemId) > 0)
                    {
                        StartCoroutine(SendGift(wishesInfo[4]));
                    }
                    break;
            }
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(transform.TransformPoint(localPositionOfFriendImage), 3);
        
    }

    IEnumerator SendGift(WishInfo wi)
    {
        // A second press while a request is pending falls through, and the coroutine ends without
        // doing anything.
        if (!serverFlag)
        {
            Utility.CreateWaitTexture();
            serverFlag = true;
            // The request starts one second after the wait texture appears.
            yield return new WaitForSeconds(1f);
            WWWForm form = new WWWForm();

            form.AddField("action", "set_gift");
            form.AddField("small_id", friendSmall_id);
            form.AddField("item", wi.itemId);
            WWW w = new WWW(UrlPath.get_db_handler_path(), form);
            yield return w;

            // On success one item leaves the inventory and is saved locally before the label is
            // refreshed. On error the wait texture and serverFlag stay until the failure dialog is
            // confirmed.
            if (w.error == null)
            {
                GS.Player.ModifyInventoryItemCount(wi.itemId.Trim(), -1);
                LocalSaver.save();
                wi.UpdateYouHaveText();
                Utility.DestroyWaitTexture();
                serverFlag = false;
            }
            else
            {
                showFailWindow();
            }
        }
    }

    /// <summary>
    /// Shows the connection message; its OK callback removes the wait texture and clears
    /// serverFlag, which lets the next gift be sent.
    /// </summary>
    void showFailWindow()
    {
        GameObject dialogPrefab = PrefabsHolder.GetTextInfoWindowPrefab();
        GameObject universalDialog = (GameObject)Instantiate(dialogPrefab, new Vector3(0f, 0f, -420f), Quaternion.identity);

        universalDialog.GetComponent<TextInfoWindow>().initWithText(Localizator.getText("static_need_connection"), () =>
        {

            {
                Utility.DestroyWaitTexture();
                serverFlag = false;
            }
        }
        );
        universalDialog.GetComponent<TextInfoWindow>().setButtonText("Ok");
    }
}

/*
 * Drives one inventory item entry: an icon, the owned count, the localized name, and buttons to
 * wish for or gift the item. Initialize resets the entry, stores the item info, builds the icon
 * view and wires both buttons, while Reset undoes all of this so the entry can be reused. Gifting
 * runs a coroutine that checks connectivity before it opens a send window.
 */
using UnityEngine;
using System.Collections;

public class CollectableObject : MonoBehaviour {
    public UIButton wishlistButton;
    public UIButton giftButton;
    public GameObject icon;
    public SpriteText countText;
    public SpriteText nameText;

    private GameObject view;
    private InventoryObjectInfo objectInfo;

    public GameObject getViewObject()
    {
        return view;
    }

    public void Reset()
    {
        objectInfo = null;

        if (view)
        {
            Destroy(view);
            view = null;
        }

        wishlistButton.SetValueChangedDelegate(null);
        giftButton.SetValueChangedDelegate(null);

        countText.Text = string.Empty;
        nameText.Text = string.Empty;
    }

    public void Initialize(InventoryObjectInfo inventoryObjectInfo)
    {
        // Reset runs first so a reused entry drops its previous icon and button handlers before
        // new ones are attached.
        Reset();

        objectInfo = inventoryObjectInfo;

        view = GetView();

        wishlistButton.SetValueChangedDelegate(delegate(IUIObject wlb) { AddToWishlist(); });
        giftButton.SetValueChangedDelegate(delegate(IUIObject gb) { StartCoroutine(Gift()); });

        // The count text stays empty when the player holds none of the item, so a zero is never
        // shown.
        if(GS.Player.GetItemsCount(objectInfo.PrefabId) > 0)
        {
            countText.Text = GS.Player.GetItemsCount(objectInfo.PrefabId).ToString();
        }
        else
        {
            countText.Text = string.Empty;
        }
        nameText.Text = objectInfo.getNameLoc();
    }

    private GameObject GetView()
    {
        // No view is built without a player or item info; view then stays null, and Reset skips
        // destroying it.
        if (GS.Player == null)
        {
            return null;
        }

        if (objectInfo == null)
        {
            return null;
        }

        GameObject prefab = objectInfo.GetGamePrefab();

        GameObject tempObject = null;

        if (prefab)
        {
            tempObject = Instantiate(prefab) as GameObject;
            tempObject.transform.parent = icon.transform;
            // The view is placed 0.2 units back along forward from the icon and sized 64 on non-HD
            // screens and 128 on HD screens.
            tempObject.transform.position = icon.transform.position - Vector3.forward * 0.2f;

            if (!DeviceManager.isScreenHD())
            {
               SpriteRoot sr = tempObject.GetComponent<SpriteBase>();
               
               sr.SetSize(64, 64); 
            }
            else
            {
               SpriteRoot sr = tempObject.GetComponent<SpriteBase>();
               
               sr.SetSize(128, 128); 
            }

            // Owned items draw at full alpha and unowned ones at half alpha, both with the same
            // grey tint.
            if (GS.Player.ContainsInventoryItem(objectInfo.PrefabId))
            {
                tempObject.renderer.material.SetColor("_Color", new Color(0.5f, 0.5f, 0.5f, 1));
            }
            else
            {
                tempObject.renderer.material.SetColor("_Color", new Color(0.5f, 0.5f, 0.5f, 0.5f));
            }

            return tempObject;
        }

        return null;
    }

    private void AddToWishlist()
    {
        // An item already on the wishlist is skipped, so the page reloads only when the list
        // changes.
        if (!GS.Player.ContainsWish(objectInfo.PrefabId))
        {
            GS.Player.AddWish(objectInfo.PrefabId);

            ChargersUtils.InstanceOf<WishlistArea>().LoadPage();
        }
    }

    IEnumerator Gift()
    {
        // Gifting needs no open modal dialog and the item in the inventory; otherwise the
        // coroutine ends at once.
        if (!Utility.ExistModalDialog && objectInfo != null && GS.Player.ContainsInventoryItem(objectInfo.PrefabId))
        {
            Utility.CreateWaitTexture();
            
            // The request only probes connectivity: only its error field is read, and any error
            // shows the fail window.
            WWW test = new WWW("http://game-host.example/phpmyadmin/index.php");
            yield return test;
            if (test.error == null)
            {
                Utility.SetModalDialog();
                GameObject friendsPanelObject = Instantiate(CollectionsPanelController.Instance.friendsPanelPrefab) as GameObject;
                // The panel starts at x 5000 while setup and its transition run, and after three
                // seconds it moves to x 0 and the wait texture is removed.
                friendsPanelObject.transform.position = new Vector3(5000, 0, -45);
                friendsPanelObject.GetComponent<SendItemWindow>().Setup(objectInfo);
                friendsPanelObject.GetComponent<UIPanel>().StartTransition("Bring In Forward");
              
                if (!DeviceManager.isScreenHD())
                {
                    friendsPanelObject.transform.localScale = Vector3.one * 0.5f;
                }
                else
                {
                    friendsPanelObject.transform.localScale = Vector3.one;
                }

                yield return new WaitForSeconds(3);

                friendsPanelObject.transform.position = new Vector3(0, 0, -45); // NOTE: 5000 -> 0
                
                Utility.DestroyWaitTexture();
            }
            else
            {
                showFailWindow();
            }
        }
    }

    public InventoryObjectInfo GetObjectInfo()
    {
        return objectInfo;
    }
    
    void showFailWindow()
    {
        GameObject windowPrefab = PrefabsHolder.GetTextInfoWindowPrefab();
        GameObject rewardWindow = (GameObject)Instantiate(windowPrefab, new Vector3(0, 0, -420), Quaternion.identity);
        rewardWindow.GetComponent<TextInfoWindow>().initWithText(Localizator.getText("static_need_connection"), delegate()
        {
            // On failure, the wait texture created in Gift is removed only when this window's
            // callback runs.
            Utility.DestroyWaitTexture();
        });
        rewardWindow.GetComponent<TextInfoWindow>().setButtonText("Ok");
    }
}

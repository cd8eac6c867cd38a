/*
 * Fills one sale card from a store item. The bundle contents for the product id go into the
 * DealFrame slots, and the gold amount and price go into the texts. The buy button starts a
 * platform-specific purchase of that id.
 */
using UnityEngine;
using System;
using Soomla.Store;

[AddComponentMenu("FC/Sale Window/Deal Product View")]
public class DealProductView : MonoBehaviour
{
    public DealFrame[] frames;
    
    public UIButton buyButton;

    public SpriteText goldCountText;
    
    private float price;
    private string productName;
    private string productId;

    /// <summary>
    /// Fixed bundle contents per product id; an unknown id gives an empty array, so init fills no
    /// frames.
    /// </summary>
    public static DealFrameInitData[] getInitDataArray(string pId) {

        if (pId == "gift_9999") {
            return new DealFrameInitData[3] {
            new DealFrameInitData() { ObjectInfo = GS.resourceParser.GetObjectInfoForPrefabId("T0009"), Count = 10 },
            new DealFrameInitData() {ObjectInfo = GS.resourceParser.GetObjectInfoForPrefabId("T0008"), Count = 10},
            new DealFrameInitData() {ObjectInfo = GS.resourceParser.GetObjectInfoForPrefabId("C00006"), Count = 10}
        }; } else if (pId == "gift_999") {

            return new DealFrameInitData[2]
        {
            new DealFrameInitData() { ObjectInfo = GS.resourceParser.GetObjectInfoForPrefabId("T0008"), Count = 5 },
            new DealFrameInitData() {ObjectInfo = GS.resourceParser.GetObjectInfoForPrefabId("C00002"), Count = 5}
        };
        } else if (pId == "gift_099") {
            return new DealFrameInitData[1]
        {
            new DealFrameInitData() { ObjectInfo = GS.resourceParser.GetObjectInfoForPrefabId("T0001"), Count = 3 }
        };
        } else {
            return new DealFrameInitData[0];
        }


    }

    /// <summary>
    /// Gold that comes with each known bundle, and 0 for any other id.
    /// </summary>
    public static int getGoldCount(string pId) {
        if (pId == "gift_9999") {
            return 1500;
        } else if (pId == "gift_999") {
            return 80;
        } else if (pId == "gift_099") {
            return 5;
        } else {
            return 0;
        }
    }

    /// <summary>
    /// frames needs at least as many slots as the bundle has items (three for gift_9999); extra
    /// slots are left as they are. With "##0.00", 0.99 shows as "$ 0.99".
    /// </summary>
    public void init(IStoreItem bankItem)
    {
        productId = bankItem.getProductId();
        price = bankItem.getPrice();
        DealFrameInitData[] data = getInitDataArray(productId);
        for (int i = 0; i < data.Length; i++) {
            frames[i].Init(data[i]);
        }
        goldCountText.Text = getGoldCount(productId).ToString();

        buyButton.SetValueChangedDelegate(onBuy);
        buyButton.Text = "$ " + price.ToString("##0.00");
    }

    /// <summary>
    /// On Android the id goes to StoreInventory.BuyItem, with exceptions only logged. The second
    /// branch runs as well: on iPhone it calls Purchase when payments are allowed, and on every
    /// other platform, Android included, it calls paymentSaleObject.
    /// </summary>
    private void onBuy(IUIObject btn) {
        if (Application.platform == RuntimePlatform.Android) {
            Debug.Log("SOOMLA/UNITY Wants to buy: " + productId);
            try {
                StoreInventory.BuyItem(productId);
            } catch (Exception e) {
                Debug.Log("SOOMLA/UNITY " + e.Message);
            }
        } else {
            Debug.Log("SOOMLA/UNITY Wants to buy: " + productName);
            Debug.Log("Editor emulator");
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            if (StoreKitHandler.GetSingleton().canMakePayments()) {
                StoreKitHandler.GetSingleton().Purchase(productId, string.Empty);
            } else {
            }
        } else {
            StoreKitHandler.GetSingleton().paymentSaleObject(productId);
        }
    }
}

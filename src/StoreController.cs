using System.Collections.Generic;
using UnityEngine;
using Soomla.Store;

/// <summary>
/// The real-money packs of the bank and the sale window as IStoreItem, for the store the build sells
/// through: Fortumo (NookStoreItem) on the NOOK store, Soomla (SoomlaStoreItem) on the others. Both
/// lists are made from the packs of bankStoreAssets. buyItem credits a pack once its billing answered
/// paid. Made on first use and kept across scenes.
/// </summary>
public class StoreController : Singleton<StoreController>
{
    private Dictionary<string, IStoreItem> mItems;

    /// <summary>
    /// Static, so it holds for the whole process.
    /// </summary>
    private static bool mPurchaseHandlerCreated = false;

    /// <summary>
    /// Made on first use, as no scene holds one.
    /// </summary>
    public static StoreController getInstance()
    {
        return GetSingleton(true);
    }

    /// <summary>
    /// PurcharsEventHandler adds its Soomla handlers in its constructor and never removes them, so
    /// only one is made for the whole process; a second one would credit every purchase twice.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        if (!mPurchaseHandlerCreated)
        {
            mPurchaseHandlerCreated = true;
            if (FindObjectOfType(typeof(PurcharsEventHandler)) == null)
            {
                gameObject.AddComponent<PurcharsEventHandler>();
            }
        }
    }

    /// <summary>
    /// Fortumo packs for the NOOK store. Each is named by its product id, because a billed answer is
    /// looked up again by that name (PaymentResponse.productName) through getBankItem.
    /// </summary>
    public void InitFortune()
    {
        mItems = new Dictionary<string, IStoreItem>();
        foreach (VirtualCurrencyPack pack in getAssets().GetCurrencyPacks())
        {
            PurchaseWithMarket market = pack.PurchaseType as PurchaseWithMarket;
            mItems[pack.ItemId] = new NookStoreItem(pack.ItemId, market.MarketItem.Price.ToString(), pack.Name,
                FortunoHandler.serviceID, FortunoHandler.InAppSecret, pack.CurrencyAmount, getMoneyType(pack.ItemId));
        }
    }

    /// <summary>
    /// Soomla packs; called when the Soomla store is initialised, or on first use.
    /// </summary>
    public void initBeforePlugin()
    {
        mItems = new Dictionary<string, IStoreItem>();
        foreach (VirtualCurrencyPack pack in getAssets().GetCurrencyPacks())
        {
            mItems[pack.ItemId] = new SoomlaStoreItem(pack, getMoneyType(pack.ItemId));
        }
    }

    /// <summary>
    /// Null for an id that is not a pack. The first call makes the list for the current store when
    /// no init has run yet.
    /// </summary>
    public IStoreItem getBankItem(string productId)
    {
        if (mItems == null)
        {
            if (DeviceManager.getCurrentStore() == DeviceManager.NOOK)
            {
                InitFortune();
            }
            else
            {
                initBeforePlugin();
            }
        }

        IStoreItem item;
        if (productId != null && mItems.TryGetValue(productId, out item))
        {
            return item;
        }
        return null;
    }

    /// <summary>
    /// The sale packs (gift_*) are in the same list as the bank packs.
    /// </summary>
    public IStoreItem getSaleItem(string productId)
    {
        return getBankItem(productId);
    }

    /// <summary>
    /// Credits a pack whose billing answered paid: count of real silver for a silver pack, count of
    /// real gold for a gold pack; both save and send the money-changed message. A sale pack (gift_*)
    /// gives the real gold and the items that DealProductView shows for it. Called once per paid
    /// answer (PurcharsEventHandler.onItemPurchased, FortunoHandler on a Billed answer).
    /// </summary>
    public void buyItem(string productId, int count)
    {
        IStoreItem item = getBankItem(productId);
        if (item == null || GS.Player == null)
        {
            Debug.Log("StoreController: can't credit " + productId);
            return;
        }

        switch (item.getProductType())
        {
            case InventoryObjectInfo.ConsumableMoneyType.Money1:
                GS.Player.getMonetaryManager().AddSilver(count, true, false);
                break;
            case InventoryObjectInfo.ConsumableMoneyType.Money2:
                GS.Player.getMonetaryManager().AddGold(count, true);
                break;
            case InventoryObjectInfo.ConsumableMoneyType.Gift:
                GS.Player.getMonetaryManager().AddGold(DealProductView.getGoldCount(productId), true);
                foreach (DealFrameInitData data in DealProductView.getInitDataArray(productId))
                {
                    for (int i = 0; i < data.Count; i++)
                    {
                        GS.Player.AddInventoryItem(data.ObjectInfo.PrefabId);
                    }
                }
                LocalSaver.save();
                break;
        }
    }

    private IStoreAssets getAssets()
    {
        return new bankStoreAssets();
    }

    /// <summary>
    /// silver10000 is silver, the gift_* sale packs are gifts, every other pack is gold.
    /// </summary>
    private InventoryObjectInfo.ConsumableMoneyType getMoneyType(string productId)
    {
        if (productId.StartsWith("silver"))
        {
            return InventoryObjectInfo.ConsumableMoneyType.Money1;
        }
        if (productId.StartsWith("gift"))
        {
            return InventoryObjectInfo.ConsumableMoneyType.Gift;
        }
        return InventoryObjectInfo.ConsumableMoneyType.Money2;
    }
}

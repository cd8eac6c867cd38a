/*
 * Bridges Soomla store events to the game: PurcharsEventHandler subscribes each of its handlers to
 * StoreEvents, and SoomlaStoreItem adapts a Soomla VirtualCurrencyPack to IStoreItem. A purchase
 * starts in SoomlaStoreItem.buyItem via StoreInventory.BuyItem; when Soomla reports it through
 * OnItemPurchased, the handler credits the pack's currency amount through StoreController. Store
 * initialisation likewise triggers StoreController.initBeforePlugin, while the other handlers only
 * log or do nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using Soomla.Store;
using System;


public class PurcharsEventHandler : MonoBehaviour
{
	/// <summary>
	/// Each constructed instance adds one more set of handlers to the static StoreEvents and
	/// nothing here removes them, so every live subscription runs for each event.
	/// </summary>
	public PurcharsEventHandler()
	{
		Debug.Log("Soomla Plugin: Create PurcharsEventHandler");
		StoreEvents.OnMarketPurchase += onMarketPurchase;
		StoreEvents.OnMarketRefund += onMarketRefund;
		StoreEvents.OnItemPurchased += onItemPurchased;
		StoreEvents.OnGoodEquipped += onGoodEquipped;
		StoreEvents.OnGoodUnEquipped += onGoodUnequipped;
		StoreEvents.OnGoodUpgrade += onGoodUpgrade;
		StoreEvents.OnBillingSupported += onBillingSupported;
		StoreEvents.OnBillingNotSupported += onBillingNotSupported;
		StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
		StoreEvents.OnItemPurchaseStarted += onItemPurchaseStarted;
		StoreEvents.OnUnexpectedErrorInStore += onUnexpectedErrorInStore;
		StoreEvents.OnCurrencyBalanceChanged += onCurrencyBalanceChanged;
		StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
		StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
		StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
		StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
		StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;	
		StoreEvents.OnIabServiceStarted += onIabServiceStarted;
		
		StoreEvents.OnIabServiceStopped += onIabServiceStopped;
	}
	
	public void onMarketPurchase(PurchasableVirtualItem pvi, string purchaseToken, Dictionary<string, string> payload )
	{
		Debug.Log("onMarketPurchase pvi = "+pvi+" purchaseToken = "+purchaseToken+" payload  = "+payload);
		Debug.Log("Soomla Plugin: onMarketPurchase");
	}
	public void onMarketRefund(PurchasableVirtualItem pvi)
	{
		Debug.Log("Soomla Plugin: onMarketRefund");
	}
	public void onItemPurchased(PurchasableVirtualItem pvi, string payload )
	{
		// The amount credited is the pack's CurrencyAmount, the same value
		// SoomlaStoreItem.getCount reports.
		StoreController.getInstance().buyItem(pvi.ItemId,(pvi as VirtualCurrencyPack).CurrencyAmount);
		Debug.Log("onItemPurchased. Payload = "+payload+" PVI "+pvi);
	}	
	
	public void onGoodEquipped(EquippableVG good)
	{
		
	}
	
	public void onGoodUnequipped(EquippableVG good)
	{
		Debug.Log("Soomla Plugin: onGoodUnequipped");
	}
	
	public void onGoodUpgrade(VirtualGood good, UpgradeVG currentUpgrade)
	{
		Debug.Log("Soomla Plugin: OnGoodUpgade");
	}
	
	public void onBillingSupported()
	{
		Debug.Log("Soomla Plugin: OnBillingSupported");
		
	}
	public void onBillingNotSupported()
	{
		Debug.Log("Soomla Plugin: OnBillingNotSupported");
		
	}
	public void onMarketPurchaseStarted(PurchasableVirtualItem pvi)
	{
		Debug.Log("Soomla Plugin: OnMarketPurchaseStarted");
	}
	
	public void onItemPurchaseStarted(PurchasableVirtualItem pvi)
	{
		Debug.Log("Soomla Plugin: OnItemPurchaseStarted");
	}
	
	public void onMarketPurchaseCancelled(PurchasableVirtualItem pvi)
	{
		Debug.Log("Soomla Plugin: OnMarketPurchaseCancelled");
	}
	
	public void onUnexpectedErrorInStore(string message)
	{
		Debug.Log("Soomla Plugin: OnUnexpectedErrorInStore");
	}
	
	public void onCurrencyBalanceChanged(VirtualCurrency virtualCurrency, int balance, int amountAdded)
	{
		Debug.Log("Soomla Plugin: OnCurrencyBalanceChanged");
	}
	
	public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded)
	{
		Debug.Log("Soomla Plugin: OnGoodBalanceChanged");
	}
	public void onRestoreTransactionsStarted()
	{
		Debug.Log("Soomla Plugin: OnRestoreTransactionsStarted");
	}
	
	public void onRestoreTransactionsFinished(bool success)
	{
		Debug.Log("Soomla Plugin: OnRestoreTransactionsFinished");
	}
	public void onSoomlaStoreInitialized()
	{
		Debug.Log("Soomla Plugin: OnRest");
		// Ties StoreController.initBeforePlugin to the moment Soomla reports its store
		// initialised.
		StoreController.getInstance().initBeforePlugin();
		
		
	}
	public void onIabServiceStarted()
	{
		Debug.Log("OnIabServiseStarted");
	}
	
	public void onIabServiceStopped()
	{
		Debug.Log("onIabServiseStopped");
	}
}
/**
*	SoomlaStoreItem adapted to IStoreItem interface 
*/
public class SoomlaStoreItem : IStoreItem
{
	private VirtualCurrencyPack pack;
	private PurchaseWithMarket pack_purchase;
    private InventoryObjectInfo.ConsumableMoneyType purchase_type;
	/// <summary>
	/// purchase_type defaults to Money1 when the caller gives none; it is only returned by
	/// getProductType and is never sent to Soomla.
	/// </summary>
	public SoomlaStoreItem(VirtualCurrencyPack _pack,
        InventoryObjectInfo.ConsumableMoneyType _purchase_type = InventoryObjectInfo.ConsumableMoneyType.Money1)
	{
		pack = _pack;
		// Every pack in bankStoreAssets is bought with PurchaseWithMarket, whose MarketItem
		// supplies the price read by getPrice.
		pack_purchase = pack.PurchaseType as PurchaseWithMarket;
        purchase_type = _purchase_type;
	}

	public string getProductId()
	{
		return pack.ItemId;
	}

	public float getPrice()
	{
		// The market price is a double narrowed to float, for example 2.39 for the 80-gold pack.
		return (float) pack_purchase.MarketItem.Price;
	}
		
	public string getProductName()
	{
		return pack.Name;
	}

	public string getProductDescription()
	{
		return pack.Description;
	}

	public int getCount()
	{
		return pack.CurrencyAmount;
	}
	
	public void buyItem()
	{
		Debug.Log ("SOOMLA/UNITY Wants to buy: " + pack.ItemId);
		
		// Errors from StoreInventory.BuyItem are logged and swallowed, so the caller sees no
		// failure; a successful purchase is credited later in onItemPurchased, not here.
		try
		{
			StoreInventory.BuyItem (pack.ItemId);
		}
		catch (Exception e)
		{
			Debug.Log ("SOOMLA/UNITY " + e.Message);
		}
		
	}
    public InventoryObjectInfo.ConsumableMoneyType getProductType()
    {
        return purchase_type;
    }
}

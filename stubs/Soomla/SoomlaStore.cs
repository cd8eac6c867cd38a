// Stands in for the in-app store part of the SDK (namespace Soomla.Store): the store's item types,
// its events and StoreInventory.BuyItem. Billing answers unpaid: every BuyItem ends with the purchase
// cancelled (OnMarketPurchaseCancelled), so nothing is bought. Only a test's own call may make it
// answer paid, through StoreInventory.TestAnswerPaid.
using System;
using System.Collections.Generic;

namespace Soomla.Store
{
	public abstract class VirtualItem
	{
		public string Name { get; private set; }
		public string Description { get; private set; }
		public string ItemId { get; private set; }

		protected VirtualItem(string name, string description, string itemId)
		{
			Name = name;
			Description = description;
			ItemId = itemId;
		}
	}

	public class VirtualCurrency : VirtualItem
	{
		public VirtualCurrency(string name, string description, string itemId) : base(name, description, itemId)
		{
		}
	}

	/// <summary>
	/// An item that can be bought. Each one made is known to StoreInventory by its ItemId, as the
	/// SDK knows the items of the store assets it was started with.
	/// </summary>
	public abstract class PurchasableVirtualItem : VirtualItem
	{
		public PurchaseType PurchaseType { get; private set; }

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId)
		{
			PurchaseType = purchaseType;
			StoreInventory.addItem(this);
		}
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		public int CurrencyAmount { get; private set; }

		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
			CurrencyAmount = currencyAmount;
		}
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
		}
	}

	public class SingleUseVG : VirtualGood
	{
		public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
		}
	}

	public class EquippableVG : VirtualGood
	{
		protected EquippableVG(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
		}
	}

	public class UpgradeVG : VirtualGood
	{
		protected UpgradeVG(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
		}
	}

	public class VirtualCategory
	{
		public VirtualCategory(string name, List<string> goodItemIds)
		{
		}
	}

	public abstract class PurchaseType
	{
	}

	/// <summary>
	/// The product as the market sells it.
	/// </summary>
	public class MarketItem
	{
		public double Price { get; private set; }

		public MarketItem(double price)
		{
			Price = price;
		}
	}

	/// <summary>
	/// Bought with real money through the market (billing).
	/// </summary>
	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem { get; private set; }

		public PurchaseWithMarket(string productId, double price)
		{
			MarketItem = new MarketItem(price);
		}
	}

	/// <summary>
	/// Bought with an amount of another virtual item.
	/// </summary>
	public class PurchaseWithVirtualItem : PurchaseType
	{
		public PurchaseWithVirtualItem(string targetItemId, int amount)
		{
		}
	}

	/// <summary>
	/// What the game hands the SDK at start (its currencies, packs, categories and goods); only the
	/// packs are read here.
	/// </summary>
	public interface IStoreAssets
	{
		VirtualCurrencyPack[] GetCurrencyPacks();
	}

	/// <summary>
	/// The SDK's events, as plain static delegates (the SDK declares them so too) so that callers
	/// can add handlers with +=. Here only the purchase events are ever raised, by BuyItem.
	/// </summary>
	public static class StoreEvents
	{
		public static Action OnBillingNotSupported = delegate { };
		public static Action OnBillingSupported = delegate { };
		public static Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged = delegate { };
		public static Action<VirtualGood, int, int> OnGoodBalanceChanged = delegate { };
		public static Action<EquippableVG> OnGoodEquipped = delegate { };
		public static Action<EquippableVG> OnGoodUnEquipped = delegate { };
		public static Action<VirtualGood, UpgradeVG> OnGoodUpgrade = delegate { };
		public static Action OnIabServiceStarted = delegate { };
		public static Action OnIabServiceStopped = delegate { };
		public static Action<PurchasableVirtualItem> OnItemPurchaseStarted = delegate { };
		public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketRefund = delegate { };
		public static Action<bool> OnRestoreTransactionsFinished = delegate { };
		public static Action OnRestoreTransactionsStarted = delegate { };
		public static Action OnSoomlaStoreInitialized = delegate { };
		public static Action<string> OnUnexpectedErrorInStore = delegate { };
	}

	public static class StoreInventory
	{
		/// <summary>
		/// FOR TESTS ONLY: the game never sets this. While it is false (always, outside a test),
		/// BuyItem answers unpaid. A test sets it to true to have BuyItem answer paid, and sets it
		/// back to false when done.
		/// </summary>
		public static bool TestAnswerPaid = false;

		private static Dictionary<string, PurchasableVirtualItem> mItems = new Dictionary<string, PurchasableVirtualItem>();

		internal static void addItem(PurchasableVirtualItem item)
		{
			mItems[item.ItemId] = item;
		}

		/// <summary>
		/// Starts a purchase and answers it at once. Unpaid (always, unless a test set
		/// TestAnswerPaid): OnMarketPurchaseStarted, then OnMarketPurchaseCancelled. Paid:
		/// OnMarketPurchaseStarted, OnMarketPurchase, then OnItemPurchased. An unknown id throws, as
		/// the SDK does for an item it does not know.
		/// </summary>
		public static void BuyItem(string itemId)
		{
			PurchasableVirtualItem item;
			if (itemId == null || !mItems.TryGetValue(itemId, out item))
			{
				throw new Exception("Couldn't find a VirtualItem with itemId: " + itemId);
			}

			StoreEvents.OnMarketPurchaseStarted(item);
			if (TestAnswerPaid)
			{
				StoreEvents.OnMarketPurchase(item, "test-purchase-token", new Dictionary<string, string>());
				StoreEvents.OnItemPurchased(item, string.Empty);
			}
			else
			{
				StoreEvents.OnMarketPurchaseCancelled(item);
			}
		}
	}
}

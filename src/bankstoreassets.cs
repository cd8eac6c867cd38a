using System.Collections.Generic;
using Soomla.Store;


/// <summary>
/// Soomla asset list with one virtual currency, eight currency packs, one test good and one test
/// category.
/// </summary>
public class bankStoreAssets : IStoreAssets {
	    
	/// <summary>
	/// Every pack below credits this single currency, so all purchases add to one balance.
	/// </summary>
	public const string BANK_CURRENCY_ITEM_ID = "currency_bank";
	
	/// <summary>
	/// Each product id is passed both as the Soomla item id and as the market product id in
	/// PurchaseWithMarket. Renaming one changes both.
	/// </summary>
	public const string SILVER_10000_PACK_PRODUCT_ID = "silver10000";
	
	public const string GOLD_35_PACK_PRODUCT_ID = "gold_35";
	public const string GOLD_80_PACK_PRODUCT_ID = "gold_80";
	public const string GOLD_500_PACK_PRODUCT_ID = "gold_500";
	public const string GOLD_1200_PACK_PRODUCT_ID = "gold_1200";
	
	public const string GIFT_99_PACK_PRODUCT_ID = "gift_099";
	public const string GIFT_999_PACK_PRODUCT_ID = "gift_999";
	public const string GIFT_9999_PACK_PRODUCT_ID = "gift_9999";
	
	
	/// <summary>
	/// Price item of TEST_GOOD and the only member of TEST_CATEGORY. The good's own item id is
	/// "test_id", not this value.
	/// </summary>
	public const string TEST_ITEM_ID = "test";
	
	
    public static VirtualCurrency BANK_CURRENCY = new VirtualCurrency(
	    "Coint",																	// Name
        "Coint desctiption",																	// Description
        BANK_CURRENCY_ITEM_ID																// Item ID
        );

    /// <summary>
    /// Despite its name, this pack credits the same bank currency as the gold packs.
    /// </summary>
    public static VirtualCurrencyPack SILVER_10000_PACK = new VirtualCurrencyPack(
        "10000 Silvers count",                                             // Name
        "Test refund of an item",                                           // Description
		SILVER_10000_PACK_PRODUCT_ID,                                                  // Item ID
        10000,                                                                // Number of currencies in the pack
        BANK_CURRENCY_ITEM_ID,                                               // The currency associated with this pack
        new PurchaseWithMarket(SILVER_10000_PACK_PRODUCT_ID, 1.19)  // Purchase type and value
	);
	
	/// <summary>
	/// Units per price unit: 35/1.19 ≈ 29.4, 80/2.39 ≈ 33.5, 500/11.9 ≈ 42.0, 1200/29.9 ≈ 40.1.
	/// </summary>
	public static VirtualCurrencyPack GOLD_35_PACK = new VirtualCurrencyPack(
        "35 gold coint",                                             // Name
        "35 gold coint for purcharses",                                           // Description
        GOLD_35_PACK_PRODUCT_ID,                                                  // Item ID
        35,                                                                // Number of currencies in the pack
		BANK_CURRENCY_ITEM_ID,                                               // The currency associated with this pack
        new PurchaseWithMarket(GOLD_35_PACK_PRODUCT_ID, 1.19)  // Purchase type and value
	);
	
	public static VirtualCurrencyPack GOLD_80_PACK = new VirtualCurrencyPack(
        "80 gold",                                             // Name
        "Test purchase of an item",                                           // Description
        GOLD_80_PACK_PRODUCT_ID,                                                  // Item ID
        80,                                                                // Number of currencies in the pack
        BANK_CURRENCY_ITEM_ID,                                               // The currency associated with this pack
        new PurchaseWithMarket(GOLD_80_PACK_PRODUCT_ID, 2.39)  // Purchase type and value
	);
	
	
	public static VirtualCurrencyPack GOLD_500_PACK = new VirtualCurrencyPack(
        "500 gold",                                             // Name
        "Test item unavailable",                                           // Description
        GOLD_500_PACK_PRODUCT_ID,                                                  // Item ID
        500,                                                                // Number of currencies in the pack
        BANK_CURRENCY_ITEM_ID,                                               // The currency associated with this pack
        new PurchaseWithMarket(GOLD_500_PACK_PRODUCT_ID,  11.9)  // Purchase type and value
	);
	
	public static VirtualCurrencyPack GOLD_1200_PACK = new VirtualCurrencyPack(
        "1200 gold",                                             // Name
        "Test item unavailable",                                           // Description
        GOLD_1200_PACK_PRODUCT_ID,                                                  // Item ID
        1200,                                                                // Number of currencies in the pack
        BANK_CURRENCY_ITEM_ID,                                               // The currency associated with this pack
        new PurchaseWithMarket(GOLD_1200_PACK_PRODUCT_ID, 29.9)  // Purchase type and value
	);
	
	
	
	
	/// <summary>
	/// Each gift pack credits 1 unit. The charged price is the PurchaseWithMarket argument, not the
	/// figure in the name.
	/// </summary>
	public static VirtualCurrencyPack GIFT_099_PACK = new VirtualCurrencyPack(
        "0.99 gift",                                             // Name
        "Test purchase of an item",                                           // Description
        GIFT_99_PACK_PRODUCT_ID,                                                  // Item ID
        1,                                                                // Number of currencies in the pack
        BANK_CURRENCY_ITEM_ID,                                               // The currency associated with this pack
        new PurchaseWithMarket(GIFT_99_PACK_PRODUCT_ID, 0.5)  // Purchase type and value
	);
	public static VirtualCurrencyPack GIFT_999_PACK = new VirtualCurrencyPack(
        "9.99 gift",                                             // Name
        "Test item unavailable",                                           // Description
        GIFT_999_PACK_PRODUCT_ID,                                                  // Item ID
        1,                                                                // Number of currencies in the pack
        BANK_CURRENCY_ITEM_ID,                                               // The currency associated with this pack
        new PurchaseWithMarket(GIFT_999_PACK_PRODUCT_ID, 2.99)  // Purchase type and value
	);
	
	public static VirtualCurrencyPack GIFT_9999_PACK = new VirtualCurrencyPack(
        "99.99 gift",                                             // Name
        "Test item unavailable",                                           // Description
        GIFT_9999_PACK_PRODUCT_ID,                                                  // Item ID
        1,                                                                // Number of currencies in the pack
        BANK_CURRENCY_ITEM_ID,                                               // The currency associated with this pack
        new PurchaseWithMarket(GIFT_9999_PACK_PRODUCT_ID, 36.9)  // Purchase type and value
	);
	
    /// <summary>
    /// Bought with 1 unit of the item with id TEST_ITEM_ID rather than with market money.
    /// </summary>
    public static VirtualGood TEST_GOOD = new SingleUseVG(
        "Test name",                                         // Name
        "Test description",                                       // Description
		"test_id",											  // Item ID
        new PurchaseWithVirtualItem(TEST_ITEM_ID, 1)              // Purchase type with how many products we will buy and use the resources
    );

    public static VirtualCategory TEST_CATEGORY = new VirtualCategory(
        "test_category", new List<string>(new[]{TEST_ITEM_ID}));
	
    public int GetVersion() {
        return 0;
    }
	
    public VirtualCurrency[] GetCurrencies() {
        return new VirtualCurrency[]{
			BANK_CURRENCY
        };
    }

    /// <summary>
    /// Only packs listed here are registered with the store; a pack field left out of this array is
    /// never offered.
    /// </summary>
    public VirtualCurrencyPack[] GetCurrencyPacks() {
        return new VirtualCurrencyPack[]{
			SILVER_10000_PACK,
			GOLD_35_PACK,
			GOLD_80_PACK,
			GOLD_500_PACK,
			GOLD_1200_PACK,
			GIFT_099_PACK,
			GIFT_999_PACK,
			GIFT_9999_PACK
		};
    }

    public VirtualCategory[] GetCategories() {
        return new VirtualCategory[]{
			TEST_CATEGORY
		};
    }

    public VirtualGood[] GetGoods() {
        return new VirtualGood[]{
			TEST_GOOD
		};
    }
}

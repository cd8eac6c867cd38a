/// <summary>
/// A product the bank sells for real money, whatever the billing behind it (SoomlaStoreItem,
/// NookStoreItem, PrimeStoreItem). Holds the members the bank views and StoreController call.
/// </summary>
public interface IStoreItem
{
	string getProductId();
	float getPrice();
	string getProductName();
	int getCount();
	InventoryObjectInfo.ConsumableMoneyType getProductType();
	void buyItem();
}

/*
 * IStoreItem whose members answer with fixed values whatever BankProduct is passed in: empty
 * strings for id, name and description, zero price and count, Money2 as type, and a buyItem with
 * no effect.
 */
using UnityEngine;

public class PrimeStoreItem : IStoreItem
{	
	private BankProduct product;
	public PrimeStoreItem(BankProduct product)
	{

	}
	
	public string getProductId()
	{
		return string.Empty;
	}
	
	public float getPrice()
	{
		return 0f;
	}
	
	public string getProductName()
	{
		return string.Empty;
	}
	
	public string getProductDescription()
	{
		return string.Empty;
	}
	
	public void buyItem()
	{

	}
	
	public int getCount()
	{
		return 0;
	}
    public InventoryObjectInfo.ConsumableMoneyType getProductType()
    {
        return InventoryObjectInfo.ConsumableMoneyType.Money2;
    }
}

/// <summary>
/// Holds one bank product as a read-only record: product id, consumable money type, count, price
/// and a stock flag, all set by the constructor and exposed only through getters, so an instance
/// never changes after creation. ToString prints all five values on one line for logging.
/// </summary>
public class BankProduct
{
	private string mProductId;
	private InventoryObjectInfo.ConsumableMoneyType mProductType;
	private int mCount;
	private float mPrice;	
	private bool mIsStock;
	
	public BankProduct (string pid, 
	                    InventoryObjectInfo.ConsumableMoneyType ptype, 
	                    int pCount,
	                    float pPrice,
	                    bool pIsStock)
	{
		mProductId = pid;
		mProductType = ptype;
		mCount = pCount;
		mPrice = pPrice;
		mIsStock = pIsStock;
	}
	
	public string ProductId
	{
		get {
			return mProductId;
		}
	}
	
	public InventoryObjectInfo.ConsumableMoneyType ProductType
	{
		get {
			return mProductType;
		}
	}
	
	public int Count
	{
		get {
			return mCount;
		}
	}
	
	public float Price
	{
		get {
			return mPrice;
		}
	}
	
	public bool IsStock
	{
		get
		{
			return mIsStock;
		}
	}
	public override string ToString ()
	{
		return string.Format ("[BankProduct: ProductId={0}, ProductType={1}, Count={2}, Price={3} IsStock = {4}]", ProductId, ProductType, Count, Price,mIsStock);
	}
	
}

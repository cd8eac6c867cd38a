/*
 * Connects the mp payment library to the store: FortunoHandler asks StoreController to InitFortune
 * on Awake and polls every frame for broadcast payment messages, while NookStoreItem wraps a
 * consumable USD PaymentRequest as an IStoreItem. NookStoreItem.buyItem only starts the payment;
 * currency is credited later, when polling finds a billed response and StoreController.buyItem
 * runs for the matching bank item.
 */
using System;
using UnityEngine;
using Soomla.Store;
using mp;

public class FortunoHandler:MonoBehaviour
{
	public  const string serviceID = "";
	public  const string InAppSecret = "";

	private static Action<PaymentResponse> bzz;

    void Awake()
    {
        StoreController.getInstance().InitFortune();
    }

    void Update()
    {
        PollBroadcastMessages();
    }

    private void PollBroadcastMessages()
    {
        long broadcastMessageId = MpUtils.PullBroadcastMessageId();
        // An id above zero means a message is waiting; its payment response is handled in the
        // callback passed below.
        if (broadcastMessageId > 0)
        {
            MpUtils.QueryPaymentResponse(broadcastMessageId, 
												     (PaymentResponse response) =>{
																						if (response != null)
																						{
																							if (response.billingStatus == MessageStatus.Billed)
																							{       IStoreItem item = StoreController.getInstance().getBankItem(response.productName);
																								StoreController.getInstance().buyItem(item.getProductId(), item.getCount());
																							}
																						}
																					});
        }
    }
}
public class NookStoreItem : IStoreItem
{
	private PaymentRequest requestItem;
	private int count;
    private InventoryObjectInfo.ConsumableMoneyType purchase_type;
	public NookStoreItem(
        string itemName, 
        string itemPrice, 
        string itemDiscription, 
        string itemServiceId, 
        string itemAppSecret,
        int itemCount,
        InventoryObjectInfo.ConsumableMoneyType _purchase_type = InventoryObjectInfo.ConsumableMoneyType.Money1)
	{
		requestItem = new PaymentRequest();
		requestItem.serviceId = itemServiceId;
		requestItem.appSecret = itemAppSecret;
		requestItem.productName = itemName;
		requestItem.priceCurrency = "USD";
        requestItem.priceAmount = itemPrice;
        requestItem.displayString = itemDiscription;
		requestItem.productType = ProductType.Consumable;
        purchase_type = _purchase_type;
		count = itemCount;
	}
	public string getProductId()
	{
        return requestItem.productName;
	}

	public float getPrice()
	{
		return (float)Convert.ToDouble(requestItem.priceAmount);
	}

	public string getProductName()
	{
        return requestItem.displayString;
	}

	public string getProductDescription()
	{
		return "description";
	}
	
	public int getCount()
	{
		return count;
	}
    public InventoryObjectInfo.ConsumableMoneyType getProductType()
    {
        return purchase_type;
    }
	public void buyItem()
	{
		MpUtils.MakePayment(requestItem);
	}
}

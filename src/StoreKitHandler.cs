// The project's StoreKitHandler, which no file held: the App Store purchase of a sale
// pack (DealProductView), made through SKBinding where StoreKit exists.
using UnityEngine;

public class StoreKitHandler : Singleton<StoreKitHandler>
{
	/// <summary>
	/// StoreKit takes payments on iOS only.
	/// </summary>
	public bool canMakePayments()
	{
		return Application.platform == RuntimePlatform.IPhonePlayer;
	}

	/// <summary>
	/// The payload is not passed on: SKBinding buys by product id alone.
	/// </summary>
	public void Purchase(string productId, string payload)
	{
		SKBinding.Purchase(productId);
	}

	/// <summary>
	/// Called off iOS, where there is no StoreKit: nothing is paid or given here (on Android
	/// DealProductView has bought the pack through Soomla first).
	/// </summary>
	public void paymentSaleObject(string productId)
	{
		Debug.Log("StoreKit: no payments on this platform, " + productId + " not bought through StoreKit");
	}
}

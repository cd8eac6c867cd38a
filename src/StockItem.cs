/*
 * Clickable collectible that hides itself at Start. When tapped on the pinch camera while active,
 * it adds one item to the stock count, plays a zoom and hides after 0.6 s.
 */
using UnityEngine;

public class StockItem : MonoBehaviour
{
	
	const float VISIBLE_CHANCE = 100.0f; // (0-100)
	
	bool itemFound = false;
	
	// Use this for initialization
	void Start ()
	{
		GetComponent<TapReceiver>().tapAction = Click;
		
		StockItemRandomVisible();
	}
	
	void StockItemRandomVisible()
	{
		gameObject.SetActive(false);
	} 
	
	private bool ConditionsForFound(Vector2 pos)
	{
		return (
			(U.PinchCameraHitName(pos) == this.name) && 
			(!Utility.ExistActiveDialog) &&
			(!itemFound) &&
			(GS.Player != null)
		);
	}
	
	private void Click(Vector2 pos)
	{
		if(ConditionsForFound(pos))
		{
			// Set before the coroutine, so repeat taps during the animation cannot count the item
			// twice.
			itemFound = true;
			
			SoundController.Instance.FoundSearchObject();
			
			StartCoroutine(EggFound());			
		}
	}
	
	System.Collections.IEnumerator EggFound()
	{
		Singleton<StockSearchItemsController>.GetSingleton().AddStockItem(1);
				
		this.gameObject.AddComponent<ObjectZoomRotater>().StartTransform(0f, transform.localScale, transform.localScale * 1.4f, 0.4f);
		
		yield return new WaitForSeconds(0.6f);
				
		this.gameObject.SetActive(false);
	}
}

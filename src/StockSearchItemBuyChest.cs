/*
 * Chest purchase button for the stock window. With at least chestPrice items, it asks for
 * confirmation, then spends the items, adds the chest, refreshes the parent window's count and
 * plays a pulse on chestIcon. With too few, it shows a hint stating the price.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StockSearchItemBuyChest : MonoBehaviour 
{
	public int chestPrice; 	// count of eggs need for chest
	public string chest_id; // chest handbook id [ASN_type_price]
	
	public GameObject IconPrefab;
	public GameObject chestIcon;
		
	public UIButton buyBtn;	

	// Use this for initialization
	void Start () 
	{
		buyBtn.SetValueChangedDelegate( (IUIObject btn) => buyChest());
	}

	private void buyChest()
	{
		// For example, with chestPrice 10 and 7 items, the hint branch runs and %count% becomes
		// 10.
		if(Singleton<StockSearchItemsController>.GetSingleton().playerStockItemsCount >= chestPrice)
		{
			GameObject icon = Utility.CreateObject(IconPrefab);
			icon.GetComponent<SpriteBase>().setMaxSize(128f);
	
			Utility.ShowUniversalDialog(
				string.Empty, 
				Localizator.getText("BuyAgree"), 
				icon, 
				() => 
				{ 
					Singleton<StockSearchItemsController>.GetSingleton().AddStockItem(-chestPrice);
					PlayerChestAPI.addItem(this.chest_id, 1);
					
					// Requires this object's parent to hold a StockSearchItemWindow.
					transform.parent.GetComponent<StockSearchItemWindow>().ItemCountUpdate();
					
					StartCoroutine(BuyItemEffect());
				},
				() => {
					
				});
		}
		else
		{
			// The hint appears 89 units above the button at z -50.
			float xpos = transform.position.x;
            float ypos = transform.position.y + 89.0f;
            float zpos = -50.0f;
	
			string text = Localizator.getText("stock_search_item_window_YouNeed");
			text = TextUtils.replaceVars(text,"%count%",chestPrice.ToString());
	            			
			Vector3 hintPos = new Vector3(xpos, ypos, zpos);
	        HintWindow.Show(Localizator.getText("stock_search_item_window_YouNot"), text, hintPos);
		}
	}
	
	/// <summary>
	/// Scales up to 1.4 times over 0.4 s, back down after 0.5 s, then after another 0.5 s sets
	/// chestIcon's local z to -0.5; the scales come from this object's transform.
	/// </summary>
	private IEnumerator BuyItemEffect() 
	{
		chestIcon.GetComponent<ObjectZoomRotater>().StartTransform(0f, transform.localScale, transform.localScale * 1.4f, 0.4f);
		
		yield return new WaitForSeconds(0.5f);
		
		chestIcon.GetComponent<ObjectZoomRotater>().StartTransform(0f, transform.localScale * 1.4f, transform.localScale, 0.4f);
		
		yield return new WaitForSeconds(0.5f);
		chestIcon.transform.localPosition = new Vector3(chestIcon.transform.localPosition.x, chestIcon.transform.localPosition.y, -0.5f);
	}
}

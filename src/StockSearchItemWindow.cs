/*
 * Stock item window that shows the player's stock count. Either button closes it, clearing the
 * active-dialog flag and destroying the window after the dismiss transition.
 */
using UnityEngine;

public class StockSearchItemWindow : MonoBehaviour
{
	public UIButton closeBtnBig;
	public UIButton CloseBtnSmall;

	public SpriteText titleText;
	
	public SpriteText descriptionText;
	
	public SpriteText itemCountText;

	// Use this for initialization
	void Start ()
	{
		closeBtnBig.SetValueChangedDelegate( (IUIObject btn) => Close() );
		CloseBtnSmall.SetValueChangedDelegate( (IUIObject btn) => Close() );
		
		ItemCountUpdate();
	}

	
	
	/// <summary>
	/// Called at Start and by the chest buy button after a purchase; reads the count from the
	/// controller singleton into the %count% slot.
	/// </summary>
	public void ItemCountUpdate()
	{
		string text = Localizator.getText("stock_search_item_window_YouHaveText");
		text = TextUtils.replaceVars(text,"%count%",Singleton<StockSearchItemsController>.GetSingleton().playerStockItemsCount.ToString());
		
		itemCountText.Text = text;
	}
	
	
	void Close()
	{
        UIPanel panel = GetComponent<UIPanel>();
        panel.AddTempTransitionDelegate(
			delegate(UIPanelBase p, EZTransition t) 
			{
				Utility.DisableActiveDialog();
						
				if(gameObject)
				{
	                Destroy(gameObject);				
				}
			}
		);
		
		panel.StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
	}
}

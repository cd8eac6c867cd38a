/*
 * Shows the player's items six per page in the view slots, with next and previous buttons that
 * wrap around. The buttons are wired on enable, which also draws the current page, and each page
 * change clears every slot before filling it again.
 */
using UnityEngine;
using System.Collections.Generic;
using Framework;

public class InventoryStuffPanel : MonoBehaviour
{
	/// <summary>
	/// Page size. It must not be larger than the number of views, since loadPage fills views by
	/// offset within the page.
	/// </summary>
	private const int NUM_VIEWS_ON_PAGE = 6;
	
	public UIButton next;
	public UIButton prev;
	
	public InventoryStuffView[] views;
	
	private int currentPage = 0;
	
	private void resetViews()
	{
		InventoryStuffView[] views = this.views;
		foreach (InventoryStuffView view in views)
		{
			view.resetView();
		}
	}
	
	/// <summary>
	/// This is a ceiling division. For example, 13 items gives 13 / 6 = 2 with remainder 1, so
	/// there are 3 pages. No items gives 0 pages.
	/// </summary>
	private int getNumberPages()
	{
		if(PlayerStuffAPI.getItems().Count % NUM_VIEWS_ON_PAGE == 0)
			return PlayerStuffAPI.getItems().Count / NUM_VIEWS_ON_PAGE;
		else
			return PlayerStuffAPI.getItems().Count / NUM_VIEWS_ON_PAGE + 1;
	}
	
	private void loadPage(int page)
	{
		resetViews();
		List<PlayerStuffItem> items = PlayerStuffAPI.getItems();
		if(items != null && items.Count > 0)
		{
			// This walks the item indexes of one page. For page 2 of 13 items, that is indexes 12
			// up to min(18, 13), which fills only the first view.
			for(int i = page * NUM_VIEWS_ON_PAGE;
				i < Mathf.Min((page + 1) * NUM_VIEWS_ON_PAGE, items.Count); i++)
			{
				views[i - page * NUM_VIEWS_ON_PAGE].initWithItem(items[i]);
			}
		}
	}
	
	private void onNext(IUIObject btn)
	{
		currentPage++;
		// Going past the last page wraps to the first. With no items, getNumberPages is 0, so the
		// page stays 0.
		if(currentPage >= getNumberPages())
			currentPage = 0;
		
		loadPage(currentPage);
	}
	
	private void onPrev(IUIObject btn)
	{
		currentPage--;
		// With no items the page stays 0.
		if(currentPage < 0)
			currentPage = Mathf.Max(getNumberPages() - 1, 0);
		
		loadPage(currentPage);
	}
	
	private void OnEnable()
	{
		next.SetValueChangedDelegate(this.onNext);
		prev.SetValueChangedDelegate(this.onPrev);
		
		loadPage(currentPage);
	}
}

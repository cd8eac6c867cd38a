/*
 * Pages the player's tools through six fixed slots. NumberPages is a ceiling division by six of
 * the Tools-type entries in InventoryItems, while LoadPage fills the slots from
 * GS.Player.GetTools(). The next and previous buttons bound in OnEnable step currentPage and wrap
 * it around at either end. The static Instance looks the tab up once and caches it for other code.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryItemsTab : MonoBehaviour
{
	public InventoryItemsView v00;
	public InventoryItemsView v01;
	public InventoryItemsView v02;
	public InventoryItemsView v10;
	public InventoryItemsView v11;
	public InventoryItemsView v12;

	public UIButton nextButton;
	public UIButton prevButton;

	public int currentPage = 0;
	static InventoryItemsTab _inst;
	
	public InventoryItemsView[] ViewArray
	{
		get
		{
			// Slots go row by row, so index i - 6*page maps an item to its slot within the page.
			return new InventoryItemsView[] { v00, v01, v02, v10, v11, v12 };
		}
	}
	
	public void OnVisible()
	{
		if (gameObject.active)
		{

		}
	}

	int GetItemsCount()
	{
		if (GS.Player == null)
		{
			return 0;
		}
		int count = 0;
		foreach (InventoryItem item in GS.Player.InventoryItems)
		{
			if (item.objectInfo.ObjectType == InventoryObjectType.Tools)
			{
				count++;
			}
		}
		
		return count;
	}

	public int NumberPages
	{
		get
		{
			int itemCount = GetItemsCount();
			// Example: 13 tools give 2 full pages plus 1, so 3 pages; 12 tools give 2; 0 tools
			// give 0.
			if (itemCount%6==0)
			{
				return itemCount/6;
			}
			
			return (itemCount/6)+1;
		}
	}

	public void LoadPage(int page)
	{
		if (GS.Player != null)
		{
			UpdateCurrentPageIndex();
			// With no items, Max keeps the upper bound at 0, so page 0 loads and the loop below
			// runs no times.
			page = Mathf.Clamp(page, 0, Mathf.Max(NumberPages - 1, 0));
			
			ResetViews();
			
			List<InventoryItem> infoArray = GS.Player.GetTools();
			InventoryItemsView[] viewArray = ViewArray;

			// Example: page 1 with 8 tools runs i from 6 to 7 and fills slots 0 and 1; the other
			// slots stay empty after ResetViews.
			for (int i = 6*page; i < Mathf.Min(6 * (page + 1), infoArray.Count); i++)
			{
				viewArray[i - 6*page].Init(infoArray[i].objectInfo);
			}
		}
	}
	
	public void LoadNext()
	{
		currentPage++;
		if (currentPage >= NumberPages)
		{
			currentPage = 0;
		}
		
		LoadPage(currentPage);
	}
	
	public void LoadPrev()
	{
		currentPage--;
		if (currentPage < 0)
		{
			currentPage = NumberPages - 1;
		}
		
		LoadPage(currentPage);
	}
	
	public void LoadCurrent()
	{
		LoadPage(currentPage);
	}

	public void ResetViews()
	{
		InventoryItemsView[] viewArray = ViewArray;

		foreach(InventoryItemsView iv in viewArray)
		{
			iv.Reset();
		}
	}

	void UpdateCurrentPageIndex()
	{
		if(currentPage >= NumberPages)
		{
			// When there are no pages this sets -1, which the next check turns into 0.
			currentPage = NumberPages-1;
		}
		
		if(currentPage < 0)
		{
			currentPage = 0;
		}
	}

	void OnEnable()
	{
		LoadCurrent();
		
		nextButton.SetValueChangedDelegate(delegate(IUIObject obj)
		{
			LoadNext();
		});
		
		prevButton.SetValueChangedDelegate(delegate(IUIObject obj)
		{
			LoadPrev();
		});
	}

	public static InventoryItemsTab Instance
	{
		get
		{
			if (!_inst)
				_inst = GS.FindObj<InventoryItemsTab>();
			return _inst;
		}
	}
	
}

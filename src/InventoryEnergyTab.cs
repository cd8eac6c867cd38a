/*
 * Pages the player's consumable items through six fixed slots, in ViewArray order. LoadPage clamps
 * currentPage, resets every slot, and fills the slots for items from page*6 onward. Next and
 * previous stop at the first and last pages. OnEnable loads the stored page and wires both
 * buttons. InventoryEnergyView calls LoadCurrent through Instance after an item is used.
 */
using UnityEngine;
using System;

public class InventoryEnergyTab : MonoBehaviour 
{
	public InventoryEnergyView v00;
	public InventoryEnergyView v01;
	public InventoryEnergyView v02;
	
	public InventoryEnergyView v10;
	public InventoryEnergyView v11;
	public InventoryEnergyView v12;

	public UIButton nextButton;
	public UIButton prevButton;

	public int currentPage;

	private static InventoryEnergyTab _inst;

	public void OnVisible()
	{
		if (gameObject.active)
		{

		}
	}

	public InventoryEnergyView[] ViewArray
	{
		get 
		{
			return new InventoryEnergyView[] { v00, v01, v02, v10, v11, v12 };
		}
	}

	private int GetConsumableCount()
	{
		if (GS.Player == null)
		{
			return 0;
		}

		int count = 0;
		foreach (InventoryItem item in GS.Player.InventoryItems)
		{
			// Items without objectInfo are skipped rather than counted.
			if (item.objectInfo != null)
			{
				if (item.objectInfo.ObjectType == InventoryObjectType.ConsumableItems)
				{
					count++;
				}
			}
		}
		return count;
	}
	
	public int NumberPages
	{
		get 
		{
			int con = GetConsumableCount();
			// Rounds up to whole pages, so 13 consumables give 2 + 1 = 3.
			int number = con / 6;
			if (con % 6 == 0)
			{
				return number;
			}
			return number + 1;
		}
	}

	public void LoadPage(int page)
	{
		if (GS.Player != null)
		{
			UpdateCurrentPageIndex();
			ResetViews();
			// A negative page becomes 0. A page past the last one fills no slot, because the loop
			// then starts at or beyond items.Count.
			page = Math.Max(page, 0);
			
			var items = GS.Player.ConsumableItems;
			var views = ViewArray;
			for (int i = page * 6; i < Math.Min((page + 1) * 6, items.Count); i++)
			{
				views[i - page * 6].Init(items[i].objectInfo);
			}
		}
	}

	public void LoadNext()
	{
		currentPage++;
		if (currentPage >= NumberPages)
		{
			// With no consumables this sets -1, which LoadPage lifts back to 0.
			currentPage = NumberPages - 1;
		}
		LoadPage(currentPage);
	}

	public void LoadPrev()
	{
		currentPage--;
		if (currentPage < 0)
		{
			currentPage = 0;
		}
		LoadPage(currentPage);
	}

	public void LoadCurrent()
	{
		LoadPage(currentPage);
	}

	public void ResetViews()
	{
		var views = ViewArray;
		foreach (var view in views)
		{
			view.Reset();
		}
	}

	private void UpdateCurrentPageIndex()
	{
		if (currentPage >= NumberPages)
		{
			currentPage = NumberPages - 1;
		}
		if (currentPage < 0)
		{
			currentPage = 0;
		}
	}

	private void OnEnable()
	{
		LoadCurrent();
		// Unlike in the bonus tab, these buttons are wired even while the tutorial is enabled.
		nextButton.SetValueChangedDelegate(
			(o1) => 
		{
			LoadNext();
		}
		);
		prevButton.SetValueChangedDelegate(
			(o2) => 
		{
			LoadPrev();
		}
		);
	}

	public static InventoryEnergyTab Instance
	{
		get 
		{
			if (!_inst)
			{
				_inst = GS.FindObj<InventoryEnergyTab>();
			}
			return _inst;
		}
	}
}

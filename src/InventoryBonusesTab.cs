/*
 * Pages the player's bonus items through six fixed slots. LoadPage clamps the page index, resets
 * every slot, then fills one slot per item on that page. Next and previous stop at the first and
 * last pages, and both buttons are wired only while the tutorial is off. Instance finds the tab
 * through GS.FindObj on first use and caches it.
 */
using UnityEngine;
using System;

public class InventoryBonusesTab : MonoBehaviour 
{
	public InventoryBonusView v00;
	public InventoryBonusView v01;
	public InventoryBonusView v02;
	
	public InventoryBonusView v10;
	public InventoryBonusView v11;
	public InventoryBonusView v12;

	public UIButton nextButton;
	public UIButton prevButton;

	public int currentPage;

	private static InventoryBonusesTab _inst;

	public void OnVisible()
	{
		if (gameObject.active)
		{

		}
	}

	public InventoryBonusView[] ViewArray
	{
		get 
		{
			// Builds a new array on each call. Its order decides which slot shows which item of a
			// page.
			return new InventoryBonusView[] { v00, v01, v02, v10, v11, v12 };
		}
	}

	private int GetBonusCount()
	{
		if (GS.Player == null)
		{
			return 0;
		}
		int count = 0;
		foreach (InventoryItem item in GS.Player.InventoryItems)
		{
			if (item.objectInfo.ObjectType == InventoryObjectType.Bonuses)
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
			int con = GetBonusCount();
			// Rounds up to whole pages: 7 bonuses give 1 + 1 = 2 pages, 6 give 1, and 0 give 0.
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
			// The page index is clamped before loading, and the loop uses the clamped index.
			currentPage = page;
			UpdateCurrentPageIndex();
			page = currentPage;
			ResetViews();

			var items = GS.Player.BonusItems;
			var views = ViewArray;
			// Example: page 1 with 8 items fills slots 0 and 1 with items 6 and 7, and the other
			// slots stay reset.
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
			// With no bonuses NumberPages is 0, so this sets -1; UpdateCurrentPageIndex inside
			// LoadPage raises it back to 0.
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
		if (!TutorialController.TutorialEnabled())
		{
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
	}

	public static InventoryBonusesTab Instance
	{
		get 
		{
			if (!_inst)
			{
				_inst = GS.FindObj<InventoryBonusesTab>();
			}
			return _inst;
		}
	}
}

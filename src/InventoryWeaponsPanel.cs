/*
 * Pages the player's weapons through six slot views. NumberPages is a ceiling division of
 * GS.Player.GetWeaponsCount() by six. LoadPage clamps the page, clears all slots and fills them
 * from GetWeapons(). The buttons bound in OnEnable step currentPage and wrap it around at either
 * end.
 */
using UnityEngine;
using System.Collections.Generic;
using Object= UnityEngine.Object;

public class InventoryWeaponsPanel : MonoBehaviour
{
	public InventoryWeaponsView v00;
	public InventoryWeaponsView v01;
	public InventoryWeaponsView v02;
	public InventoryWeaponsView v10;
	public InventoryWeaponsView v11;
	public InventoryWeaponsView v12;
	
	public UIButton nextButton;
	public UIButton prevButton;

	int currentPage = 0;

	public void OnVisible()
	{
		if (gameObject.active)
		{

		}
	}

	public InventoryWeaponsView[] ViewArray
	{
		get
		{
			return new InventoryWeaponsView[] { v00, v01, v02, v10, v11, v12 };
		}
	}

	void ResetAll()
	{
		InventoryWeaponsView[] viewArray = ViewArray;
		foreach (InventoryWeaponsView v in viewArray)
		{
			v.ResetWeapon();
		}
	}
	
	int GetWeaponCount()
	{
		if (GS.Player == null)
		{
			return 0;
		}
		return GS.Player.GetWeaponsCount();
	}

	int NumberPages
	{
		get
		{
			int weaponCount = GetWeaponCount();
			if (weaponCount%6==0)
			{
				return weaponCount/6;
			}
			
			return (weaponCount/6)+1;
		}
	}
	
	/// <summary>
	/// Example: with 0 pages, the page goes to -1 and then to 0; with 3 pages, 5 becomes 2.
	/// </summary>
	int ClampPage(int page)
	{
		if (page >= NumberPages)
		{
			page = NumberPages - 1;
		}
		if (page < 0)
		{
			page = 0;
		}
		return page;
	}

	public void LoadPage(int page)
	{
		if (GS.Player != null)
		{
			// Only the local page is clamped and currentPage keeps its value, so a -1 left by
			// LoadPrev on an empty list becomes 0 at the next LoadNext.
			page = ClampPage(page);
			
			List<InventoryItem> infoArray = GS.Player.GetWeapons();

			InventoryWeaponsView[] viewArray = ViewArray;
			ResetAll();
			
			// Example: page 2 with 14 weapons covers i from 12 to 13 and fills slots 0 and 1.
			for (int i = page * 6; i < Mathf.Min((page + 1) * 6, infoArray.Count); i++)
			{
				viewArray[i - page * 6].Setup(infoArray[i].objectInfo);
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

	void OnEnable()
	{
		LoadCurrent();
		
		nextButton.SetValueChangedDelegate( delegate(IUIObject obj)
		{
			LoadNext();
		});
		
		prevButton.SetValueChangedDelegate( delegate(IUIObject obj)
		{
			LoadPrev();
		});
	}
	
}

/*
 * Pages chest offers from the resource parser's chest list through six fixed view slots. OnEnable
 * shows the current page when the parser exists and always wires the next and previous buttons.
 * Those buttons step currentPage with wrap-around and reload. With no chests, NumberPages is 0 and
 * ClampIndex settles currentPage at 0, so every slot stays reset.
 */
using System;
using UnityEngine;

public class MStoreChestTab : MonoBehaviour
{
	public MStoreChestView v00;
	public MStoreChestView v01;
	public MStoreChestView v02;
	public MStoreChestView v10;
	public MStoreChestView v11;
	public MStoreChestView v12;
	public int currentPage = 0;
	
	public UIButton nextButton;
	public UIButton prevButton;
	
	public MStoreChestView[] ViewArray {
		get {
			return new MStoreChestView[] { v00, v01, v02, v10, v11, v12 };
		}
	}
	
	public void ResetAll ()
	{
		foreach (MStoreChestView bv in ViewArray)
			bv.resetView ();
	}
	
	public int GetChestItemsCount ()
	{
		return (GS.resourceParser != null && GS.resourceParser.chestDataList != null) ? GS.resourceParser.chestDataList.Count : 0 ;
	}
	
	public int NumberPages {
		get {
			// Ceiling division by the six slots: 7 chests give 7 / 6 + 1 = 2 pages.
			return (GetChestItemsCount () % ViewArray.Length == 0) ? (GetChestItemsCount () / ViewArray.Length) : (GetChestItemsCount () / ViewArray.Length + 1);
		}
	}
	
	public void ClampIndex ()
	{
		if (currentPage >= NumberPages)
			currentPage = NumberPages - 1;
		if (currentPage < 0)
			currentPage = 0;
	}
	
	public void LoadPage (int page)
	{
		ResetAll ();
		ClampIndex ();
		page = Math.Max (page, 0);
		
		MStoreChestView[] views = this.ViewArray;
		// Without a parser the count is 0, so the loop never reaches getChestDataList. On page 1
		// with 7 chests, only slot 0 is filled, with chest 6.
		for (int i = page * ViewArray.Length; i < Math.Min ((page + 1) * ViewArray.Length, GetChestItemsCount ()); i++)
			views [i - page * ViewArray.Length].initWithChest (GS.resourceParser.getChestDataList () [i]);
	}
	
	public void LoadNext ()
	{
		currentPage++;
		if (currentPage >= NumberPages)
			currentPage = 0;
		LoadPage (currentPage);
	}
	
	public void LoadPrev ()
	{
		currentPage--;
		if (currentPage < 0)
			currentPage = NumberPages - 1;
		LoadPage (currentPage);
	}
	
	public void LoadCurrent ()
	{
		LoadPage (currentPage);
	}
	
	public void OnEnable ()
	{
		if (GS.resourceParser != null)
			LoadCurrent ();
		nextButton.SetValueChangedDelegate ((IUIObject nb) => {
			LoadNext ();
		});
		prevButton.SetValueChangedDelegate ((IUIObject pb) => {
			LoadPrev ();
		});
	}
}

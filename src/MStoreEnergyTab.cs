/*
 * Pages the consumable items from the resource parser through six StoreEnergyView slots. OnEnable
 * loads the current page when the parser exists and always wires the paging buttons, which step
 * currentPage with wrap-around. LoadPage resets every slot before filling the ones the page
 * covers, so a short last page leaves the remaining slots blank.
 */
using UnityEngine;
using System;

public class MStoreEnergyTab : MonoBehaviour
{
	public StoreEnergyView v00;
	public StoreEnergyView v01;
	public StoreEnergyView v02;
	public StoreEnergyView v10;
	public StoreEnergyView v11;
	public StoreEnergyView v12;
	
	public int currentPage = 0;
	
	public UIButton nextButton;
	public UIButton prevButton;
	
	public StoreEnergyView[] ViewArray {
		get {
			return new StoreEnergyView[] { v00, v01, v02, v10, v11, v12 };
		}
	}
	
	public void ResetAll ()
	{
		foreach (StoreEnergyView bv in ViewArray)
			bv.ResetEnergy ();
	}
	
	public int GetEnergyItemsCount ()
	{
		return (GS.resourceParser != null && GS.resourceParser.ConsumableItems != null) ? GS.resourceParser.ConsumableItems.Count : 0;
	}
	
	public int NumberPages {
		get {
			// Ceiling division: 6 items give 1 page, and 13 give 13 / 6 + 1 = 3.
			return (GetEnergyItemsCount () % ViewArray.Length == 0) ? (GetEnergyItemsCount () / ViewArray.Length) : (GetEnergyItemsCount () / ViewArray.Length + 1);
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
		
		StoreEnergyView[] views = this.ViewArray;
		for (int i = page * ViewArray.Length; i < Math.Min ((page + 1) * ViewArray.Length, GetEnergyItemsCount ()); i++)
			views [i - page * ViewArray.Length].Init (GS.resourceParser.ConsumableItems [i]);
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
		// Stepping back from page 0 wraps to the last page. With no items, NumberPages - 1 is -1,
		// and ClampIndex inside LoadPage resets it to 0.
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

/*
 * Pages the tool items from the resource parser through six MStoreToolView slots. LoadPage does
 * nothing when the parser or its tool list is missing; otherwise it resets all slots and fills the
 * page's slice of ToolsItems. OnEnable loads the current page, makes sure the previous button is
 * active, and wires both paging buttons, which step currentPage with wrap-around.
 */
using System;
using UnityEngine;

public class MStoreToolTab : MonoBehaviour
{
	public MStoreToolView v00;
	public MStoreToolView v01;
	public MStoreToolView v02;
	public MStoreToolView v10;
	public MStoreToolView v11;
	public MStoreToolView v12;
	
	public UIButton nextButton;
	public UIButton prevButton;
	
	private int currentPage = 0;
	
	public int GetToolItemsCount ()
	{
		return (GS.resourceParser == null || GS.resourceParser.ToolsItems == null) ? 0 : GS.resourceParser.ToolsItems.Count;
	}
	
	public MStoreToolView[] ViewArray {
		get {
			return new MStoreToolView[] { v00, v01, v02, v10, v11, v12 };
		}
	}
	
	public int NumberPages {
		get {
			// Ceiling division by the six slots: 18 tools give 3 pages and 19 give 4.
			return (GetToolItemsCount () % ViewArray.Length == 0) ? (GetToolItemsCount () / ViewArray.Length) : (GetToolItemsCount () / ViewArray.Length + 1);
		}
	}
  
	public void ResetAll ()
	{
		foreach (MStoreToolView bv in ViewArray)
			bv.ResetView ();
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
		if (GS.resourceParser != null && GS.resourceParser.ToolsItems != null) {
			ResetAll ();
			ClampIndex ();
			page = Math.Max (page, 0);
			
			MStoreToolView[] views = ViewArray;
			// Item i lands in slot i - page * 6, so page 2 of 14 tools fills slots 0 and 1 with
			// items 12 and 13.
			for (int i = page * ViewArray.Length; i < Math.Min ((page + 1) * ViewArray.Length, GS.resourceParser.ToolsItems.Count); i++)
				views [i - page * ViewArray.Length].Init (GS.resourceParser.ToolsItems [i]);
		}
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
		print ("Load tool panel page: " + currentPage);
		LoadPage (currentPage);
	}
	public void LoadCurrent ()
	{
		LoadPage (currentPage);
	}
	
	void OnPrevButton (IUIObject btn)
	{
		LoadPrev ();
	}
	
	public void OnEnable ()
	{
		LoadCurrent ();
	
		// Reactivates the previous button and its children if they are inactive.
		if (!prevButton.gameObject.active)
			prevButton.gameObject.SetActiveRecursively (true);
		prevButton.SetValueChangedDelegate (OnPrevButton);
		
		nextButton.SetValueChangedDelegate ((IUIObject nb) => {
			LoadNext ();
		});
	}
}

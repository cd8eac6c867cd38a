/*
 * Pages the bonus items from the resource parser through six fixed view slots. The next and
 * previous buttons step currentPage with wrap-around and call LoadPage. LoadPage resets every
 * slot, then fills only the slots that the page's slice of BonusesItems covers. While the tutorial
 * is enabled, both OnEnable and LoadPage show just the first bonus item in the first slot, and the
 * paging buttons are not wired.
 */
using System;
using UnityEngine;

public class MStoreBonusTab : MonoBehaviour
{
	public MStoreBonusView v00;
	public MStoreBonusView v01;
	public MStoreBonusView v02;
	public MStoreBonusView v10;
	public MStoreBonusView v11;
	public MStoreBonusView v12;
	
	public UIButton nextButton;
	public UIButton prevButton;
	
	private int currentPage = 0;
	
	/// <summary>
	/// Builds a new array on each read. The slot order v00 to v12 maps item i on page p to slot i -
	/// p * 6.
	/// </summary>
	public MStoreBonusView[] ViewArray {
		get {
			return new MStoreBonusView[] { v00, v01, v02, v10, v11, v12 };
		}
	}
	
	public int GetBonusItemsCount ()
	{
		return (GS.resourceParser == null || GS.resourceParser.BonusesItems == null) ? 0 : GS.resourceParser.BonusesItems.Count;
	}
	
	public void ResetAll ()
	{
		foreach (MStoreBonusView bv in ViewArray)
			bv.ResetBonus ();
	}
	
	public int NumberPages {
		get {
			// Ceiling division by the six slots: 14 items give 14 / 6 + 1 = 3 pages, 12 give 2,
			// and 0 give 0.
			return (GetBonusItemsCount () % ViewArray.Length == 0) ? (GetBonusItemsCount () / ViewArray.Length) : (GetBonusItemsCount () / ViewArray.Length + 1);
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
		if (GS.resourceParser != null && GS.resourceParser.BonusesItems != null) {
			ResetAll ();
			ClampIndex ();
			page = Math.Max (page, 0);
		
			MStoreBonusView[] views = ViewArray;
			if (TutorialController.TutorialEnabled ()) {
				views [0].Init (GS.resourceParser.BonusesItems [0]);
			} else {
				for (int i = page * ViewArray.Length; i < Math.Min ((page + 1) * ViewArray.Length, GS.resourceParser.BonusesItems.Count); i++)
					views [i - page * ViewArray.Length].Init (GS.resourceParser.BonusesItems [i]);
			}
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
		LoadPage (currentPage);
	}
	
	public void LoadCurrent ()
	{
		LoadPage (currentPage);
	}
	
	public void OnEnable ()
	{
		if (TutorialController.TutorialEnabled ()) {
			LoadPage (0);
		} else {
			nextButton.SetValueChangedDelegate ((IUIObject nb) => {
				LoadNext ();
			});
			prevButton.SetValueChangedDelegate ((IUIObject pb) => {
				LoadPrev ();
			});
			LoadCurrent ();
		}
	}
}

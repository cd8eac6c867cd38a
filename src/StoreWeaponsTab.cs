/*
 * Pages through GS.resourceParser.Weapons three at a time across six views. The top row v00 to v02
 * offers each weapon in packs of 10, and the bottom row v10 to v12 offers the same weapons in
 * packs of 100. LoadPage resets all views before filling them, and the next and prev buttons wrap
 * currentPage around.
 */
using UnityEngine;

public class StoreWeaponsTab: MonoBehaviour {
	public StoreWeaponsView v00;
	public StoreWeaponsView v01;
	public StoreWeaponsView v02;
	public StoreWeaponsView v10;
	public StoreWeaponsView v11;
	public StoreWeaponsView v12;
	
	public UIButton nextButton;
	public UIButton prevButton;
	
	
	private int currentPage; 
	
	public StoreWeaponsView[] ViewArray { get { return new StoreWeaponsView[] { v00, v01, v02, v10, v11, v12 }; }}
	
	
	public void ResetAll() {
		StoreWeaponsView[] a = ViewArray;
		for(int i = 0; i < a.Length; i ++){
			a[i].ResetWeapon();
		}
	}
	
	
	public int GetWeaponsCount() {
		if(GS.resourceParser == null || GS.resourceParser.Weapons == null) return 0;
		return GS.resourceParser.Weapons.Count;
	}
	
	private int NumberPages { get { 
			if (GS.resourceParser == null) return 0;
			if(GS.resourceParser.Weapons == null) return 0;
			// Ceiling of count/3: 7 weapons give 7/3+1 = 3 pages, 6 give 2, and none give 0.
			if(GS.resourceParser.Weapons.Count%3 == 0) return GS.resourceParser.Weapons.Count/3;
	
			return GS.resourceParser.Weapons.Count/3 + 1;
			
	}}
	
	
	private int ClampIndex(int page) {
		// With zero pages the first check sets -1 and the second raises it to 0.
		if(page >= NumberPages) 	page = (NumberPages - 1);
		if(page < 0) 				page = 0;
		
		return page;
	}
	
	
	private void LoadPage(int page) {
			ResetAll();
			if(GS.resourceParser != null && GS.resourceParser.Weapons != null){
				StoreWeaponsView[] arr = this.ViewArray;
				page = ClampIndex(page);
				// Page 2 of 7 weapons runs count from 6 to min(9,7) = 7, so only v00 (qt 10) and
				// v10 (qt 100) are filled and the rest stay reset.
				for(int count = 3*page; count < Mathf.Min(3*(page+1), GetWeaponsCount()); count ++){
					arr[count-3*page].Setup(GS.resourceParser.Weapons[count], 10);	
					arr[count+3-3*page].Setup(GS.resourceParser.Weapons[count], 100);	
				}
			}
	}
	
	
	public void LoadNext() {
		if(GS.resourceParser != null){
			currentPage ++;
			if(currentPage >= NumberPages) 	currentPage = 0;
			LoadPage(currentPage);
		}
		
	}
	
	
	public void LoadPrev() {
		if(GS.resourceParser != null){
			currentPage --;
			// With no weapons this gives -1; LoadPage clamps it to 0 while currentPage keeps -1.
			if(currentPage < 0)	currentPage = (NumberPages - 1);
			LoadPage(currentPage);
		}
	}
	
	
	public void LoadCurrent() { LoadPage(currentPage); }
	
	
	void OnEnable() {
		LoadCurrent();
		nextButton.SetValueChangedDelegate(delegate(IUIObject nb) {
			LoadNext();
		});
		
		prevButton.SetValueChangedDelegate(delegate(IUIObject pb) {
			LoadPrev();
		});
	}
	
	
}

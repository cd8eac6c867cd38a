/*
 * Shows one weapon offer in a store slot: a name, the weapon sprite, a discount star and a buy
 * button for a pack of qt items. Setup is the entry point. It calls ResetWeapon to destroy the
 * previous sprite, button and star, then computes the discounted pack price. It then wires the buy
 * button and the TapReceiver with closures that capture that price and qt. The buy closure checks
 * the balance for the item's money type and opens either a purchase confirmation or a bank prompt.
 */
using UnityEngine;

public class StoreWeaponsView : MonoBehaviour {
	public SpriteText nameText;
	
	GameObject view;

	InventoryObjectInfo objectInfo;
	
	private UIButton buyButton;
	
	
	GameObject GetView(){
		if(objectInfo == null) return null;
		
		GameObject pr = objectInfo.GetGamePrefab();
		GameObject t = Instantiate(pr) as GameObject;
		t.transform.parent			 = transform;

		t.GetComponent<SpriteBase>().setMaxSize(128);
		t.transform.localPosition 	 = localViewPosition;
		t.transform.localScale		 = Vector3.one;
		return t;
	}
	
	Vector3 localViewPosition 		= new Vector3(0f,  0f, -0.2f);
	/// <summary>
	/// GetBuyButton overwrites this with (0, -130, -0.2) before placing the button.
	/// </summary>
	Vector3 localBuyButtonPosition 	= new Vector3(0f, -68f, -0.2f);
	
	
	private UIButton GetBuyButton(int cena) {
		if(objectInfo == null) return null;
		GameObject prefab = null;
		GameObject t = null;
		if(objectInfo.GetMoneyType() == InventoryObjectInfo.ConsumableMoneyType.Money1) {
			prefab 		  = (GameObject)Resources.Load("Buttons/UniversalSliverStoreButton", typeof(GameObject));
		} else {
			prefab		  = (GameObject)Resources.Load("Buttons/UniversalGoldStoreButton", typeof(GameObject));
		}		
		
		
		if (prefab) {
			t = Utility.CreateObject(prefab);
			t.transform.parent = transform;
			localBuyButtonPosition = new Vector3(0f, -130f, -0.2f);
			t.transform.localPosition = localBuyButtonPosition;
			t.transform.localScale = Vector3.one;
			
			// The label shows the pack price passed in, not the unit price.
			t.GetComponent<UIButton>().Text = cena.ToString();			
		}
		return t.GetComponent<UIButton>();
	}
	
	public void ResetWeapon(){
		if(nameText) 	nameText.Text = string.Empty;
		
		if (view) {
			Destroy(view);
			view = null;
		}
		
		if(buyButton) {
			Destroy(buyButton.gameObject);
			buyButton = null;
		}
		
		// The star is destroyed here too, so that CreateStar, which builds a star only when none
		// exists, makes a fresh one with the new label.
		if(instance != null) {
			Destroy(instance);
			instance = null;
		}
		//remove delegate
		GetComponent<TapReceiver>().tapAction = null;
		
		objectInfo = null;
	}
	
	GameObject instance;
	void CreateStar(int qt)
	{
		
		if(instance == null)
		{
			instance = Instantiate((GameObject)Resources.Load("Star",typeof(GameObject)),new Vector3(0,0,0),Quaternion.identity) as GameObject;
			
			string stype;
			// A pack of 10 is labelled -10%; any other quantity, such as 100, is labelled -25%,
			// matching the discount Setup applies.
			if(qt==10)
				stype = "-10%";
			else
				stype = "-25%";
			instance.GetComponent<StarText>().TextStar(stype,qt.ToString());
			
			
			instance.transform.parent = transform;
			instance.transform.localScale = Vector3.one;
			// Placed 150 units left of the slot centre and turned by -90 degrees around z.
			instance.transform.localPosition = new Vector3(-150f,0f,-5f);
			instance.transform.Rotate(0,0,-90);
		}
	}
	
	
	
	public void Setup(InventoryObjectInfo info, int qt){
		ResetWeapon();
		
		objectInfo   				= info;
		float koef;
		// The discount factor is 0.1 for qt 10 and 0.25 for any other qt.
		if(qt == 10)
			koef=0.1f;
		else
			koef = 0.25f;
		// A unit price of 20 gives 200 - 20 = 180 for qt 10 and 2000 - 500 = 1500 for qt 100; the
		// cast truncates any fraction.
		int price = (int)(objectInfo.GetPrice() * qt - objectInfo.GetPrice()*qt*koef);

		nameText.Text 		    	= objectInfo.getNameLoc();
		
		view = GetView();
		buyButton 		   			= GetBuyButton(price);
		CreateStar(qt);
		//add delegate
		buyButton.SetValueChangedDelegate(delegate(IUIObject bb) {
			
			// Guards against an emptied slot and against clicks while a modal dialog is open.
			if(objectInfo == null || Utility.ExistModalDialog)
				return;
			if(SoundController.Instance)
				SoundController.Instance.BuyItem();

			if(objectInfo.GetMoneyType() == InventoryObjectInfo.ConsumableMoneyType.Money1) {
				// The balance is compared with the discounted pack price, and that same price is
				// debited on confirm.
				if(Game.getMonetaryManager().TotalSilver >= price) {
					GameObject z      = Instantiate(objectInfo.GetGamePrefab()) as GameObject;
					Utility.ShowUniversalDialog(string.Empty, Localizator.getText("BuyAgree"), z, 
						()=>{
							// Adds qt units of the trimmed prefab id before removing the money.
							GS.Player.AddInventoryWeaponsItem(objectInfo.PrefabId.Trim(), qt);
							int[] resp = Game.getMonetaryManager().RemoveSilver(price);
							SoundController.Instance.PlayButtonSound1();
							// Reports the unit price from GetPrice, not the pack price that was
							// charged.
							if(StatisticController.Instance)
								StatisticController.Instance.PurchaseRequest(objectInfo.PrefabId, objectInfo.GetPrice(), (int)InventoryObjectInfo.ConsumableMoneyType.Money1, resp);
						}, 
						()=>{});
				} else {
					SoundController.Instance.PlayButtonSound1();
					// Not enough silver: accepting hides the store panel and then opens the bank
					// from HidePanel's callback.
					Utility.ShowUniversalDialog(string.Empty, 
												Localizator.getText("NotEnoughGoldText"), 
												Utility.CreateObject("Items/SILVER_SPRITE"), 
												()=> {
						StoreInventoryController.Instance.HidePanel(() => {
							Singleton<BankController>.GetSingleton(false).ShowBank();
						});
					}, 
					null);
				}
			}
			
			else if(objectInfo.GetMoneyType() == InventoryObjectInfo.ConsumableMoneyType.Money2) {
				// The gold branch mirrors the silver one, using TotalGold and RemoveGold.
				if(Game.getMonetaryManager().TotalGold >= price) {
					GameObject z      = Instantiate(objectInfo.GetGamePrefab()) as GameObject;
					Utility.ShowUniversalDialog(string.Empty, Localizator.getText("BuyAgree"), z, 
						()=>{
							GS.Player.AddInventoryWeaponsItem(objectInfo.PrefabId.Trim(), qt);
							int[] resp = Game.getMonetaryManager().RemoveGold(price);
							SoundController.Instance.PlayButtonSound1();
							if(StatisticController.Instance)
								StatisticController.Instance.PurchaseRequest(objectInfo.PrefabId, 0, objectInfo.GetPrice(), resp);
						}, 
						()=>{});
				} else {
					SoundController.Instance.PlayButtonSound1();
					Utility.ShowUniversalDialog(string.Empty,
												Localizator.getText("NotEnoughGoldText"), 
												Utility.CreateObject("Items/GOLD4"), 
					()=> {
						StoreInventoryController.Instance.HidePanel(() => {
							Singleton<BankController>.GetSingleton(false).ShowBank();
						});
					}, 
					null);
				}
				
			}
			
			
		});
		
		// A tap shows the weapon description hint 89 units above the top edge of this slot's
		// sprite, and only when the tap hit this object.
		GetComponent<TapReceiver>().tapAction = delegate(Vector2 pos) {
			if(Utility.MCObjName(pos) != name) return;
			if(objectInfo == null || Utility.ExistModalDialog)
				return;
			float x = transform.position.x;
			float y =  transform.position.y + (GetComponent<SpriteBase>().height)*0.5f + 89f;
			float z = -50f;
			Vector3 hp = new Vector3(x, y, z);
			string inf = objectInfo.getWeaponDescriptionLoc();
			HintWindow.Show(objectInfo.getNameLoc(), inf, hp);
			
		};
	}
}

/*
 * Shows one consumable store item: a name, an instantiated item sprite, a price button and a tap
 * hint. Init is the entry point. It calls ResetEnergy to destroy whatever the slot held, then
 * stores the InventoryObjectInfo that GetView, GetBuyButton, Tap and Buy all read. Last, it wires
 * the button to Buy and the TapReceiver to Tap. Buy checks the player's balance for the item's
 * money type and opens either a bank prompt or a purchase confirmation dialog.
 */
using UnityEngine;

public class StoreEnergyView : MonoBehaviour {
	public SpriteText itemName;
	[HideInInspector] public GameObject view;
	[HideInInspector] public UIButton buyButton;
	/// <summary>
	/// Local offset for the item sprite, centred in the slot.
	/// </summary>
	[HideInInspector] private Vector3 localViewPosition  = new Vector3(0f, 0f, -0.2f);
	[HideInInspector] private Vector3 localBuyButtonPosition = new Vector3(0f, -130f, -0.2f);
	
	private InventoryObjectInfo objectInfo;
	
	public void ResetEnergy() {
		itemName.Text = string.Empty;
		if (view) {
			Destroy(view);
			view = null;
		}
		
		if (buyButton) {
			Destroy(buyButton.gameObject);
			buyButton = null;
		}
		
		// Cleared so that Tap, GetView and GetBuyButton treat the slot as empty until Init assigns
		// new info.
		objectInfo = null;
		
		// remove delegate
		GetComponent<TapReceiver>().tapAction = null;		
	}
	
	
	public GameObject GetView() {
		if(objectInfo == null) return null;
		
		GameObject t = Instantiate(objectInfo.GetGamePrefab()) as GameObject;
		t.transform.parent		      = transform;
		

		// setMaxSize(128) is applied before placement so every item sprite is limited to the same
		// size in the slot.
		t.GetComponent<SpriteBase>().setMaxSize(128);
		t.transform.localPosition = this.localViewPosition;
		t.transform.localScale    = Vector3.one;
		return t;
	}
	
	public UIButton GetBuyButton() {
		if(this.objectInfo == null) return null;
		GameObject pr = null;
		if(objectInfo.GetMoneyType() == InventoryObjectInfo.ConsumableMoneyType.Money1) {
			pr = (GameObject)Resources.Load("Buttons/UniversalSliverStoreButton", typeof(GameObject));
		} else {
			pr = (GameObject)Resources.Load("Buttons/UniversalGoldStoreButton", typeof(GameObject));
		}
		
		
		if (pr) {
			GameObject t = Utility.CreateObject(pr);
			t.transform.parent				 	= this.transform;
			// The field is reassigned to the value it was initialised with, so the button always
			// sits 130 units below the slot centre.
			localBuyButtonPosition = new Vector3(0f, -130f, -0.2f);
			t.transform.localPosition		 	= this.localBuyButtonPosition;
			t.transform.localScale				= Vector3.one;
			// The label shows GetPrice(), the same value Buy compares with the balance in its
			// second check.
			t.GetComponent<UIButton>().Text = objectInfo.GetPrice().ToString();
			return t.GetComponent<UIButton>();
		} else return null;
	}
	
	
	public void Init(InventoryObjectInfo oInfo) {
		// Clearing first destroys the previous sprite and button, so repeated Init calls on one
		// slot do not pile up objects.
		ResetEnergy();
		// Must be set before GetView and GetBuyButton, which both return null while objectInfo is
		// null.
		objectInfo 	= oInfo;
		
		itemName.Text = objectInfo.getNameLoc();
		view		= GetView();
		buyButton	= GetBuyButton();
		buyButton.SetValueChangedDelegate(delegate(IUIObject bb) {
			Buy();
		});
		
		// set delegate
		GetComponent<TapReceiver>().tapAction = Tap;
	}
	
	private void Tap(Vector2 pos) {
		// Ignores taps that hit another object, taps on an empty slot, and taps that arrive while
		// a modal dialog is open.
		if(Utility.MCObjName(pos) != name || objectInfo == null || Utility.ExistModalDialog) return;
		float x = transform.position.x;
		// The hint is anchored 89 units above the sprite's top edge: with height 200 and y 0 it
		// sits at y 189.
		float y =  transform.position.y + (GetComponent<SpriteBase>().height)*0.5f + 89f;
		float z = -50f;
		string inf = objectInfo.getConsumableDescriptionLoc();
		Vector3 hp = new Vector3(x, y, z);
		HintWindow.Show(objectInfo.getNameLoc(), inf, hp);
	}
	
	public void Buy() {
		if(Utility.ExistModalDialog)
			return;
		if(SoundController.Instance)
			SoundController.Instance.BuyItem();
		// Money types other than Money1 and Money2 fall through without showing any dialog.
		switch (objectInfo.GetMoneyType()) {
		case InventoryObjectInfo.ConsumableMoneyType.Money1:
			// Money1 items are paid in silver: Price1 is checked against TotalSilver and debited
			// with RemoveSilver.
			if(Game.getMonetaryManager().TotalSilver < objectInfo.Price1)
			{
				// On accepting, the store panel is hidden first and the bank then opens from
				// HidePanel's callback, after HideAll has run.
				System.Action action = () => {
					StoreInventoryController.Instance.HidePanel(() => {
						Singleton<BankController>.GetSingleton(false).ShowBank();
					});
				};
				System.Action close = null;
				Utility.ShowUniversalDialog(string.Empty, 
										Localizator.getText("NotEnoughGoldText"), 
										Utility.CreateObject("Items/GOLD4"), 
										action, 
										close);
				
			} else if(Game.getMonetaryManager().TotalSilver >= objectInfo.GetPrice()) {
				GameObject z      = Instantiate(objectInfo.GetGamePrefab()) as GameObject;
				Utility.ShowUniversalDialog(string.Empty, Localizator.getText("BuyAgree"), z, 
					()=>{
						SoundController.Instance.PlayBuyEnergyClip();
						GS.Player.AddInventoryItem(objectInfo.PrefabId);
						// The debit happens only after the player confirms, and the item is added
						// before the silver is removed.
						int[] resp = Game.getMonetaryManager().RemoveSilver(objectInfo.Price1);
						// For silver purchases the price goes in the second argument; for gold
						// purchases it goes in the third, with 0 in the other.
						if(StatisticController.Instance)
							StatisticController.Instance.PurchaseRequest(objectInfo.PrefabId, objectInfo.GetPrice(), 0, resp);
						// Saves locally right after each confirmed purchase.
						LocalSaver.save();
					}, 
					()=>{});
			}
			break;
		case InventoryObjectInfo.ConsumableMoneyType.Money2:
			// The gold branch mirrors the silver one, using Price2, TotalGold and RemoveGold.
			if(Game.getMonetaryManager().TotalGold < objectInfo.Price2)
			{
				System.Action action = () => {
					StoreInventoryController.Instance.HidePanel(() => {
						Singleton<BankController>.GetSingleton(false).ShowBank();
					});
				};
				System.Action close = null;
				Utility.ShowUniversalDialog(string.Empty, 
										Localizator.getText("NotEnoughGoldText"), 
										Utility.CreateObject("Items/GOLD4"), 
										action, 
										close);
				
			} else if(Game.getMonetaryManager().TotalGold >= objectInfo.GetPrice()) {
				GameObject w      = Instantiate(objectInfo.GetGamePrefab()) as GameObject;
				Utility.ShowUniversalDialog(string.Empty, Localizator.getText("BuyAgree"), w, 
					()=>{
						SoundController.Instance.PlayBuyEnergyClip();
						GS.Player.AddInventoryItem(objectInfo.PrefabId);
						int[] resp = Game.getMonetaryManager().RemoveGold(objectInfo.Price2);
						if(StatisticController.Instance)
							StatisticController.Instance.PurchaseRequest(objectInfo.PrefabId, 0, objectInfo.GetPrice(), resp);
						LocalSaver.save();
					}, 
					()=>{});
			}
			break;
		}
	}
}

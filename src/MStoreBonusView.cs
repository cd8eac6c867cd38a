/*
 * Shows one bonus item in a store slot and runs its purchase. Init clears the slot with
 * ResetBonus, stores the item info and fills the name and duration texts. It then spawns the item
 * icon and a price button as children and hooks the button to Buy and the TapReceiver to Tap.
 * GetView and GetBuyButton return null until item info is set, so Init must assign objectInfo
 * before calling them. Buy asks for confirmation when the matching currency covers the price;
 * otherwise it offers a route to the bank.
 */
using UnityEngine;

public class MStoreBonusView : MonoBehaviour
{
	[HideInInspector]
	public UnityEngine.GameObject view;
	[HideInInspector]
	public UIButton buyButton;
	/// <summary>
	/// Null while the slot is empty; Tap and Buy do nothing until Init sets it.
	/// </summary>
	private InventoryObjectInfo objectInfo;
	[HideInInspector]
	private Vector3 localBuyButtonPosition = new Vector3 (0, -130, -0.2f);
	[HideInInspector]
	private Vector3 localViewPosition = new Vector3 (0, 0, -0.2f);
	
	public SpriteText itemName;
	public SpriteText itemDuration;
	
	/// <summary>
	/// Leaves the slot blank and inert: it destroys the spawned icon and button, drops the item
	/// info and unhooks the tap handler. Requires a TapReceiver on the same object.
	/// </summary>
	public void ResetBonus ()
	{
		itemName.Text = string.Empty;
		itemDuration.Text = string.Empty;
		if (view) {
			UnityEngine.Object.Destroy (view);
			view = null;
		}
		if (buyButton) {
			UnityEngine.Object.Destroy (buyButton.gameObject);
			buyButton = null;
		}
		objectInfo = null;
		GetComponent<TapReceiver> ().tapAction = null;
	}
	
	public UnityEngine.GameObject GetView ()
	{
		if (objectInfo == null)
			return null;
		UnityEngine.GameObject obj = UnityEngine.Object.Instantiate (objectInfo.GetGamePrefab ()) as UnityEngine.GameObject;
		obj.transform.parent = transform;
		obj.transform.localPosition = localViewPosition;
		obj.GetComponent<SpriteBase> ().setMaxSize (128);
		// Clears the first child text found on the icon copy so that only the sprite shows.
		obj.GetComponentInChildren<SpriteText> ().Text = string.Empty;
		obj.transform.localScale = Vector3.one;
		return obj;
	}
  
	public UIButton GetBuyButton ()
	{
		if (objectInfo == null)
			return null;
		
		// Money1 items get the silver price button prefab and every other money type gets the gold
		// one. Both sit 130 units below the slot centre and show the price.
		if (objectInfo.GetMoneyType () == InventoryObjectInfo.ConsumableMoneyType.Money1) {
			UnityEngine.GameObject prefab = Resources.Load ("Buttons/UniversalSliverStoreButton", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
			UnityEngine.GameObject instance = prefab.CreateObject ();
			instance.transform.parent = transform;
			localBuyButtonPosition = new Vector3 (-0, -130, -0.2f);
			instance.transform.localPosition = localBuyButtonPosition;
			instance.transform.localScale = Vector3.one;
			instance.GetComponent<UIButton> ().Text = objectInfo.GetPrice ().ToString ();
			return instance.GetComponent<UIButton> ();
		} else {
			UnityEngine.GameObject prefab = Resources.Load ("Buttons/UniversalGoldStoreButton", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
			UnityEngine.GameObject instance = prefab.CreateObject ();
			instance.transform.parent = transform;
			localBuyButtonPosition = new Vector3 (0, -130, -0.2f);
			instance.transform.localPosition = localBuyButtonPosition;
			instance.transform.localScale = Vector3.one;
			instance.GetComponent<UIButton> ().Text = objectInfo.GetPrice ().ToString ();
			return instance.GetComponent<UIButton> ();
		}
	}
	
	
	public void Init (InventoryObjectInfo info)
	{
		ResetBonus ();
		objectInfo = info;
		itemName.Text = objectInfo.getNameLoc ();
		// Reads as the bonus time, a space and the localised minutes label, for example 30
		// followed by that label.
		itemDuration.Text = objectInfo.BonusTime.ToString () + " " + Localizator.getText ("min_text");
		view = GetView ();
		buyButton = GetBuyButton ();
		buyButton.SetValueChangedDelegate ((IUIObject bb) => {
			Buy ();
		});
		GetComponent<TapReceiver> ().tapAction = Tap;
	}
	
	public void Tap (Vector2 pos)
	{
		// Reacts only when the tapped object's name, as MCObjName reports it, equals this slot's
		// name, the slot holds an item, and no modal dialog is open.
		if (pos.MCObjName () == name && objectInfo != null && !Utility.ExistModalDialog) {
			float posx = transform.position.x;
			// Places the hint above the slot, half the sprite height plus 89 units over its
			// centre, at z -50.
			float posy = transform.position.y + GetComponent<SpriteBase> ().height * 0.5f + 89;
			float posz = -50f;
			Vector3 p = new Vector3 (posx, posy, posz);
			string message = objectInfo.getBonusDescriptionLoc () + "\n\n" +
	            Localizator.getText ("duration_text") + " " + objectInfo.BonusTime + " " + Localizator.getText ("min_text");
			HintWindow.Show (objectInfo.getNameLoc (), message, p);
		}
	}
    
	public void Buy ()
	{
		// Buying is blocked during the CLICK_ON_INVENTORY tutorial stage, on an empty slot, and
		// while a modal dialog is open.
		if (Singleton<TutorialController>.GetSingleton ().GetStage () != TutorialStages.CLICK_ON_INVENTORY 
			&& objectInfo != null && !Utility.ExistModalDialog) {
			if (SoundController.Instance)
				SoundController.Instance.BuyItem ();
			// Money1 is paid in silver and Money2 in gold; for any other money type only the buy
			// sound plays.
			if (objectInfo.GetMoneyType () == InventoryObjectInfo.ConsumableMoneyType.Money1) {
				if (Game.getMonetaryManager ().TotalSilver >= objectInfo.GetPrice ()) {
					// A fresh copy of the item prefab, with its text cleared, serves as the dialog
					// picture.
					UnityEngine.GameObject obj = UnityEngine.Object.Instantiate (objectInfo.GetGamePrefab ()) as UnityEngine.GameObject;
					SpriteText st = obj.GetComponentInChildren<SpriteText> ();
					if (st)
						st.Text = string.Empty;
					Utility.ShowUniversalDialog (string.Empty,
				                                     Localizator.getText ("BuyAgree"), 
				                                     obj,
                    () => {
						// On confirm, grants the item by its trimmed prefab id and deducts the
						// silver. It then logs the purchase with the price in the silver argument
						// plus the deducted currency array, and persists.
						GS.Player.AddInventoryItem (objectInfo.PrefabId.Trim ());
						int[] soldCurrency = Game.getMonetaryManager ().RemoveSilver (objectInfo.GetPrice ());
						SoundController.Instance.PlayButtonSound1();
						
						if (StatisticController.Instance) {
							StatisticController.Instance.PurchaseRequest (objectInfo.PrefabId, objectInfo.GetPrice (), 0, soldCurrency);
						}
						LocalSaver.save();
					},
                    () => {
					});
					return;
				} else {
					// Accepting the shortfall dialog hides the store panel first and opens the
					// bank only once hiding completes.
					System.Action showBank = () => {
						StoreInventoryController.Instance.HidePanel(() => {
							Singleton<BankController>.GetSingleton(false).ShowBank();
						});
					};
					SoundController.Instance.PlayButtonSound1();
    				Utility.ShowUniversalDialog(string.Empty, 
					                            Localizator.getText("NotEnoughGoldText"), 
					                            Utility.CreateObject("Items/SILVER_SPRITE"),
					                            showBank,
					                            null);
				}
			} else if (objectInfo.GetMoneyType () == InventoryObjectInfo.ConsumableMoneyType.Money2) {
				if (Game.getMonetaryManager ().TotalGold >= objectInfo.GetPrice ()) {
					UnityEngine.GameObject obj = UnityEngine.Object.Instantiate (objectInfo.GetGamePrefab ()) as UnityEngine.GameObject;
					SpriteText st = obj.GetComponentInChildren<SpriteText> ();
					if (st)
						st.Text = string.Empty;
					Utility.ShowUniversalDialog (string.Empty,
				                                     Localizator.getText ("BuyAgree"), 
				                                     obj, 
					() => {
						GS.Player.AddInventoryItem (objectInfo.PrefabId.Trim ());
						int[] soldCurrency = Game.getMonetaryManager ().RemoveGold (objectInfo.GetPrice ());
						SoundController.Instance.PlayButtonSound1 ();
						
						if (StatisticController.Instance) {
							// Gold purchases log the price in the third argument and zero in the
							// silver one.
							StatisticController.Instance.PurchaseRequest (objectInfo.PrefabId, 0, objectInfo.GetPrice (), soldCurrency);
						}
						
						LocalSaver.save();
					}, 
					() => {
					});
					return;
				} else {
					System.Action showBank = () => {
						StoreInventoryController.Instance.HidePanel(() => {
							Singleton<BankController>.GetSingleton(false).ShowBank();
						});
					};
					SoundController.Instance.PlayButtonSound1();
					Utility.ShowUniversalDialog(string.Empty, 
					                            Localizator.getText("NotEnoughGoldText"), 
					                            Utility.CreateObject("Items/GOLD4"),
					                            showBank,
					                            null);
				}
			}
		}
	}
}

/*
 * Shows one tool item in a store slot and runs its purchase. Init resets the slot, stores the item
 * info and name, and spawns a price button and the item icon as children. It then hooks the button
 * to Buy and the TapReceiver to Tap. ResetView reverses this and unhooks the button callback
 * before destroying the button. Buy asks for confirmation when the matching currency covers the
 * price; otherwise it offers to hide the store and open the bank.
 */
using UnityEngine;

public class MStoreToolView : MonoBehaviour
{
	public SpriteText itemName;
	
	private UIButton buyButton;
	private GameObject view;
  
	/// <summary>
	/// Null on an empty slot, which makes Tap and Buy ignore input.
	/// </summary>
	private InventoryObjectInfo objectInfo;
	
	private Vector3 localViewPosition = new Vector3 (0, 0, -0.2f);
	private Vector3 localBuyButtonPosition = new Vector3 (0, -130, -0.2f);
	
	public void ResetView ()
	{
		itemName.Text = string.Empty;
		if (view) {
			Destroy (view);
			view = null;
		}
		if (buyButton) {
			// Detaches the Buy callback before the button is destroyed; Unity defers the destroy
			// to the end of the frame.
			buyButton.SetValueChangedDelegate (null);
			Destroy (buyButton.gameObject);
			buyButton = null;
		}
		objectInfo = null;
		GetComponent<TapReceiver> ().tapAction = null;
	}
  
	/// <summary>
	/// Expects objectInfo to be set already, as Init does. Money1 tools get the silver price button
	/// and all others the gold one, placed 130 units below the slot centre.
	/// </summary>
	public UIButton GetButton ()
	{
		GameObject buttonPrefab = null;
		GameObject instance = null;
		
		if (objectInfo.GetMoneyType() == InventoryObjectInfo.ConsumableMoneyType.Money1)
			buttonPrefab = Resources.Load ("Buttons/UniversalSliverStoreButton", typeof(GameObject)) as GameObject;
		else
			buttonPrefab = Resources.Load ("Buttons/UniversalGoldStoreButton", typeof(GameObject)) as GameObject;
		
		if (buttonPrefab) {
			instance = buttonPrefab.CreateObject();
			instance.transform.parent = transform;
			localBuyButtonPosition = new Vector3 (0, -130, -0.2f);
			instance.transform.localPosition = localBuyButtonPosition;
			instance.transform.localScale = Vector3.one;
			instance.GetComponent<UIButton> ().Text = objectInfo.GetPrice ().ToString ();
		}
		return instance.GetComponent<UIButton> ();
	}
  
	/// <summary>
	/// Returns null on an empty slot. Otherwise it returns a copy of the item prefab, capped at
	/// size 128 and parented at the slot's view position.
	/// </summary>
	public GameObject GetView ()
	{
		if (objectInfo == null)
			return null;
		GameObject instance = UnityEngine.Object.Instantiate (objectInfo.GetGamePrefab ()) as GameObject;
		instance.transform.parent = transform;
		instance.GetComponent<SpriteBase> ().setMaxSize (128);
		instance.transform.localPosition = localViewPosition;
		instance.transform.localScale = Vector3.one;
		
		return instance;
	}

	public void Init (InventoryObjectInfo oInfo)
	{
		ResetView ();
		objectInfo = oInfo;
		itemName.Text = objectInfo.getNameLoc ();
		
		// Both helpers read objectInfo, so it must be assigned above before they run.
		buyButton = GetButton ();
		view = GetView ();
		buyButton.SetValueChangedDelegate ((IUIObject bb) => {
			Buy ();
		});
		
		GetComponent<TapReceiver> ().tapAction = Tap;
	}
	
    void Tap (Vector2 pos)
    {
		if (pos.MCObjName () == name && objectInfo != null && !Utility.ExistModalDialog) {
			float posx = transform.position.x;
		    // Places the hint half the sprite height plus 89 units above the slot centre, at z
		    // -50.
		    float posy = transform.position.y + GetComponent<SpriteBase> ().height * .5f + 89;
			float posz = -50f;
			Vector3 p = new Vector3 (posx, posy, posz);
			string message = objectInfo.getToolDescriptionLoc ();
			HintWindow.Show (objectInfo.getNameLoc (), message, p);
		}
    }
  
	public void Buy ()
	{
		// There is no tutorial-stage gate here; only an empty slot or an open modal dialog blocks
		// buying.
		if (objectInfo != null && !Utility.ExistModalDialog) {
			if (SoundController.Instance)
				SoundController.Instance.BuyItem ();
			if (objectInfo.GetMoneyType () == InventoryObjectInfo.ConsumableMoneyType.Money1) {
				if (Game.getMonetaryManager ().TotalSilver >= objectInfo.GetPrice ()) {
					// Enough silver opens a confirm dialog showing a fresh copy of the item
					// prefab. Confirming grants the item by its trimmed prefab id, deducts the
					// silver, logs the price in the silver argument, and saves.
					GameObject obj = UnityEngine.Object.Instantiate (objectInfo.GetGamePrefab ()) as GameObject;
					Utility.ShowUniversalDialog (string.Empty, Localizator.getText ("BuyAgree"), obj,
                    () => {
						GS.Player.AddInventoryItem (objectInfo.PrefabId.Trim ());
						int[] soldCurrency = Game.getMonetaryManager ().RemoveSilver (objectInfo.GetPrice ());
						SoundController.Instance.PlayButtonSound1();
						if (StatisticController.Instance) {
							StatisticController.Instance.PurchaseRequest (objectInfo.PrefabId, objectInfo.GetPrice (), 0, soldCurrency);
						}
						LocalSaver.save ();
					},
                    () => {
					});
					return;
				} else {
					// With too little silver, accepting the dialog hides the store panel and opens
					// the bank once hiding finishes.
					System.Action showBank = () => {
						StoreInventoryController.Instance.HidePanel(() => {
							Singleton<BankController>.GetSingleton(false).ShowBank();
						});
					};
					SoundController.Instance.PlayButtonSound1();
					Utility.ShowUniversalDialog(string.Empty,
					                            Localizator.getText ("NotEnoughGoldText"),
                    							Utility.CreateObject ("Items/SILVER_SPRITE"),
					                            showBank,
					                            null);
				}
			} else if (objectInfo.GetMoneyType () == InventoryObjectInfo.ConsumableMoneyType.Money2) {
				if (Game.getMonetaryManager ().TotalGold >= objectInfo.GetPrice ()) {
					GameObject obj = UnityEngine.Object.Instantiate (objectInfo.GetGamePrefab ()) as GameObject;
					Utility.ShowUniversalDialog(string.Empty,
								                Localizator.getText ("BuyAgree"),
                    							obj,
					() => {
						GS.Player.AddInventoryItem (objectInfo.PrefabId.Trim ());
						// The gold branch mirrors the silver one but logs the price in the third
						// argument.
						int[] soldCurrency = Game.getMonetaryManager ().RemoveGold (objectInfo.GetPrice ());
						SoundController.Instance.PlayButtonSound1();
						if (StatisticController.Instance) {
							StatisticController.Instance.PurchaseRequest (objectInfo.PrefabId, 0, objectInfo.GetPrice (), soldCurrency);
						}
						LocalSaver.save ();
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
					                            Localizator.getText ("NotEnoughGoldText"),
                    							Utility.CreateObject ("Items/GOLD4"),
					                            showBank,
					                            null);
				}
			}
		}
	}
}

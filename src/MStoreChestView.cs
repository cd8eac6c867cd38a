/*
 * Shows one chest offer in a store slot and handles its purchase. initWithChest stores the chest
 * data, sets its name, spawns a price button and an icon as children, and registers a tap handler;
 * resetView undoes all of it. A purchase is confirmed in a dialog first, and the balance is
 * checked only when the player confirms.
 */
using UnityEngine;
using Framework;

public class MStoreChestView : MonoBehaviour
{
	/// <summary>
	/// OnDrawGizmos draws both positions. The button position is overwritten on every
	/// createBuyButton.
	/// </summary>
	public Vector3 localPositionOfButton;
	public Vector3 localViewPosition;
	
	public SpriteText productName;
	private UIButton buyButton;
	private ChestData data;
	private GameObject view;
	
	public void initWithChest (Framework.ChestData chest)
	{
		data = chest;
		productName.Text = data.getName ();
		createBuyButton ();
		createView ();
		this.SetTapAction (onTouch);
	}
	
	private void createBuyButton ()
	{
		GameObject prefab = null;
		// Gold chests get the gold price button and all others the silver one. If the prefab fails
		// to load, the slot has no button.
		if (data.isGold ())
			prefab = (GameObject)Resources.Load ("Buttons/UniversalGoldStoreButton", typeof(GameObject));
		else
			prefab = (GameObject)Resources.Load ("Buttons/UniversalSliverStoreButton", typeof(GameObject));
		
		if (prefab) {
			GameObject instance = (GameObject)GameObject.Instantiate (prefab);
			instance.transform.parent = transform;
			localPositionOfButton = new Vector3 (-0, -130, -0.2f);
			instance.transform.localPosition = localPositionOfButton;
			instance.transform.localScale = Vector3.one;
			buyButton = instance.GetComponent<UIButton> ();
			buyButton.Text = data.getPrice ().ToString ();
			buyButton.SetValueChangedDelegate (onBuyProduct);
		}
	}
	
	private void createView ()
	{
		GameObject prefab = data.getIconPrefab ();
		view = prefab.CreateObject ();
		view.transform.parent = transform;
		view.transform.localPosition = localViewPosition;
		view.transform.localScale = Vector3.one;
		
		// Caps the icon sprite size at 128.
		view.GetComponent<SpriteBase>().setMaxSize(128);
	}
	
	public void resetView ()
	{
		productName.Text = string.Empty;
		if (buyButton) {
			Destroy(buyButton.gameObject);
			buyButton = null;
		}
		
		if (view) {
			Destroy (view);
			view = null;
		}
        
		// Clearing the tap action and the data makes onTouch ignore taps on an empty slot.
		this.SetTapAction (null);
		data = null;
	}
	
	private void onBuyProduct (IUIObject btn)
	{
		GameObject obj = data.getIconPrefab ().CreateObject ();
		obj.GetComponent<SpriteBase> ().setMaxSize (128);
		
		Utility.ShowUniversalDialog (string.Empty,
                                    Localizator.getText ("BuyAgree"),
                                    obj,
            () => {
			// On confirm, a gold chest with enough gold deducts it, adds one chest, saves, and
			// logs the price in the gold argument; a short balance opens the bank instead. Chests
			// that are neither gold nor silver do nothing.
			if (data.isGold ()) {
				if (Game.getMonetaryManager ().TotalGold >= data.getPrice ()) {
					int[] soldCurrency = Game.getMonetaryManager().RemoveGold (data.getPrice ());
					PlayerChestAPI.addItem (data.getChestId (), 1);
					
					LocalSaver.save();
					
					if (StatisticController.Instance) {
						StatisticController.Instance.PurchaseRequest (data.getChestId (), 0, data.getPrice (), soldCurrency);
					}
				} else {
					Singleton<BankController>.GetSingleton ().ShowBank ();
				}
			} else if (data.isSilver ()) {
				if (Game.getMonetaryManager ().TotalSilver >= data.getPrice ()) {
					int[] soldCurrency = Game.getMonetaryManager ().RemoveSilver (data.getPrice ());
					PlayerChestAPI.addItem (data.getChestId (), 1);
					LocalSaver.save();
					
					if (StatisticController.Instance) {
						StatisticController.Instance.PurchaseRequest (data.getChestId (), data.getPrice (), 0 , soldCurrency);
					}
				} else {
					Singleton<BankController>.GetSingleton ().ShowBank ();
				}
			}
		}, () => {
		});
	}
	
	private void onTouch (Vector2 vec)
	{
		if (vec.MCObjName () == this.name && data != null && !Utility.ExistModalDialog) {
			float posx = transform.position.x;
		    float posy = transform.position.y + GetComponent<SpriteBase>().height * 0.5f + 89;
			float posz = -50f;
			Vector3 v = new Vector3(posx , posy , posz) ;
            
			HintWindow.Show(data.getName(), data.getDescription(), v); 
		}
	}
	
	void OnDrawGizmos ()
	{
		Gizmos.color = Color.red;
		// Marks the button position in red and the view position in green in the editor scene
		// view, with radius 3.
		Gizmos.DrawSphere (this.transform.TransformPoint (localPositionOfButton), 3);
		Gizmos.color = Color.green;
		Gizmos.DrawSphere (this.transform.TransformPoint (localViewPosition), 3);
	}
}

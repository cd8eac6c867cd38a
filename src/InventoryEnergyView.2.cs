/*
 * Shows one energy consumable in an inventory slot: Init clears the slot, fills in the name and
 * owned count, builds a use button when the player owns any, and instantiates the item's game
 * prefab as a child. Tapping the slot opens a hint with the consumable description, and pressing
 * the use button spends one item for energy and reloads the energy tab. Reset destroys both
 * spawned children and unhooks the tap handler, so Init must run again before the slot responds.
 */
using UnityEngine;

[AddComponentMenu("FC/Views/Inventory Energy View")]
public class InventoryEnergyView : MonoBehaviour
{
	public SpriteText itemName;
	public SpriteText itemCount;

	[HideInInspector]
	public GameObject itemView;

	[HideInInspector]
	public GameObject useButtonInstance;

	public InventoryObjectInfo objectInfo;

	private Vector3 localViewPosition = new Vector3(0, 0, -0.4f);
	private Vector3 localUseButtonPosition = new Vector3(0, -130, -0.2f);

	public void Init(InventoryObjectInfo info)
	{
		// Reset runs first so that objects spawned by an earlier Init are destroyed before new
		// ones are made.
		Reset();
		
		objectInfo = info;
		
		this.itemName.Text = info.getNameLoc();

		// GS.Player is read here without a null check, so a player must exist before a slot is
		// filled.
		this.itemCount.Text = GS.Player.GetItemsCount(info.PrefabId).ToString();
		
		UpdateButton();
		itemView = CreateEnergyView();
		
		GetComponent<TapReceiver>().tapAction = Tap;
	}

	public void Reset()
	{
		itemName.Text = string.Empty;
		itemCount.Text = string.Empty;
		
		if (itemView)
		{
			Object.Destroy(itemView);
			itemView = null;
		}
		
		if (useButtonInstance)
		{
			Object.Destroy(useButtonInstance);
			useButtonInstance = null;
		}
		
		
		objectInfo = null;
		GetComponent<TapReceiver>().tapAction = null;
	}

	private void Tap(Vector2 pos)
	{
		// The hint opens only if the tap hit this very object by name, the slot holds an item and
		// no modal dialog is open.
		if ((Utility.MCObjName(pos) == name)&&(objectInfo != null)&&(!Utility.ExistModalDialog))
		{
			float xW = transform.position.x;
			// Places the hint 89 units above the slot's top edge (its centre plus half the sprite
			// height), with z at -50 so it sits in front.
			float yW = transform.position.y + GetComponent<SpriteBase>().height*0.5f + 89;
			float z = -50;
			
			Vector3 pos1 = new Vector3(xW, yW, z);
			
			string desc = objectInfo.getConsumableDescriptionLoc();
			HintWindow.Show(objectInfo.getNameLoc(), desc,  pos1);
		}
	}

	private void UpdateButton()
	{
		// The button is made only when the player owns at least one item, so a slot with a count
		// of zero has no use button.
		if((GS.Player != null)&&(GS.Player.GetItemsCount(objectInfo.PrefabId)>0))
		{
			useButtonInstance = CreateUseButton();
			
			useButtonInstance.GetComponent<UIButton>().SetValueChangedDelegate( delegate(IUIObject obj)
				{
					// The handler reads itemView when pressed, which works because Init assigns it
					// right after UpdateButton. Substring drops the last seven characters of the
					// name, the "(Clone)" suffix that Instantiate adds.
					Singleton<GS>.GetSingleton().SendStatisticInfo("use_item_energy_"+itemView.name.ToString().Substring(0, itemView.name.ToString().Length - 7));
					
					// The count is checked again at press time. On success one item is turned into
					// ConsumableValue energy, and the tab reload rebuilds the slots with the new
					// count.
					if(GS.Player.GetItemsCount(objectInfo.PrefabId)>0)
					{
    					GS.Player.AddEnergy(objectInfo.ConsumableValue);
    					GS.Player.ModifyInventoryItemCount(objectInfo.PrefabId, -1);
    					InventoryEnergyTab.Instance.LoadCurrent();
					}
				});
		}
	}

	private GameObject CreateEnergyView()
	{
		if (objectInfo != null)
		{
			GameObject fbPrefab = objectInfo.GetGamePrefab();
			GameObject viewObj = Instantiate(fbPrefab) as GameObject;
			viewObj.transform.parent = transform;
			viewObj.GetComponent<SpriteBase>().setMaxSize(128);
			
			viewObj.transform.localPosition = localViewPosition;
			viewObj.transform.localScale = Vector3.one;

			return viewObj;
		}

		return null;
	}

	private GameObject CreateUseButton()
	{
		GameObject prefabObj = Resources.Load("Buttons/UniversalInventoryButton", typeof(GameObject)) as GameObject;
		
		GameObject buttonObj = Utility.CreateObject(prefabObj);
		buttonObj.transform.parent = transform;
		
		localUseButtonPosition = new Vector3(0, -130, -0.2f);
		
		buttonObj.transform.localPosition = localUseButtonPosition;
		buttonObj.transform.localScale = Vector3.one*2;
		
		buttonObj.GetComponent<UIButton>().Text = Localizator.getText("all_use_button");
		
		return buttonObj;
	}
	
}

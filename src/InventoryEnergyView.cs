/*
 * One slot of the energy inventory page. It shows a consumable's name, owned count and icon, adds
 * a use button when at least one is owned, and on tap shows a hint with its consumable
 * description. Init resets the slot first, and Reset destroys the icon and button it made and
 * clears the tap handler. Using an item spends one unit and adds its power to the player's energy,
 * then InventoryEnergyTab reloads its page, which rebuilds this slot.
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
		Reset();
		objectInfo = info;
		itemName.Text = info.getNameLoc();
        itemCount.Text = GS.Player.GetItemsCount(info.PrefabId).ToString();
		UpdateButton();
		itemView = CreateEnergyView();
		GetComponent<TapReceiver>().tapAction = Tap;
	}

	public void Tap(Vector2 pos) 
	{
		if (Utility.MCObjName(pos) == name && objectInfo != null && !Utility.ExistModalDialog)
		{
            // The hint's x follows the tap point in world space, and its y is 89 units above the
            // slot's top edge. For example, a height of 100 gives 50 + 89 = 139 above the center.
            Vector3 screenPoint = Camera.main.ScreenToWorldPoint(pos);

            float x = screenPoint.x;
            float iconSize = GetComponent<SpriteBase>().height;
            float y = transform.position.y + iconSize * 0.5f + 89.0f;
            float z = -50;

            string txt = objectInfo.getConsumableDescriptionLoc();
            Vector3 vPos = new Vector3(x, y, z);
            HintWindow.Show(objectInfo.getNameLoc(), txt, vPos);
		}
	}

	public void Reset()
	{
		itemName.Text = string.Empty;
		itemCount.Text = string.Empty;
		if (itemView)
		{
			Destroy(itemView);
			itemView = null;
		}
		if (useButtonInstance)
		{
			Destroy(useButtonInstance);
			useButtonInstance = null;
		}
		objectInfo = null;
		GetComponent<TapReceiver>().tapAction = null;
	}
	
	void UpdateButton()
	{
		if (GS.Player != null)
		{
			if (GS.Player.GetItemsCount(objectInfo.PrefabId) > 0)
			{
				useButtonInstance = CreateUseButton();
				useButtonInstance.GetComponent<UIButton>().SetValueChangedDelegate(
					(o1) => 
				{
					// Sent on every click, before any check. The name drops the seven-character
					// "(Clone)" suffix that Unity appends to the instantiated icon.
					Singleton<GS>.GetSingleton().SendStatisticInfo("use_item_energy_" + 
							itemView.name.ToString().Substring(0, (itemView.name.ToString().Length - 7)));
					if (GS.Player.ContainsInventoryItem(objectInfo.PrefabId))
					{
						// The item is spent and its energy added only below the maximum bonus value.
						if (GS.Player.GetEnergy() != GS.Player.getMaxenergyBonus())
						{
							GS.Player.ModifyInventoryItemCount(objectInfo.PrefabId, -1);
							GS.Player.modifyEnergy(objectInfo.getItemPower());
						}
						// The page is reloaded even when energy is already at the maximum bonus
						// value and nothing was spent.
						InventoryEnergyTab.Instance.LoadCurrent();
					}
				}
				);
			}
		}
	}

	/// <summary>
	/// Creates the icon from the item's game prefab, capped at 128 and placed at localViewPosition.
	/// Returns null when the slot holds no item.
	/// </summary>
	GameObject CreateEnergyView()
	{
		if (objectInfo != null)
		{
			GameObject prefab = objectInfo.GetGamePrefab();
			GameObject obj = (GameObject)Instantiate(prefab);
			obj.transform.parent = transform;
			obj.GetComponent<SpriteBase>().setMaxSize(128);
			obj.transform.localPosition = localViewPosition;
			obj.transform.localScale = Vector3.one;
			return obj;
		}
		return null;
	}

	GameObject CreateUseButton()
	{
		GameObject buttonPrefab = (GameObject)Resources.Load("Buttons/UniversalInventoryButton", typeof(GameObject));
		GameObject obj = Utility.CreateObject(buttonPrefab);
		obj.transform.parent = transform;
		localUseButtonPosition = new Vector3(0f, -130f, -0.2f);
		obj.transform.localPosition = localUseButtonPosition;
		obj.transform.localScale = Vector3.one * 2;
        obj.GetComponent<UIButton>().Text = Localizator.getText("all_use_button");
		return obj;
	}
}

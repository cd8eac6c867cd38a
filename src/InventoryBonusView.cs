/*
 * One slot of the bonus inventory page. It shows an item's localized name, owned count and icon,
 * adds a use button when at least one is owned, and on tap shows a hint with the bonus description
 * and duration. Init calls Reset first, so a slot can be refilled in place; Reset destroys the
 * icon and button the slot created and clears its tap handler. Using the item spends one unit,
 * activates the bonus through PlayerBonusAPI, and has InventoryBonusesTab reload its current page.
 */
using UnityEngine;

[AddComponentMenu("FC/Views/Inventory Bonuses View")]
public class InventoryBonusView : MonoBehaviour 
{
	public SpriteText itemName;
	public SpriteText itemCount;

	[HideInInspector]
	public GameObject itemView;
	[HideInInspector]
	public GameObject useButtonInstance;

	public InventoryObjectInfo objectInfo;

	/// <summary>
	/// Local offsets of the icon and the use button under this slot; OnDrawGizmos marks both in the
	/// editor.
	/// </summary>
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
		// Blanks the first SpriteText found inside the instantiated icon.
		itemView.GetComponentInChildren<SpriteText>().Text = string.Empty ;
		// The tap handler is set last. Reset clears it, so empty slots ignore taps.
		this.GetComponent<TapReceiver>().tapAction = Tap;
	}

	public void Tap(Vector2 pos)
	{
		if (Utility.MCObjName(pos) == name && objectInfo != null && !Utility.ExistModalDialog)
		{
            // The hint is centered horizontally on the tap point converted to world space, and
            // placed 89 units above the slot's top edge.
            Vector3 screenPoint = Camera.main.ScreenToWorldPoint(pos);
			
			float x = screenPoint.x;
            float iconSize = GetComponent<SpriteBase>().height;
			float y = transform.position.y + iconSize * 0.5f + 89.0f;
			float z = -50;
			Vector3 vPos = new Vector3(x, y, z);
			// Hint body: the bonus description, a blank line, then the localized duration label,
			// BonusTime and a minutes label.
			string hintStr = objectInfo.getBonusDescriptionLoc() + "\n\n" + Localizator.getText("duration_text") + " " + objectInfo.BonusTime + " " + Localizator.getText("min_text");
            HintWindow.Show(objectInfo.getNameLoc(), hintStr, vPos);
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
		this.GetComponent<TapReceiver>().tapAction = null;
	}

	void UpdateButton()
	{
		if (GS.Player != null)
		{
			// No button is made when the count is zero, so the slot shows only the name, count and
			// icon.
			if (GS.Player.GetItemsCount(objectInfo.PrefabId) > 0)
			{
				useButtonInstance = CreateUseButton();
				useButtonInstance.GetComponent<UIButton>().SetValueChangedDelegate(
					(o1) => 
				{
					if (!TutorialController.TutorialEnabled())
					{
						// The statistic name drops the last seven characters of the icon object's
						// name, which is the "(Clone)" suffix Unity adds to instantiated objects.
						// It is not sent while the tutorial is enabled.
						Singleton<GS>.GetSingleton().SendStatisticInfo("use_item_bonus_" + 
							itemView.name.ToString().Substring(0, (itemView.name.ToString().Length - 7)));
					}
					// Ownership is checked again at click time, because the count may have changed
					// since the button was created.
					if (GS.Player.ContainsInventoryItem(objectInfo.PrefabId))
					{
						if (SoundController.Instance)
						{
							SoundController.Instance.UseBonus();
						}
						GS.Player.ModifyInventoryItemCount(objectInfo.PrefabId, -1);
						PlayerBonusAPI.addBonus(objectInfo.PrefabId);
						// Reloading the page re-inits this slot. That destroys this button and
						// builds a new one for the updated count.
						InventoryBonusesTab.Instance.LoadCurrent();
						// Moves the tutorial from the glove-use stage to the stage for closing the
						// inventory.
						if (Singleton<TutorialController>.GetSingleton().GetStage() == TutorialStages.USE_ON_GLOVE)
						{
							Singleton<TutorialController>.GetSingleton().SetStage(TutorialStages.CLOSE_INVENTORY);
						}
					}
				}
				);
			}
		}
	}

	GameObject CreateEnergyView()
	{
		if (objectInfo != null)
		{
			GameObject prefab = objectInfo.GetGamePrefab();
			GameObject obj = (GameObject)Instantiate(prefab);
			obj.transform.parent = transform;
			// The icon is capped at 64 on non-HD screens and at 128 on HD screens.
			if (!DeviceManager.isScreenHD())
			{
				obj.GetComponent<SpriteBase>().setMaxSize(64);
			}
			else
			{
				obj.GetComponent<SpriteBase>().setMaxSize(128);
			}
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

	void OnDrawGizmos()
	{
		Gizmos.color = Color.green;
		Vector3 pos = transform.TransformPoint(localViewPosition);
		Gizmos.DrawCube(pos, Vector3.one * 3);
		Gizmos.color = Color.red;
		Vector3 pos2 = transform.TransformPoint(localUseButtonPosition);
		Gizmos.DrawCube(pos2, Vector3.one * 3);
	}
}

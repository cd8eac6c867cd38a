/*
 * Shows one weapon in a panel slot. Setup resets the slot and then, only when a player exists,
 * instantiates the game prefab as a child, writes the localized name and owned count, and hooks
 * the tap handler that opens the weapon description hint. ResetWeapon destroys the child, clears
 * both texts and unhooks taps.
 */
using UnityEngine;

[AddComponentMenu("FC/Views/Inventory Weapons View")]
public class InventoryWeaponsView : MonoBehaviour
{
	public SpriteText nameText;
	public SpriteText countText;

	GameObject view;
	private InventoryObjectInfo objectInfo;
	
	Vector3 localViewPosition = new Vector3(0, 0, -0.2f);

	public void ResetWeapon()
	{
		nameText.Text = string.Empty;
		countText.Text = string.Empty;
		if (view)
		{
			Object.Destroy(view);
			view = null;
		}
		objectInfo = null;

		GetComponent<TapReceiver>().tapAction = null;
	}

	public void Setup(InventoryObjectInfo info)
	{
		ResetWeapon();
		
		if (GS.Player != null)
		{
			objectInfo = info;
			view = GetView();
			
			this.nameText.Text = objectInfo.getNameLoc();

			// The count comes from the player's inventory entry for this prefab id, not from info.
			this.countText.Text = GS.Player.GetInventoryItem(objectInfo.PrefabId).Count.ToString();
			
			GetComponent<TapReceiver>().tapAction = Tap;
		}
	}

	private GameObject GetView()
	{
		if (objectInfo == null)
			return null;

		GameObject prefab = objectInfo.GetGamePrefab();
		GameObject viewObj = Instantiate(prefab) as GameObject;
		viewObj.transform.parent = transform;
		viewObj.GetComponent<SpriteBase>().setMaxSize(128);

		viewObj.transform.localPosition = localViewPosition;
		viewObj.transform.localScale = Vector3.one;

		return viewObj;
	}

	private void Tap(Vector2 pos)
	{
		if ((Utility.MCObjName(pos) == name)&&(objectInfo != null)&&(!Utility.ExistModalDialog))
		{
			float xW = transform.position.x;
			// The hint sits 89 units above the slot's top edge, with z at -50 so it is drawn in
			// front.
			float yW = transform.position.y + GetComponent<SpriteBase>().height*0.5f + 89;
			float z = -50;
			
			Vector3 pos1 = new Vector3(xW, yW, z);
			
			string desc = objectInfo.getWeaponDescriptionLoc();
			HintWindow.Show(objectInfo.getNameLoc(), desc, pos1);
		}
	}
}

/*
 * Shows one tool in an inventory slot, much like the energy view but without a use button. Init
 * resets the slot, writes the localized name and owned count, and instantiates the game prefab as
 * a child. A tap shows a hint with the tool description above the slot. Reset destroys the child
 * and clears the tap handler.
 */
using UnityEngine;

[AddComponentMenu("FC/Views/Inventory Tool View")]
public class InventoryItemsView : MonoBehaviour
{
	public SpriteText itemName;
	public SpriteText itemCount;

	[HideInInspector]
	public GameObject itemView;

	public InventoryObjectInfo objectInfo;

	private Vector3 localViewPosition = new Vector3(0, 0, -0.4f);

	public void Reset()
	{
		itemName.Text = string.Empty;
		itemCount.Text = string.Empty;
		
		if (itemView)
		{
			Object.Destroy(itemView);
			itemView = null;
		}
		
		objectInfo = null;
		GetComponent<TapReceiver>().tapAction = null;
	}

	public void Init(InventoryObjectInfo info)
	{
		Reset();
		
		objectInfo = info;
		
		this.itemName.Text = info.getNameLoc();

		// GS.Player is read here without a check, so a player must exist before Init runs.
		this.itemCount.Text = GS.Player.GetItemsCount(info.PrefabId).ToString();
		
		itemView = CreateItemView();
		GetComponent<TapReceiver>().tapAction = Tap;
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
			string desc = objectInfo.getToolDescriptionLoc();
			HintWindow.Show(objectInfo.getNameLoc(), desc, pos1);
		}
	}

	private GameObject CreateItemView()
	{
		if (objectInfo != null)
		{
			GameObject prefab = objectInfo.GetGamePrefab();
			GameObject viewObj = Instantiate(prefab) as GameObject;
			viewObj.transform.parent = transform;
			viewObj.GetComponent<SpriteBase>().setMaxSize(128);
			
			viewObj.transform.localPosition = localViewPosition;
			viewObj.transform.localScale = Vector3.one;

			return viewObj;
		}

		return null;
	}
}

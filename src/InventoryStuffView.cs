/*
 * Shows one inventory item as name text, count text and an icon object. A tap on it opens a hint
 * window with the item's name and description.
 */
using UnityEngine;
using Framework;

[RequireComponent(typeof(TapReceiver))]
[AddComponentMenu("FC/GEN/Inventory Stuff View")]
public class InventoryStuffView : MonoBehaviour
{
	public Vector3 localViewPosition;
	public SpriteText nameText;
	public SpriteText countText;
	
	private GameObject view;
	private PlayerStuffItem item;
	
	/// <summary>
	/// Clears everything initWithItem set, so a slot with no item shows nothing and ignores taps.
	/// </summary>
	public void resetView()
	{
		nameText.Text = string.Empty;
		countText.Text = string.Empty;
		if(view)
		{
			Destroy(view);
			view = null;
		}
		
		this.SetTapAction(null);
		
		item = null;
	}
	
	public void initWithItem(PlayerStuffItem item)
	{
		this.item = item;
		nameText.Text = item.getData().getName();
		countText.Text = item.getCount().ToString();
		
		createView();
		
		this.SetTapAction(onTouch);
	}
	
	private void createView()
	{
		// The icon becomes a child of this slot at localViewPosition, with unit scale and a size
		// limit of 128.
		view = Utility.CreateObject(item.getData().getIconPrefab());
		view.transform.parent = transform;
		view.transform.localPosition = localViewPosition;
		view.transform.localScale = Vector3.one;
		
		view.GetComponent<SpriteBase>().setMaxSize(128f);
	}
	
	private void onTouch(Vector2 pos)
	{
		// The tap counts only if the object under it has this object's name, an item is set, and
		// no modal dialog is open.
		if(Utility.MCObjName(pos) == name && item != null && !Utility.ExistModalDialog)
		{
			float x = transform.position.x;
			// The hint is placed above the slot. For example, y = 100 and a sprite height of 60
			// give 100 + 30 + 89 = 219.
			float y = transform.position.y + GetComponent<SpriteBase>().height * 0.5f + 89f;
			float z = -50;
			Vector3 showPos = new Vector3(x, y, z);
			
			HintWindow.Show(item.getData().getName(), item.getData().getDescription(), showPos);
		}
	}
	
	/// <summary>
	/// In the editor, a red sphere marks where the icon will appear.
	/// </summary>
	private void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(transform.TransformPoint(localViewPosition), 3f);
	}
}

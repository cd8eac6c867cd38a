/*
 * Displays the item being gifted: its localized name and a grey-tinted, 180 by 180 copy of its
 * game prefab placed at a fixed local offset. Setup calls Reset first, so calling it again
 * replaces the image instead of stacking a second one.
 */
using Framework;
using UnityEngine;

/// <summary>
/// Friend gift collection item view.
/// </summary>
[AddComponentMenu("MM/Friends/Friend Gift Collection Item View")]
public class FriendGiftCollectionItemView : MonoBehaviour
{
	public SpriteText collectionItemName = null;
	[HideInInspector]
	public GameObject collectionItemImage = null;
	
	private InventoryObjectInfo inventoryObjectInfo = null;
	
	/// <summary>
	/// Local offset of the spawned image; Setup applies it after parenting, so it is relative to
	/// this view's transform.
	/// </summary>
	Vector3 localPositionOfImage = new Vector3(353f, 53f, -1.6f);
	
	/// <summary>
	/// Resets this item.
	/// </summary>
	public void Reset()
	{
		if(collectionItemName)
		{
			collectionItemName.Text = string.Empty;
		}
		
		if(collectionItemImage)
		{
			Destroy(collectionItemImage);
		}
	}
	
	/// <summary>
	/// Setup the specified inventoryCollectionItem.
	/// </summary>
	/// <param name='inventoryObjectInfo'>
	/// Inventory collection item.
	/// </param>
	public void Setup(InventoryObjectInfo inventoryObjectInfo)
	{
		this.inventoryObjectInfo = inventoryObjectInfo;
		
		Reset();

		collectionItemName.Text = inventoryObjectInfo.getNameLoc();

		GameObject wGamePrefab = inventoryObjectInfo.GetGamePrefab();

		collectionItemImage = Instantiate(wGamePrefab) as GameObject;
		collectionItemImage.transform.parent = transform;
		// Halving the RGB of _Color darkens the sprite to half brightness while keeping full
		// opacity.
		collectionItemImage.renderer.material.SetColor("_Color",new Color(0.5f, 0.5f, 0.5f, 1f));
		
		collectionItemImage.GetComponent<SpriteBase>().SetSize(180, 180);
		
		collectionItemImage.transform.localPosition = localPositionOfImage;
	}
}

/*
 * Tells the player that a friend sent a gift and, on OK, drops the gifted items into the scene.
 * Setup raises the modal and active dialog flags, builds the message from the item's localized
 * name and shows its preview. OkButton spawns one tappable collection object per gifted count,
 * clears both flags and destroys the dialog.
 */
using UnityEngine;
using Framework;

public class NotifyGiftDialog : MonoBehaviour 
{
	public UIButton okButton;
	public SpriteText messageText;
	
	private UserInfo.GiftInfo giftInfo;
	
	public Vector3 localViewPosition = new Vector3(0f, 0f, -0.2f);
	
	public void Setup(UserInfo.GiftInfo giftInfo)
	{
		
		this.giftInfo = giftInfo;
		Utility.SetModalDialog();
		Utility.SetActiveDialog();
		
		messageText.Text = Localizator.getText("static_you_receive_text") + " " + GS.resourceParser.GetObjectInfoForPrefabId(giftInfo.prefabId).getNameLoc() + " " + Localizator.getText("from_friend_text");
		createView(giftInfo);
		
		okButton.SetValueChangedDelegate(OkButton);
	}
	
	private void OkButton(IUIObject btn)
	{
		for (int i=0; i<giftInfo.count; ++i)
		{
			InventoryObjectInfo wInventoryObjectInfo = GS.resourceParser.GetObjectInfoForPrefabId(giftInfo.prefabId);
			
			GameObject go = Instantiate(wInventoryObjectInfo.GetGamePrefab(),transform.position,Quaternion.identity) as GameObject;
			CollectionObject collObject = go.AddComponent<CollectionObject>();
			BoxCollider collider = go.AddComponent<BoxCollider>();
			SpriteBase wSpriteBase = go.GetComponent<SpriteBase>();
			// The collider is twice the sprite's width and height with zero depth, so the tap area
			// is double the sprite.
			collider.size = new Vector3(wSpriteBase.width*2, wSpriteBase.height *2, 0);
			go.AddComponent<TapReceiver>();
			go.renderer.material.SetColor("_Color",new Color(0.5f, 0.5f, 0.5f, 1f));
			collObject.StartObject(wInventoryObjectInfo);
		}
		Utility.DisableModalDialog();
		Utility.DisableActiveDialog();
		Destroy(gameObject);
	}
	
	private void createView(UserInfo.GiftInfo info)
	{
		// If no prefab exists under Items for this id, no preview is shown and the dialog still
		// works.
		var path = "Items/" + info.prefabId;
		var resPrefab = (GameObject) Resources.Load(path,typeof(GameObject));
		
		if(resPrefab)
		{
			GameObject wPrefabInstance = (GameObject)Instantiate(resPrefab);
			
			wPrefabInstance.transform.parent = transform;
			wPrefabInstance.transform.localPosition = localViewPosition;
			wPrefabInstance.transform.localScale = Vector3.one;
		}
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(transform.TransformPoint(localViewPosition), 3f);
	}
}

/*
 * Listens for taps on its GameObject. When a tap lands on this object, it opens a HintWindow with
 * the item's localized name and bonus description, placed left of and below the sprite.
 */
using UnityEngine;
using Framework;

public class BonusHint : MonoBehaviour
{
	public InventoryObjectInfo mObjectInfo = null;
	
	void Awake()
	{
		gameObject.GetComponent<TapReceiver>().SetTapAction(new TapAction(onHint));		
	}
	
	private void onHint(Vector2 position)
	{
		// The hit test compares GameObject names, so a different object with the same name also
		// passes.
		if (U.MainCameraHitName(position) == name)
		{			
			if(mObjectInfo != null && !Utility.ExistModalDialog)
			{	
				float x = 0;
				// HD screens use twice the horizontal offset. For a sprite 20 wide at x 100, the
				// hint goes to x 0 on HD and x 50 otherwise.
				if(DeviceManager.isScreenHD())
				{
					x = transform.position.x - gameObject.GetComponent<SpriteBase>().width*5;
				}
				else
				{
					x = transform.position.x - gameObject.GetComponent<SpriteBase>().width*2.5f;
				}
			
				float y = transform.position.y - gameObject.GetComponent<SpriteBase>().height;
				float z = -50;
			
				Vector3 pos = new Vector3( x, y, z );
			
				string desc = mObjectInfo.getBonusDescriptionLoc();
			
				HintWindow.Show(mObjectInfo.getNameLoc(), mObjectInfo.getBonusDescriptionLoc(), pos);
			}
		}
	}

}

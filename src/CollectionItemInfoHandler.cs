/*
 * When this icon is tapped and no modal dialog is open, shows a hint with the localized name of
 * the CollectableObject on the parent.
 */
using UnityEngine;

public class CollectionItemInfoHandler : MonoBehaviour
{
    private TapReceiver mTapReceiver;
    
    private void OnEnable()
    {
        mTapReceiver = GetComponent<TapReceiver>();
        mTapReceiver.SetTapHandler(TapHandler);
    }

    private void TapHandler(Vector2 pos)
    {
        if (Utility.MCObjName(pos) == name && !Utility.ExistModalDialog)
		{
            CollectableObject colObj = transform.parent.GetComponent<CollectableObject>();
			if (colObj != null)
			{
				InventoryObjectInfo info = colObj.GetObjectInfo();
				if (info != null)
				{
					float x = transform.position.x;
					float iconSize = GetComponent<SpriteBase>().width;
					// Places the hint above the icon's center by half of 178 plus the icon width.
					// For example, a width of 64 gives (178 + 64) * 0.5 = 121 units.
					float y = transform.position.y + (178f + iconSize) * 0.5f;
					float z = -50;
					Vector3 pos3D = new Vector3(x, y, z);
					HintWindow.Show(info.getNameLoc(), string.Empty, pos3D);
				}
			}
        }
    }
}

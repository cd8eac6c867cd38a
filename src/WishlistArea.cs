using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's own wish list (at most five items), shown in the social window and beside the
/// collections: one image per wish, each with a button that takes the wish off the list.
/// </summary>
[AddComponentMenu("MM/Wishlist/Wishlist Area")]
public class WishlistArea : MonoBehaviour
{
	//settings
	public SingleWishView[] wishViews = new SingleWishView[0];
	/// <summary>
	/// One per wish view, in the same order.
	/// </summary>
	public UIButton[] removeButtons = new UIButton[0];

	private List<string> mShownWishes = new List<string>();

	/// <summary>
	/// Shows the wish list as it is now; views past its end are emptied. Without a player every
	/// view is empty.
	/// </summary>
	public void LoadPage()
	{
		mShownWishes.Clear();
		List<string> wishList = GS.Player != null ? GS.Player.WishList : new List<string>();

		for(int i = 0; i < wishViews.Length; i++)
		{
			Reset(i);
			if(i >= wishList.Count)
				continue;

			string itemId = wishList[i];
			mShownWishes.Add(itemId);

			InventoryObjectInfo objectInfo = GS.resourceParser.GetObjectInfoForPrefabId(itemId);
			GameObject prefab = objectInfo != null ? objectInfo.GetGamePrefab() : null;
			if(prefab)
			{
				GameObject image = Instantiate(prefab) as GameObject;
				image.transform.parent = wishViews[i].transform;
				image.transform.localScale = Vector3.one;
				image.transform.localPosition = wishViews[i].localPositionOfWishImage;
				// Tinted grey to half brightness, as the friends' wish lists show them.
				if(image.renderer)
					image.renderer.material.SetColor("_Color", new Color(0.5f, 0.5f, 0.5f, 1f));
				wishViews[i].wishImage = image;
			}

			if(i < removeButtons.Length && removeButtons[i])
			{
				int index = i;
				removeButtons[i].SetValueChangedDelegate(delegate(IUIObject btn) { RemoveWish(index); });
			}
		}
	}

	void Reset(int i)
	{
		if(wishViews[i].wishImage)
		{
			Destroy(wishViews[i].wishImage);
			wishViews[i].wishImage = null;
		}
		if(i < removeButtons.Length && removeButtons[i])
		{
			removeButtons[i].SetValueChangedDelegate(null);
		}
	}

	/// <summary>
	/// Removing also sends the new list to the server (UserInfo.RemoveWish) and saves it locally.
	/// </summary>
	void RemoveWish(int index)
	{
		if(Utility.ExistModalDialog || GS.Player == null || index >= mShownWishes.Count)
			return;
		GS.Player.RemoveWish(mShownWishes[index]);
		LocalSaver.save();
		LoadPage();
	}
}

using System;

using UnityEngine;

[AddComponentMenu("FC/Handlers/Wishlist Received handler")]
public class WishlistReceivedHandler : BaseHandler<Action<WishlistData>>
{
	/// <summary>
	/// data is null when the wish list request failed.
	/// </summary>
	public void onWishlistReceived(WishlistData data)
	{
		if (mAction != null)
			mAction(data);
	}
}

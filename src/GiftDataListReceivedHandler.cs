/*
 * Receives the gift list that DbHandler parses and passes it to the registered action, if one is
 * set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("FC/Handlers/Gift Data List Received Handler")]
public class GiftDataListReceivedHandler : BaseHandler<Action<List<GiftData>>>
{
	public void onDataListReceived(List<GiftData> giftDataList)
	{
		if (mAction != null)
			mAction(giftDataList);
	}
}

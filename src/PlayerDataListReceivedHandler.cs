/*
 * Receives the player list that DbHandler.readPlayersCor builds and forwards it to the registered
 * action, if any.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("FC/Handlers/Player Data List Received Handler ")]
public class PlayerDataListReceivedHandler : BaseHandler<Action<List<PlayerData>>>
{
	public void onPlayerDataListReceived(List<PlayerData> playerDataList)
	{
		if (mAction != null)
			mAction(playerDataList);
	}
}

/*
 * Forwards the PlayerData from DbHandler.readPlayerCor, which may be null, to the registered
 * action.
 */
using System;

using UnityEngine;

public class PlayerDataReceivedHandler : BaseHandler<Action<PlayerData>>
{
	public void onPlayerDataReceived(PlayerData data)
	{
		if(mAction != null)
		{
			mAction(data);
		}
	}
}

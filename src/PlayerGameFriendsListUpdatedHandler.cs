/*
 * Passes the updated list of friend UserInfo entries to the action registered with RegisterAction,
 * when one exists.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("FC/Handlers/PlayerGameFriendsListUpdatedHandler")]
public class PlayerGameFriendsListUpdatedHandler : BaseHandler<PlayerGameFriendsListUpdatedAction>
{
	public void OnPlayerGameFriendsListUpdated(List<UserInfo> pGameFriendsList)
	{
		if (mAction != null)
			mAction(pGameFriendsList);
	}
}

/*
 * Passes the old and new level to the action set through RegisterAction; without an action the
 * call does nothing.
 */
using UnityEngine;

/// <summary>
/// Player level changed handler.
/// </summary>
[AddComponentMenu("FC/Handlers/PlayerLevelChangedHandler")]
public class PlayerLevelChangedHandler : BaseHandler<PlayerLevelChangedAction>
{
	public void OnPlayerLevelChanged(int pOldLevel, int pNewLevel)
	{
		if (mAction != null)
			mAction(pOldLevel, pNewLevel);
	}
}

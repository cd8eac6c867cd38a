/*
 * Forwards old experience, new experience and the amount added to the action set through
 * RegisterAction, if one is set.
 */
using UnityEngine;

/// <summary>
/// Player exp changed handler.
/// </summary>
[AddComponentMenu("FC/Handlers/PlayerExpChangedHandler")]
public class PlayerExpChangedHandler : BaseHandler<PlayerExpChangedAction>
{
	public void OnPlayerExpChanged(int pOldExp, int pNewExp, int pExpAdded)
	{
		if (mAction != null)
			mAction(pOldExp, pNewExp, pExpAdded);
	}
}

/*
 * Forwards old gold, new gold and the gold added, in that order, to the registered action if one
 * is set.
 */
using UnityEngine;

/// <summary>
/// Player gold changed handler.
/// </summary>
[AddComponentMenu("FC/Handlers/PlayerGoldChangedHandler")]
public class PlayerGoldChangedHandler : BaseHandler<PlayerGoldChangedAction>
{
	public void OnPlayerGoldChanged(int pOldGold, int pNewGold, int pGoldAdded)
	{
		if (mAction != null)
			mAction(pOldGold, pNewGold, pGoldAdded);
	}
}

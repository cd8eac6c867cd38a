/*
 * Passes old energy, new energy and the amount added, in that order, to the registered action;
 * nothing happens when none is set.
 */
using UnityEngine;

/// <summary>
/// Player energy changed handler.
/// </summary>
[AddComponentMenu("FC/Handlers/PlayerEnergyChangedHandler")]
public class PlayerEnergyChangedHandler : BaseHandler<PlayerEnergyChangedAction>
{
	public void OnPlayerEnergyChanged(int pOldEnergy, int pNewEnergy, int pEnergyAdded)
	{
		if (mAction != null)
			mAction(pOldEnergy, pNewEnergy, pEnergyAdded);
	}
}

using UnityEngine;

/// <summary> 
/// Player max energy changed handler.
/// </summary>
[AddComponentMenu("FC/Handlers/PlayerMaxEnergyChangedHandler")]
public class PlayerMaxEnergyChangedHandler : BaseHandler<PlayerMaxEnergyChangedAction>
{
	/// <summary>
	/// Only the new maximum is passed; dropped when no action is registered.
	/// </summary>
	public void OnPlayerMaxEnergyChanged(int pMaxEnergy)
	{
		if (mAction != null)
			mAction(pMaxEnergy);
	}
}

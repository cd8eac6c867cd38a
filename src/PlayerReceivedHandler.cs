/*
 * Runs the parameterless registered action, if any; EnergyTimer registers one that calls
 * StartTimer.
 */
using UnityEngine;

/// <summary>
/// Player received handler.
/// </summary>
[AddComponentMenu("FC/Handlers/PlayerReceivedHandler")]
public class PlayerReceivedHandler : BaseHandler<PlayerReceivedAction>
{
	public void OnPlayerReceived()
	{
		if (mAction != null)
			mAction();
	}
}

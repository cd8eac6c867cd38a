/*
 * Passes the SearchObjectInfo of a finished particle flight to the action set by RegisterAction,
 * if one is set.
 */
using UnityEngine;

/// <summary>
/// Fly particles completed handler.
/// </summary>
[AddComponentMenu("FC/Handlers/FlyParticlesCompletedHandler")]
public class FlyParticlesCompletedHandler : BaseHandler<FlyParticlesCompletedAction>
{
	#region Methods

	public void OnFlyParticlesCompleted(SearchObjectInfo pSearchObjectInfo)
	{
		if (mAction != null)
			mAction(pSearchObjectInfo);
	}

	#endregion
}

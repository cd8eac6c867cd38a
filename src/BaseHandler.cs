using System;
using UnityEngine;

/// <summary>
/// Base class for all handlers.
/// </summary>
[AddComponentMenu("FC/Handlers/BaseHandler")]
public class BaseHandler<T> : MonoBehaviour
{
	#region Fields

	protected T mAction;

	#endregion

	#region Methods

	/// <summary>
	/// Called by creator of a handler.
	/// </summary>
	/// <param name='pAction'>
	/// Delegate/action which will be triggered when the specific event is trigered.
	/// </param>
	public void RegisterAction(T pAction)
	{
		// Holds one action only; registering again replaces the previous one rather than adding to
		// it.
		mAction = pAction;
	}

	#endregion
}

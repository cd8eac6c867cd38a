using UnityEngine;
using System;

/// <summary>
/// Indexed event handler.
/// </summary>
[AddComponentMenu("FC/Handlers/Indexed Event Handler")]
public class IndexedEventHandler : BaseHandler<Action<int>>
{
	#region Methods

	/// <summary>
	/// Called when the event is occured.
	/// </summary>
	public void OnIndexedEventOccur (int index)
	{
		// The index is passed through unchanged; with no registered action the event is dropped.
		if (mAction != null)
			mAction (index);
	}

	#endregion
}

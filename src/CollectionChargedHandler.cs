/*
 * Passes a charged Collection to the action set through RegisterAction; nothing happens if none is
 * set.
 */
using UnityEngine;

[AddComponentMenu("FC/Handlers/CollectionChargedHandler")]
public class CollectionChargedHandler : BaseHandler<CollectionChanrgedAction>
{
	#region Methods

	public void OnCollectionCharged(Collection pCollection)
	{
		if (mAction != null)
			mAction(pCollection);
	}

	#endregion
}

/*
 * Forwards the found-item count and the total item count to the registered action when one is set.
 */
using UnityEngine;

public class NumberFoundedItemsChangedHandler : BaseHandler<NumberFoundedItemsChangedAction>
{
	#region Methods

	public void OnNumberFoundedItemsChanged(int pNumberFoundedItems, int pTotalItems)
	{
		if (mAction != null)
			mAction(pNumberFoundedItems, pTotalItems);
	}

	#endregion
}

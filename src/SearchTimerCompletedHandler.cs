/*
 * Fires the stored callback when the search timer completes; without a callback the call does
 * nothing.
 */
using UnityEngine;

[AddComponentMenu("FC/Handlers/SearchTimerCompletedHandler")]
public class SearchTimerCompletedHandler : BaseHandler<SearchTimerCompletedAction>
{
	public void OnSearchTimerCompleted()
	{
		if(mAction!=null)
		{
			mAction();
		}
	}
}

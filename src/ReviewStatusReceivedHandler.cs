/*
 * Passes the received review status to the stored Action<int>, and skips the call when none is
 * set.
 */
using System;
using UnityEngine;

[AddComponentMenu("FC/Handlers/ReviewStatusReceivedHandler")]
public class ReviewStatusReceivedHandler : BaseHandler<Action<int>>
{
	public void OnReviewStatusReceived(int status)
	{
		if(mAction!=null)
		{
			mAction(status);
		}
	}
}

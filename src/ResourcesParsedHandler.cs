/*
 * Calls the stored callback when resources are parsed; without a callback nothing happens.
 */
using UnityEngine;

public class ResourcesParsedHandler : BaseHandler<ResourcesParsedAction>
{
	public void OnResourcesParsed()
	{
		if(mAction!=null)
		{
			mAction();
		}
	}
}

/*
 * Passes a received MAC address string to the registered action, if there is one.
 */
using UnityEngine;

public class MacReceivedHandler : BaseHandler<MacAddressReceivedAction>
{
	#region Methods

	public void OnMacAddressReceived(string pMacAddress)
	{
		if (mAction != null)
			mAction(pMacAddress);
	}

	#endregion
}

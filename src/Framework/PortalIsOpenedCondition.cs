/*
 * Condition that holds when GameState.getPortalOpened() equals the stored value, so passing false
 * tests that the portal is not open.
 */
using UnityEngine;

namespace Framework {
public class PortalIsOpenedCondition:Condition {
	private bool isOpened;
	
	public PortalIsOpenedCondition(bool val) {
		isOpened = val;
	}
	
	public override bool verify() {
		if (GameState.getPortalOpened() == isOpened) {
			return true;
		}
		return false;
	}
	
	public override string ToString() {
		return string.Format("portal opened: {0}",isOpened);
	}

	public bool getOpened() {
		return isOpened;
	}
}
}

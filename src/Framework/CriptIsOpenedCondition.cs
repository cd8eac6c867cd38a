/*
 * Condition that holds when GameState.getCriptOpened() equals the stored value, so passing false
 * tests that it is not open.
 */
using UnityEngine;

namespace Framework {
public class CriptIsOpenedCondition:Condition {
	private bool isOpened;
	
	public CriptIsOpenedCondition(bool val) {
		isOpened = val;
	}
	
	public override bool verify() {
		if (GameState.getCriptOpened() == isOpened) {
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

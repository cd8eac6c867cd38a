// Stand-in for the sprite UI kit: a tab, a radio button that shows its panel when it is turned on
// (through panelManager when it has one) and dismisses it when another tab of its group is chosen.
using UnityEngine;

public class UIPanelTab : UIRadioBtn
{
	public UIPanelManager panelManager;
	public UIPanelBase panel;

	protected override void OnValueSet(bool value)
	{
		if (!panel) return;
		if (value)
		{
			if (panelManager) panelManager.BringIn(panel);
			else panel.StartTransition(UIPanelManager.SHOW_MODE.BringInForward);
		}
		else if (!panelManager)
		{
			panel.StartTransition(UIPanelManager.SHOW_MODE.DismissForward);
		}
	}
}

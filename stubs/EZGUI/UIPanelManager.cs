// Stand-in for the sprite UI kit: the manager of a set of panels, which shows one at a time.
using UnityEngine;

public class UIPanelManager : MonoBehaviour
{
	public enum SHOW_MODE { BringInForward, BringInBack, DismissForward, DismissBack }

	UIPanelBase m_CurrentPanel;

	/// <summary>Dismisses the panel shown now and brings the given one in.</summary>
	public void BringIn(UIPanelBase panel)
	{
		if (panel == m_CurrentPanel) return;
		Dismiss();
		m_CurrentPanel = panel;
		panel.StartTransition(SHOW_MODE.BringInForward);
	}

	/// <summary>Dismisses the panel shown now; none is shown after.</summary>
	public void Dismiss()
	{
		if (m_CurrentPanel) m_CurrentPanel.StartTransition(SHOW_MODE.DismissForward);
		m_CurrentPanel = null;
	}
}

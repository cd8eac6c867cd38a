// Stand-in for the sprite UI kit: a push button. It keeps its control state; Press (the touch
// device's part) calls its delegate and its target method when it is enabled.
using UnityEngine;

public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }

	protected CONTROL_STATE m_ControlState = CONTROL_STATE.NORMAL;
	int m_StateIndex;

	public CONTROL_STATE controlState
	{
		get { return m_ControlState; }
	}

	public override bool controlIsEnabled
	{
		get { return m_ControlIsEnabled; }
		set { SetControlState(value ? CONTROL_STATE.NORMAL : CONTROL_STATE.DISABLED); }
	}

	/// <summary>DISABLED turns the button off; any other state turns it on.</summary>
	public void SetControlState(CONTROL_STATE s)
	{
		m_ControlState = s;
		m_ControlIsEnabled = s != CONTROL_STATE.DISABLED;
		SetState((int)s);
	}

	/// <summary>Shows the button's look number index; its enabled flag stays as it is.</summary>
	public void SetState(int index)
	{
		m_StateIndex = index;
	}

	/// <summary>A tap on the button: calls the delegate, then the target method.</summary>
	public virtual void Press()
	{
		if (!CanBePressed) return;
		CallValueChanged();
		InvokeTargetMethod();
	}
}

// Stand-in for the sprite UI kit: a button that steps through named states, one state per press.
using UnityEngine;

public class UIStateToggleBtn : AutoSpriteControlBase
{
	public string[] stateNames = { "Released", "Pressed" };

	[SerializeField]
	int m_CurState;

	public string StateName
	{
		get { return stateNames[m_CurState]; }
	}

	/// <summary>Goes to the state of that name (an unknown name changes nothing).</summary>
	public void SetToggleState(string stateName)
	{
		int index = System.Array.IndexOf(stateNames, stateName);
		if (index >= 0) SetToggleState(index);
	}

	public void SetToggleState(int index)
	{
		if (index == m_CurState) return;
		m_CurState = index;
		CallValueChanged();
	}

	/// <summary>A tap on the button: it goes to its next state, after the last back to the first.</summary>
	public void Press()
	{
		if (!CanBePressed) return;
		SetToggleState((m_CurState + 1) % stateNames.Length);
		InvokeTargetMethod();
	}
}

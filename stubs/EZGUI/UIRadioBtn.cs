// Stand-in for the sprite UI kit: a radio button. Turning one on turns off the others of its group
// (the radio buttons beside it under the same parent with the same radioGroup); every change of
// value is reported to the button's delegate.
using UnityEngine;

public class UIRadioBtn : AutoSpriteControlBase
{
	public int radioGroup;

	[SerializeField]
	protected bool m_Value;

	public bool Value
	{
		get { return m_Value; }
		set
		{
			if (m_Value == value) return;
			if (value) TurnOffOthersInGroup();
			m_Value = value;
			OnValueSet(value);
			CallValueChanged();
		}
	}

	/// <summary>What the control does besides keeping the value; a tab shows or dismisses its panel.</summary>
	protected virtual void OnValueSet(bool value)
	{
	}

	/// <summary>A tap on the button: it turns on (a radio button is never turned off by a tap).</summary>
	public void Press()
	{
		if (!CanBePressed) return;
		Value = true;
		InvokeTargetMethod();
	}

	void TurnOffOthersInGroup()
	{
		Transform parent = transform.parent;
		if (!parent) return;
		foreach (Transform sibling in parent)
			foreach (UIRadioBtn other in sibling.GetComponents<UIRadioBtn>())
				if (other != this && other.radioGroup == radioGroup) other.Value = false;
	}
}

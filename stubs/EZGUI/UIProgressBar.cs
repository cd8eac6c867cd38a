// Stand-in for the sprite UI kit: a progress bar, which keeps its value from 0 to 1.
using UnityEngine;

public class UIProgressBar : AutoSpriteControlBase
{
	[SerializeField]
	float m_Value;

	public float Value
	{
		get { return m_Value; }
		set { m_Value = Mathf.Clamp01(value); }
	}
}

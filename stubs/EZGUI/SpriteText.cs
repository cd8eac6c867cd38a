// Stand-in for the sprite UI kit: a text label. Nothing is drawn; it keeps its text, colour, size,
// alignment, anchor, width limit and line spacing, and measures its text from the character size.
using System;
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public enum Alignment_Type { Left, Center, Right }

	public enum Anchor_Pos
	{
		Upper_Left, Upper_Center, Upper_Right,
		Middle_Left, Middle_Center, Middle_Right,
		Lower_Left, Lower_Center, Lower_Right
	}

	// A glyph is taken as half as wide as the character size: the labels have no font here.
	const float GLYPH_WIDTH = 0.5f;

	public string text = "";
	public Color color = Color.white;
	public float characterSize = 1f;
	public float lineSpacing = 1.1f;
	public float maxWidth;
	public Alignment_Type alignment = Alignment_Type.Left;
	public Anchor_Pos anchor = Anchor_Pos.Upper_Left;

	bool m_Hidden;

	public string Text
	{
		get { return text; }
		set { text = value ?? ""; }
	}

	public Color Color
	{
		get { return color; }
	}

	public void SetColor(Color c)
	{
		color = c;
	}

	public void SetCharacterSize(float size)
	{
		characterSize = size;
	}

	public void SetAlignment(Alignment_Type a)
	{
		alignment = a;
	}

	/// <summary>Height of one line of text.</summary>
	public float BaseHeight
	{
		get { return characterSize; }
	}

	/// <summary>Width of the longest line, no wider than maxWidth when one is set.</summary>
	public float TotalWidth
	{
		get
		{
			int longest = 0;
			foreach (string line in text.Split('\n')) longest = Math.Max(longest, line.Length);
			float w = longest * characterSize * GLYPH_WIDTH;
			return maxWidth > 0 && w > maxWidth ? maxWidth : w;
		}
	}

	public void Hide(bool tf)
	{
		m_Hidden = tf;
	}

	public bool IsHidden()
	{
		return m_Hidden;
	}
}

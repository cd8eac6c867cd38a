// Stand-in for the sprite UI kit: the items of a scroll list, a button item (UIListItem) and an item
// holding other controls (UIListItemContainer). Each knows its place in its list.
using UnityEngine;

public class UIListItem : UIButton, IUIListObject
{
	int m_Index;

	public int Index
	{
		get { return m_Index; }
		set { m_Index = value; }
	}
}

public class UIListItemContainer : MonoBehaviour, IUIListObject
{
	public float width;
	public float height;

	int m_Index;
	object m_Data;

	public int Index
	{
		get { return m_Index; }
		set { m_Index = value; }
	}

	public object Data
	{
		get { return m_Data; }
		set { m_Data = value; }
	}

	public void SetSize(float w, float h)
	{
		width = w;
		height = h;
	}
}

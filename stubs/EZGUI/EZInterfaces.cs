// Stand-in for the sprite UI kit: the interfaces and the delegate its controls share.
using UnityEngine;

/// <summary>Called when a control's value changes or the control is pressed.</summary>
public delegate void EZValueChangedDelegate(IUIObject obj);

/// <summary>Anything that can carry a piece of the caller's data.</summary>
public interface IEZDragDrop
{
	object Data { get; set; }
}

/// <summary>A control: a button, a radio button, a toggle, a tab, a list item.</summary>
public interface IUIObject : IEZDragDrop
{
	GameObject gameObject { get; }
	Transform transform { get; }
	bool controlIsEnabled { get; set; }
}

/// <summary>An item of a UIScrollList; Index is its place in the list.</summary>
public interface IUIListObject : IEZDragDrop
{
	GameObject gameObject { get; }
	Transform transform { get; }
	int Index { get; set; }
	void SetSize(float width, float height);
}

// Stand-in for the sprite UI kit: a scroll list. It makes items from prefabs, keeps them in order as
// children of the list, numbers them (Index), lays them out one after another and removes them.
// Nothing scrolls on screen: the scroll position is kept from 0 (start) to 1 (end).
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
	public enum ORIENTATION { HORIZONTAL, VERTICAL }

	public ORIENTATION orientation = ORIENTATION.HORIZONTAL;
	/// <summary>Space between items, in the list's local units.</summary>
	public float itemSpacing;
	/// <summary>Whether a drag on the list scrolls it.</summary>
	public bool touchScroll = true;

	float m_ScrollPos;
	Runtime m_Runtime;

	// The items are not copied when the object is instantiated: a copy starts empty.
	sealed class Runtime
	{
		internal object owner;
		internal List<IUIListObject> items = new List<IUIListObject>();
	}

	List<IUIListObject> Items
	{
		get
		{
			if (m_Runtime == null || !ReferenceEquals(m_Runtime.owner, this)) m_Runtime = new Runtime { owner = this };
			return m_Runtime.items;
		}
	}

	public int Count
	{
		get { return Items.Count; }
	}

	/// <summary>
	/// Makes an item from the prefab and adds it at the end. An object with no list item on it gets
	/// a UIListItemContainer. No prefab gives no item (null).
	/// </summary>
	public IUIListObject CreateItem(GameObject prefab)
	{
		if (!prefab) return null;
		GameObject go = (GameObject)Instantiate(prefab);
		return AddItem(go);
	}

	/// <summary>Adds the object as the last item.</summary>
	public IUIListObject AddItem(GameObject itemGO)
	{
		IUIListObject item = itemGO.GetComponent(typeof(IUIListObject)) as IUIListObject;
		if (item == null) item = itemGO.AddComponent<UIListItemContainer>();
		itemGO.transform.SetParent(transform, false);
		Items.Add(item);
		PositionItems();
		return item;
	}

	/// <summary>The item at that place, or null when there is none.</summary>
	public IUIListObject GetItem(int index)
	{
		return index >= 0 && index < Items.Count ? Items[index] : null;
	}

	/// <summary>Takes the item out of the list; it is destroyed when asked, else left outside the list.</summary>
	public void RemoveItem(IUIListObject item, bool doDestroy)
	{
		if (item == null || !Items.Remove(item)) return;
		Release(item, doDestroy);
		PositionItems();
	}

	/// <summary>Takes every item out; they are destroyed when asked.</summary>
	public void ClearList(bool destroy)
	{
		List<IUIListObject> items = new List<IUIListObject>(Items);
		Items.Clear();
		foreach (IUIListObject item in items) Release(item, destroy);
		m_ScrollPos = 0;
	}

	/// <summary>Numbers the items from 0 and puts each after the one before it.</summary>
	public void PositionItems()
	{
		float offset = 0;
		for (int i = 0; i < Items.Count; i++)
		{
			IUIListObject item = Items[i];
			item.Index = i;
			if (!item.gameObject) continue;
			Vector3 local = item.transform.localPosition;
			if (orientation == ORIENTATION.HORIZONTAL) local.x = offset;
			else local.y = -offset;
			item.transform.localPosition = local;
			offset += Extent(item) + itemSpacing;
		}
	}

	public void RepositionItems()
	{
		PositionItems();
	}

	/// <summary>Scrolls to the position, from 0 (the start) to 1 (the end).</summary>
	public void ScrollListTo(float pos)
	{
		m_ScrollPos = Mathf.Clamp01(pos);
	}

	/// <summary>A drag would go on scrolling here; with no touches there is nothing to do.</summary>
	public void LateUpdate()
	{
	}

	float Extent(IUIListObject item)
	{
		float w = 0, h = 0;
		if (item is SpriteRoot sprite) { w = sprite.width; h = sprite.height; }
		else if (item is UIListItemContainer container) { w = container.width; h = container.height; }
		return orientation == ORIENTATION.HORIZONTAL ? w : h;
	}

	void Release(IUIListObject item, bool destroy)
	{
		GameObject go = item.gameObject;
		if (!go) return;
		if (destroy) Destroy(go);
		else go.transform.SetParent(null, true);
	}
}

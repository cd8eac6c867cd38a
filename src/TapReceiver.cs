/*
 * Forwards a tap position to one assignable callback. Nothing happens if none is set, and setting
 * a new one replaces the old.
 */
using UnityEngine;

[AddComponentMenu("MysteryManor/TapReceiver")]
public class TapReceiver: MonoBehaviour
{
	public TapAction tapAction;
	private int i;

	public void Click(Vector2 pos)
	{
		if(tapAction != null) tapAction(pos);
	}

	public void SetTapHandler(TapAction action)
	{
		tapAction = action;
	}
}

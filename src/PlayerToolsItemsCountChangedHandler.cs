using UnityEngine;

/// <summary>
/// Player tools items count changed handler.
/// </summary>
[AddComponentMenu("FC/Handlers/PlayerToolsItemsCountChangedHandler")]
public class PlayerToolsItemsCountChangedHandler : BaseHandler<PlayerToolsItemsCountChangedAction>
{
	/// <summary>
	/// Forwards the tool id with its count; dropped when no action is registered.
	/// </summary>
	public void OnPlayerToolsItemsCountChanged(string pToolId, int pCount)
	{
		if (mAction != null)
			mAction(pToolId, pCount);
	}
}

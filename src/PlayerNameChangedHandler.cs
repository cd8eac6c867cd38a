/*
 * Forwards the old and new player name, in that order, to the registered action when one has been
 * set.
 */
using UnityEngine;

/// <summary>
/// Player name changed handler.
/// </summary>
[AddComponentMenu("FC/Handlers/PlayerNameChangedHandler")]
public class PlayerNameChangedHandler : BaseHandler<PlayerNameChangedAction>
{
	public void OnPlayerNameChanged(string pOldName, string pNewName)
	{
		if (mAction != null)
			mAction(pOldName, pNewName);
	}
}

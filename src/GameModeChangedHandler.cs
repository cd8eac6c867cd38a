/*
 * Forwards the old and new GameMode, in that order, to the action registered through
 * RegisterAction; with none registered the call does nothing.
 */
using UnityEngine;

/// <summary>
/// Game mode changed handler.
/// </summary>
[AddComponentMenu("FC/Handlers/GameModeChangedHandler")]
public class GameModeChangedHandler : BaseHandler<GameModeChangedAction>
{
	#region Methods

	public void OnGameModeChanged(GameMode pOldGameMode, GameMode pNewGameMode)
	{
		if (mAction != null)
			mAction(pOldGameMode, pNewGameMode);
	}

	#endregion
}

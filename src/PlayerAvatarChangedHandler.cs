/*
 * Passes the new avatar texture to the action set through RegisterAction; without one, the call is
 * ignored.
 */
using UnityEngine;

/// <summary>
/// Player avatar changed handler.
/// </summary>
[AddComponentMenu("FC/Handlers/PlayerAvatarChangedHandler")]
public class PlayerAvatarChangedHandler : BaseHandler<PlayerAvatarChangedAction>
{
	public void OnPlayerAvatarChanged(Texture2D pTexture)
	{
		if (mAction != null)
			mAction(pTexture);
	}
}

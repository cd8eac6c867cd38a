using UnityEngine;

/// <summary>
/// Db game info read handler.
/// </summary>
[AddComponentMenu("FC/Handlers/DbGameInfoReadedHandler")]
public class DbGameInfoReadedHandler : BaseHandler<DbGameInfoReadedAction>
{
	#region Methods

	/// <summary>
	/// Raised with no arguments; ignored until an action is registered.
	/// </summary>
	public void OnDbGameInfoReaded()
	{
		if (mAction != null)
			mAction();
	}

	#endregion
}

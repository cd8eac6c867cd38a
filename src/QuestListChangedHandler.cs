/*
 * Passes the running quests as PlayerQuestInfo entries, together with the QuestListChangedAction
 * that describes the change, to the registered action when one is set.
 */
using System.Collections.Generic;
using UnityEngine;

using Framework;
using static Framework.PlayerQuests;

[AddComponentMenu("FC/Handlers/QuestListChangedHandler")]
public class QuestListChangedHandler : BaseHandler<RunningQuestListChangedAction>
{
	public void OnQuestListChanged(List<PlayerQuestInfo> pQuestList, QuestListChangedAction pQuestAction)
	{
		if (mAction != null)
			mAction(pQuestList, pQuestAction);
	}
}

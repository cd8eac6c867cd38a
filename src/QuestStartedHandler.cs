/*
 * Forwards a started quest's id and QuestType to the registered action; the call is ignored when
 * none is set.
 */
using UnityEngine;
using System;

using Framework;

[AddComponentMenu("FC/Handlers/Quest Started handler")]
public class QuestStartedHandler : BaseHandler<Action<string, QuestType>> 
{
	public void onQuestStarted(string questId, QuestType questType)
	{
		if (mAction != null)
			mAction(questId, questType);
	}
}

/*
 * Forwards a completed quest's id and QuestType to the action registered with RegisterAction, if
 * one is set.
 */
using UnityEngine;
using System;

using Framework;

[AddComponentMenu("FC/Handlers/Quest Completed Handler")]
public class QuestCompletedHandler : BaseHandler<Action<string, QuestType>>
{
	public void onQuestCompleted(string questId, QuestType questType)
	{
		if (mAction != null)
			mAction(questId, questType);
	}
}

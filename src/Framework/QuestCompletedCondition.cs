/*
 * Condition that holds when PlayerQuestAPI reports the stored quest id as completed;
 * ConditionFactory saves it as quest_completed with a quest_id attribute.
 */
namespace Framework
{
	using UnityEngine;

	public class QuestCompletedCondition : Condition
	{
		private string quest_id;
		public QuestCompletedCondition(string quest_id)
		{
			this.quest_id = quest_id;
		}

		public	override	bool	verify()
		{
			return	PlayerQuestAPI.questIsCompleted(quest_id);
		}
		public string getQuestId() {
			return quest_id;
		}
		
		public override string ToString() {
			return string.Format("quest completed {0}",quest_id);
		}

	}
}

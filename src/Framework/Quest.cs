/*
 * Holds one quest's definition and lets the game test, display, reward and save it. A quest
 * carries its texts, an icon resource path, an owner string and a probability. It also holds lists
 * of start conditions, complete conditions and rewards, which the constructor stores by reference
 * without copying. Quests are built from XML by getFromXmlNode or, for the generic type, from
 * GenericQuestData by getQuestFromGenericData, and writeGenericQuestToXml writes the form that
 * getFromXmlNode reads back. At run time verifyToStart and verifyToComplete gate the quest,
 * processRewards fires each reward, and the owner and icon path choose the prefabs shown for it.
 */
using System;
using System.Xml;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Framework
{
	public class Quest
	{
		private string 				id;
		private string 				name;
		private string 				start_text;
		private string 				task_text;
		private string 				end_text;
		private string 				icon_path;
		private QuestType 			quest_type;
		private string 				game_time_mod;
		private string 				owner;
		/// <summary>
		/// A fraction derived from the whole percent passed to the constructor; getProb returns
		/// this fraction.
		/// </summary>
		private float                 prob;

		private List<Condition> 	start_conditions;
		private List<Condition> 	complete_conditions;
		private List<Reward> 		rewards;

		/// <summary>
		/// Cache that getIconPrefab fills on its first successful load.
		/// </summary>
		private GameObject icon_prefab;

		public Quest(string id, string name, string start_text, string task_text, string end_text, string icon_path, 
			QuestType quest_type, string game_time_mod, string owner, int iprob, List<Condition> start_conditions, List<Condition> complete_conditions, List<Reward> rewards)
		{
			this.id 					= id;
			this.name 					= name;
			this.start_text 			= start_text;
			this.end_text 				= end_text;
			this.task_text 				= task_text;
			this.icon_path 				= icon_path;
			this.quest_type 			= quest_type;
			this.game_time_mod 			= game_time_mod;
			this.owner 					= owner;
			// Converts percent to fraction: an iprob of 75 is stored as 0.75 and 100 as 1.0. The
			// float division keeps values from 1 to 99 from truncating to zero.
			this.prob 					= iprob / 100.0f;

			this.start_conditions 		= start_conditions;
			this.complete_conditions 	= complete_conditions;
			this.rewards 				= rewards;
		}



		/// <summary>
		/// A multi-line dump for logging; it walks all three lists, so none of them may be null.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine(string.Format("(id, name, icon_path, quest_type, game_time_mod, owner, prob) = ({0}, {1}, {2}, {3}, {4}, {5}, {6})", id, name, icon_path, quest_type, game_time_mod, owner, prob));
			sb.AppendLine(string.Format("start: {0}", start_text));
			sb.AppendLine(string.Format("task: {0}", task_text));
			sb.AppendLine(string.Format("end: {0}", end_text));
			sb.AppendLine("start conditions: ");
			foreach(Condition c in start_conditions)
			{
				sb.AppendLine(string.Format("    =>{0}", c));
			}
			sb.AppendLine("complete conditions: ");
			foreach(Condition c in complete_conditions)
			{
				sb.AppendLine(string.Format("     =>{0}", c));
			}
			sb.AppendLine("rewards: ");
			foreach(Reward r in rewards)
			{
				sb.AppendLine(string.Format("     =>{0}", r));
			}
			return sb.ToString();
		}

		public string getIconName()
		{
			// LastIndexOf returns -1 when there is no slash, so Substring(0) gives the whole path,
			// while "a/b/icon" gives "icon".
			int index = icon_path.LastIndexOf('/');
			return icon_path.Substring(index + 1);
		}

		/// <summary>
		/// Maps the owner string, compared exactly and case-sensitively, to that character's info
		/// panel prefab from PrefabsHolder. An owner not in the chain logs an error and returns
		/// null, so callers must handle null. The owner list must stay in step with
		/// getRewardPanelPrefab.
		/// </summary>
		public GameObject getInfoPanelPrefab()
		{
			if (owner == "Richard")
			{
				
				return PrefabsHolder.GetRichardPrefab();
			}
			else if(owner == "Emma")
			{
				return PrefabsHolder.GetEmmaPrefab();
			}
			else if(owner == "LHildegard")
			{
				return PrefabsHolder.GetLHildegardPrefab();
			}
			else if(owner == "AHildegard")
			{
				return PrefabsHolder.GetAHildegardPrefab();
			}
			else if(owner == "Hacklberry")
			{
				return PrefabsHolder.GetHacklberryPrefab();
			}
			else if(owner == "Librarian")
			{
				return PrefabsHolder.GetLibrarianPrefab();
			}
			else if(owner == "James")
			{
				return PrefabsHolder.GetJamesPrefab();
			}
            else if (owner == "Sheila")
            {
                return PrefabsHolder.getSheilaPrefab();
            }
            else if (owner == "Endy")
            {
                return PrefabsHolder.getEndyPrefab();
            }
            else if (owner == "DMaster")
            {
                return PrefabsHolder.getDMasterPrefab();
            }
            else if (owner == "Agarr")
            {
                return PrefabsHolder.getAgarrPrefab();
            }
            else if (owner == "Lori")
            {
                return PrefabsHolder.getLoriPrefab();
            }
            else
			{
				Debug.LogError(string.Format("Info prefab for owner {0} not founded", owner));
				return null;
			}


		}

		/// <summary>
		/// Uses the same owner mapping as getInfoPanelPrefab but returns the Taken variant of each
		/// prefab, with the same logged error and null for an unknown owner.
		/// </summary>
		public GameObject getRewardPanelPrefab()
		{
			if (owner == "Richard")
			{
				
				return PrefabsHolder.GetRichardPrefabTaken();
			}
			else if(owner == "Emma")
			{
				return PrefabsHolder.GetEmmaPrefabTaken();
			}
			else if(owner == "LHildegard")
			{
				return PrefabsHolder.GetLHildegardPrefabTaken();
			}
			else if(owner == "AHildegard")
			{
				return PrefabsHolder.GetAHildegardPrefabTaken();
			}
			else if(owner == "Hacklberry")
			{
				return PrefabsHolder.GetHacklberryPrefabTaken();
			}
			else if(owner == "Librarian")
			{
				return PrefabsHolder.GetLibrarianPrefabTaken();
			}
			else if(owner == "James")
			{
				return PrefabsHolder.GetJamesPrefabTaken();
			}
            else if (owner == "Sheila")
            {
                return PrefabsHolder.getSheilaPrefabTaken();
            }
            else if (owner == "Endy")
            {
                return PrefabsHolder.getEndyPrefabTaken();
            }
            else if (owner == "DMaster")
            {
                return PrefabsHolder.getDMasterPrefabTaken();
            }
            else if (owner == "Agarr")
            {
                return PrefabsHolder.getAgarrPrefabTaken();
            }
            else if (owner == "Lori")
            {
                return PrefabsHolder.getLoriPrefabTaken();
            }
            else
			{
				Debug.LogError(string.Format("Rewarded prefab for owner {0} not founded", owner));
				return null;
			}
		}

		/// <summary>
		/// Spawns the quest's icon at position with no rotation. It makes sure the icon has a
		/// BoxCollider and a QuestObject even when the prefab lacks them, binds the QuestObject,
		/// and hands the icon to AnimationController. If the icon prefab cannot be loaded, the
		/// method only logs an error.
		/// </summary>
		public void emitQuestIcon(Vector3 position)
		{
			GameObject prefab = getIconPrefab();
			if(prefab)
			{
				GameObject icon = (GameObject) UnityEngine.Object.Instantiate(prefab, position, Quaternion.identity);


				BoxCollider collider = icon.GetComponent<BoxCollider>();
				if(!collider)
				{
					icon.AddComponent<BoxCollider>();
				}
				QuestObject icon_component = icon.GetComponent<QuestObject>();
				if(!icon_component)
				{
					icon_component = icon.AddComponent<QuestObject>();
				}

				if(icon_component)
				{
					// The QuestObject is bound to whatever PlayerQuestAPI holds under this id,
					// which is not necessarily this instance.
					icon_component.Setup(PlayerQuestAPI.getQuest(id));
				}

				AnimationController.Instance.animateQuestObject(icon);
			}
			else
			{
				Debug.LogError(string.Format(" Not founded object for quest is {0}", id));
			}
		}

		
		/// <summary>
		/// Returns the count of the first Silver reward, or 0 when there is none; any further
		/// Silver rewards are ignored. The cast holds because SilverReward is the only class that
		/// sets RewardType.Silver.
		/// </summary>
		public int getSilverRewardCount()
		{
			foreach(Reward r in rewards)
			{
				if(r.getRewardType() == RewardType.Silver)
				{
					return ((SilverReward) r).getCount();
				}
			}
			return 0;
		}

		/// <summary>
		/// Follows the same first-match rule as getSilverRewardCount, here for Exp rewards.
		/// </summary>
		public int getExpRewardCount()
		{
			foreach(Reward r in rewards)
			{
				if(r.getRewardType() == RewardType.Exp)
				{
					return ((ExpReward) r).getCount();
				}
			}
			return 0;
		}

		public GameObject getIconPrefab()
		{
			// This is Unity's object null check. A failed Resources.Load leaves the field null, so
			// the load is retried on every call until it succeeds.
			if(!icon_prefab)
			{
				icon_prefab = (GameObject) Resources.Load(icon_path, typeof(GameObject));
			}
			return icon_prefab;
		}

		public float getProb()
		{
			return prob;
		}

		public string getId()
		{
			return id;
		}
		public string getGameTimeMod()
		{
			return game_time_mod;
		}
		public QuestType getQuestType()
		{
			return quest_type;
		}

		public List<Condition> getCompleteConditions()
		{
			return complete_conditions;
		}


		/// <summary>
		/// Returns true only if every start condition verifies, and an empty list gives true.
		/// Evaluation stops at the first failing condition, so later conditions are not verified.
		/// </summary>
		public bool verifyToStart()
		{
			bool ret = true;
			foreach(Condition		c in start_conditions)
			{
				if(!c.verify())
				{
					ret = false;
					break;
				}
			}
			return ret;
		}



		/// <summary>
		/// Applies the same all-must-pass rule to the complete conditions.
		/// </summary>
		public bool verifyToComplete()
		{
			bool ret = true;
			foreach(Condition	c in complete_conditions)
			{
				if(!c.verify())
				{
					ret = false;
					break;
				}
			}
			return ret;
		}

		/// <summary>
		/// Calls process on each reward in list order.
		/// </summary>
		public void processRewards()
		{
			Debug.Log(rewards.Count);
			foreach(Reward reward in rewards)
			{
				reward.process();
			}
		}

		/// <summary>
		/// Generic quests store display-ready text, and their name comes from getNameLoc in
		/// getQuestFromGenericData. Other quest types store keys that Localizator resolves on every
		/// call. The three text getters below follow the same rule.
		/// </summary>
		public string getName()
		{
			if(quest_type == QuestType.generic)
			{
				return name;
			}
			else
			{
				return Localizator.getText(name);
			}
		}

		public string getStartText()
		{
			if(quest_type == QuestType.generic)
			{
				return start_text;
			}
			else
			{
				Debug.Log(" Quest Text = " + start_text);
				return Localizator.getText(start_text);
			}
		}

		public string getTaskText()
		{
			if(quest_type == QuestType.generic)
			{
				return task_text;
			}
			else
			{
				return Localizator.getText(task_text);
			}
		}

		public string getEndText()
		{
			if(quest_type == QuestType.generic)
			{
				return end_text;
			}
			else
			{
				return Localizator.getText(end_text);
			}
		}

		/// <summary>
		/// Returns the first MobKilledCountCondition among the complete conditions, or null when
		/// there is none.
		/// </summary>
		public MobKilledCountCondition getModKilledCountCompleteCondition()
		{
			foreach(Condition cond in complete_conditions)
			{
				if(cond is MobKilledCountCondition)
				{
					return (MobKilledCountCondition) cond;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns null when data is null or its generate() returns false, and the getGen getters
		/// are read only after a successful generate. Each call creates a new Guid id, so two
		/// generated quests never share an id. The probability arrives from GamePlay as a whole
		/// percent and is divided by 100 in the constructor.
		/// </summary>
		public static Quest getQuestFromGenericData(GenericQuestData data)
		{
			if(data != null && data.generate ())
			{
				InventoryObjectInfo objectInfo = GS.resourceParser.GetObjectInfoForPrefabId (data.getGenItemId ());
				return new Quest (
					   Guid.NewGuid ().ToString ()
					   , objectInfo.getNameLoc ()
					, data.getGenStartText ()
					, data.getGenTaskText ()
					, data.getGenEndText ()
					, data.getGenItemPath ()
					, QuestType.generic
					, data.getGameTimeMod ()
					, data.getGenOwner ()
					, GamePlay.getProbabilityForGenericquest ()
					, data.getGenStartConditions ()
					, data.getGenCompleteConditions ()
					, data.getGenRewards ()
				);
			}
			return null;
		}

		/// <summary>
		/// Writes prob as the whole percent that getFromXmlNode reads (0.75 becomes 75). The element
		/// names here must stay in step with getFromXmlNode.
		/// </summary>
		public static void writeGenericQuestToXml(XmlWriter writer, Quest quest)
		{
			writer.WriteStartElement("quest");
				writer.WriteAttributeString("id", quest.id);
				writer.WriteAttributeString("type", quest.quest_type.ToString());
				writer.WriteAttributeString("icon_path", quest.icon_path);
				writer.WriteAttributeString("game_time_mod", quest.game_time_mod);
				writer.WriteAttributeString("quest_owner", quest.owner);
				writer.WriteAttributeString("prob", ((int)Math.Round(quest.prob * 100)).ToString());
				writer.WriteElementString("name", quest.name);
				writer.WriteElementString("start_text", quest.start_text);
				writer.WriteElementString("task_text", quest.task_text);
				writer.WriteElementString("end_text", quest.end_text);
				writer.WriteStartElement("start_conditions");
					foreach(Condition cond in quest.start_conditions)
					{
						ConditionFactory.writeConditionToXml(writer, cond);
					}
				writer.WriteEndElement();
				writer.WriteStartElement("complete_conditions");
					foreach(Condition cond in quest.complete_conditions)
					{
						ConditionFactory.writeConditionToXml(writer, cond);
					}
				writer.WriteEndElement();
				writer.WriteStartElement("rewards");
					foreach(Reward reward in quest.rewards)
					{
						RewardFactory.writeRewardToXml(writer, reward);
					}
				writer.WriteEndElement();
			writer.WriteEndElement();
		}

		//static
		public static Quest getFromXmlNode(XmlNode questNode)
		{
			// The id, type, icon_path, quest_owner and prob attributes are required: if one is
			// missing, the indexer returns null and .Value throws. The type must be a QuestType
			// name, as writeGenericQuestToXml writes it, or Enum.Parse throws.
			string v_id = 			questNode.Attributes["id"].Value;
			QuestType v_type =   (QuestType) Enum.Parse(typeof(QuestType), questNode.Attributes["type"].Value);
			string v_icon_path = 	questNode.Attributes["icon_path"].Value;
			string v_game_time_mod;
			if(questNode.Attributes["game_time_mod"] != null)
			{
				v_game_time_mod = 	questNode.Attributes["game_time_mod"].Value;
			}
			else
			{
				// A quest without a game_time_mod attribute gets "new".
				v_game_time_mod = "new";
			}
			string v_owner = 		questNode.Attributes["quest_owner"].Value;
			// prob is a whole percent such as "75", which the constructor turns into 0.75; a
			// non-integer string makes int.Parse throw.
			int v_iprob = 			int.Parse(questNode.Attributes["prob"].Value);

			string v_name = 		string.Empty;
			string v_start_text = 	string.Empty;
			string v_task_text = 	string.Empty;
			string v_end_text = 	string.Empty;

			List<Condition> v_start_conditions = 	new List<Condition>();
			List<Condition> v_complete_conditions = new List<Condition>();
			List<Reward> 	v_rewards = 			new List<Reward>();

			// Children are matched by name, and unknown ones are ignored. A repeated text element
			// overwrites the earlier value, while repeated condition or reward groups keep adding
			// to the same list.
			foreach(XmlNode child in questNode.ChildNodes)
			{
				if(child.Name == "name")
					v_name = child.InnerText;
				if(child.Name == "start_text")
					v_start_text = child.InnerText;
				if(child.Name == "task_text")
					v_task_text = child.InnerText;
				if(child.Name == "end_text")
					v_end_text = child.InnerText;
				if(child.Name == "start_conditions")
				{
					foreach(XmlNode cond in child.ChildNodes)
					{
						// Only children named condition are parsed, so comments and other nodes
						// inside the group are skipped.
						if(cond.Name == "condition")
						{
							v_start_conditions.Add(ConditionFactory.getConditionFromXmlNode(cond));
						}
					}
				}
				if(child.Name == "complete_conditions")
				{
					foreach(XmlNode cond in child.ChildNodes)
					{
						if(cond.Name == "condition")
						{
							v_complete_conditions.Add(ConditionFactory.getConditionFromXmlNode(cond));
						}
					}
				}
				if(child.Name == "rewards")
				{
					foreach(XmlNode reward in child.ChildNodes)
					{
						if(reward.Name == "reward")
						{
							v_rewards.Add(RewardFactory.getRewardFromXmlNode(reward));
						}
					}
				}
			}

			return new Quest(v_id,  v_name,  v_start_text,  v_task_text,  v_end_text,  v_icon_path,  v_type,  v_game_time_mod,  v_owner, v_iprob, v_start_conditions, v_complete_conditions, v_rewards);
		}


	}
}

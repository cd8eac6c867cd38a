/*
 * Tracks a player's timed bonuses and quest progress. PlayerActiveBonuses keeps a list of DBBonus
 * entries: adding an id it already holds resets that entry, and adding a new id builds the entry
 * from ResourceAPI data. PlayerQuests keeps a list of PlayerQuestInfo entries, each with a state
 * (Available, Started or Completed) and a rewarded flag. The set*ToComplete methods move matching
 * entries to Completed when the quest's conditions verify and a random roll passes its
 * probability. Changes are broadcast to QuestListChangedHandler objects in the scene, and
 * completed, rewarded generic quests are dropped both here and from GS.resourceParser. Both
 * classes serialize to pipe-separated strings.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Framework
{
public class PlayerActiveBonuses
{
	/// <summary>
	/// Entries added by addBonus always have objectInfo set; the type lookups below dereference
	/// objectInfo without a null check, so lists passed to setBonuses need it too.
	/// </summary>
	private List <DBBonus> activeBonuses = new List<DBBonus>();
	
	public PlayerActiveBonuses()
	{
		
	}
	
	/// <summary>
	/// Returns the live list, not a copy, so callers' changes affect this object directly.
	/// </summary>
	public List<DBBonus> getBonuses()
	{
		return activeBonuses;
	}
	
	public void setBonuses(List<DBBonus> activeBonuses)
	{
		// Keeps the caller's list by reference; later adds and removes change that same list.
		this.activeBonuses = activeBonuses;
	}
	
	public bool existBonusOfType (BonusType type)
	{
		foreach (DBBonus bon in activeBonuses)
		{
			if (bon.objectInfo.TypeOfBonus == type)
			{
				return true;
			}
		}
		
		return false;
	}
	
	public bool existBonus(string bonusId)
	{
		foreach (DBBonus bon in activeBonuses)
		{
			if (bon.bonusId == bonusId)
			{
				return true;
			}
		}
		
		return false;
	}
	
	public bool removeBonus(string bonusId)
	{
		// FirstOrDefault yields null when no id matches, and that null leads to the false return.
		// Only the first match is removed, even if the id appears more than once.
		DBBonus b = activeBonuses.Where(delegate(DBBonus a) {
			return a.bonusId == bonusId;
		}).FirstOrDefault();
		
		if(b != null)
		{
			activeBonuses.Remove(b);
			return true;
		}
		
		return false;
	}
	
	public DBBonus getBonus(string bonusId)
	{
		foreach (DBBonus bon in activeBonuses)
		{
			if (bon.bonusId == bonusId)
			{
				return bon;
			}
		}
		
		return null;
	}
	
	public void addBonus(string bonusId)
	{
		// For an id already present, the existing entry is reset instead of adding a second one.
		// getBonus scans the list again after existBonus, and the null check covers the case where
		// it finds nothing.
		if (existBonus(bonusId))
		{
			DBBonus currentBonus = getBonus(bonusId);
			if (currentBonus != null)
			{
				currentBonus.ResetBonus();
			}
		}
		else
		{
			// When ResourceAPI returns null for the id, nothing is added and no error is raised.
			InventoryObjectInfo newInfo = ResourceAPI.GetBonus(bonusId);
			if (newInfo != null)
			{
				// The entry's id comes from newInfo.PrefabId, not from the bonusId argument, so
				// later lookups match on PrefabId. The remainder is BonusTime run through
				// Utility.MinToSecs.
				DBBonus newBonus = new DBBonus()
				{
					bonusId = newInfo.PrefabId,
					activeBonusPrefab = newInfo.GetBonusGamePrefab(),
					remainder = Utility.MinToSecs(newInfo.BonusTime),
					objectInfo = newInfo
				};
				
				activeBonuses.Add(newBonus);
			}
		}
	}
	
	public DBBonus getBonusOfType(BonusType type)
	{
		foreach (DBBonus bon in activeBonuses)
		{
			if (bon.objectInfo.TypeOfBonus == type)
			{
				return bon;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Example: bonuses "a" with remainder 30 and "b" with remainder 5 build "a=30|b=5|", and the
	/// trailing pipe is then cut to give "a=30|b=5". An empty list returns the empty string.
	/// </summary>
	public string getBonusString()
	{
		string result = string.Empty;
		foreach (DBBonus bon in activeBonuses)
		{
			result += bon.bonusId + "=" + bon.remainder.ToString() + "|";
		}
		
		if (result.Length > 0)
		{
			result = result.Substring(0, result.Length - 1);
		}
		
		return result;
	}
	
	/// <summary>
	/// Subtracts elapsed time from every bonus but never takes a remainder to zero or below. With
	/// remainder 100 and time 30 the result is 70. With remainder 20, or exactly 30, the difference
	/// is not above zero, so the remainder becomes 2.
	/// </summary>
	public void BonusForeground ( int time)
	{
		foreach (DBBonus bon in activeBonuses)
		{
			if ( bon.remainder - time > 0)
			{
				bon.remainder -= time;
			}
			else
			{
				bon.remainder = 2;
			}
		}
	
	}
	
	
}

public class PlayerQuests
{
	public enum PlayerQuestState
	{
		Available,
		Started,
		Completed
	}
	
	/// <summary>
	/// Holds one quest's per-player progress. The Quest definition is optional and is fetched when
	/// first needed.
	/// </summary>
	public class PlayerQuestInfo
	{
		private string questId;
		private string gameTimeMod;
		private PlayerQuestState questState;
		private QuestType questType;
		private bool rewarded;
		private Quest _quest;
		
		public PlayerQuestInfo (string id, PlayerQuestState state, QuestType type, bool rewarded)
		{
			this.questId = id;
			this.questState = state;
			this.questType = type;
			this.rewarded = rewarded;
		}
		
		public PlayerQuestInfo(string id, PlayerQuestState state, QuestType type, bool rewarded, Quest quest) : this(id, state, type, rewarded)
		{
			this._quest = quest;
		}
		
		/// <summary>
		/// Returns the cached Quest, or fetches it from GS.resourceParser by id. A null result is
		/// not cached, so the next call looks it up again.
		/// </summary>
		public Quest getQuestData()
		{
			if(_quest != null)
			{
				return _quest;
			}
			
			_quest = GS.resourceParser.getQuest(questId);
			return _quest;
		}
		
		public string getId()
		{
			return this.questId;
		}
		
		public PlayerQuestState getState()
		{
			return this.questState;
		}
		
		public QuestType getQuestType()
		{
			return this.questType;
		}
		
		public bool isRewarded()
		{
			return this.rewarded;
		}
		
		/// <summary>
		/// True for Started, for Available, and for Completed but not yet rewarded. Only a
		/// Completed and rewarded entry returns false. getActiveQuests and the mob-quest lookups
		/// use this test.
		/// </summary>
		public bool isStartedOrNotRewarded()
		{
			return (this.questState == PlayerQuestState.Started || (questState == PlayerQuestState.Completed && !isRewarded()) || this.questState == PlayerQuestState.Available );
		}
		
		public void setQuestState(PlayerQuestState state)
		{
			this.questState = state;
		}
		
		public void setRewarded(bool r)
		{
			this.rewarded = r;
		}
		
		public bool verifyToComplete()
		{
			return getQuestData().verifyToComplete();
		}
	}
	
	private List<PlayerQuestInfo> quests = new List<PlayerQuestInfo>();
	
	public PlayerQuests ()
	{
		
	}
	
	public List<PlayerQuestInfo> getQuests()
	{
		return this.quests;
	}
	
	/// <summary>
	/// Builds a new list, so removing items from the result leaves the stored quests untouched.
	/// </summary>
	public List<PlayerQuestInfo> getNonGenericQuests()
	{
		List<PlayerQuestInfo> result = new List<PlayerQuestInfo>();
		foreach (PlayerQuestInfo info in quests)
		{
			if (info.getQuestType() != QuestType.generic)
			{
				result.Add(info);
			}
		}

		return result;
	}
	
	public void setQuests(List<PlayerQuestInfo>infos)
	{
		quests = infos;
	}
	
	public bool hasActiveMobQuest()
	{
		foreach (PlayerQuestInfo info in quests)
		{
			if (info.getQuestType() == QuestType.kill_mob && info.isStartedOrNotRewarded())
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Completed generic quests are not counted, whether rewarded or not. addGenericQuest compares
	/// this count with GamePlay.getMaxNumberGenericQuests(). Example: with a maximum of 3 and two
	/// generic quests Started, one more may be added.
	/// </summary>
	public int getActiveGenericQuestCount()
	{
		int result = 0;
		foreach (PlayerQuestInfo info in quests)
		{
			if (info.getQuestType() == QuestType.generic)
			{
				if (info.getState() == PlayerQuestState.Started || info.getState() == PlayerQuestState.Available )
				{
					result++;
				}
			}
		}
		
		return result;
	}
	
	public List<PlayerQuestInfo> getGenericQuests()
	{
		List<PlayerQuestInfo> result = new List<PlayerQuestInfo>();
		foreach (PlayerQuestInfo info in quests)
		{
			if (info.getQuestType() == QuestType.generic)
			{
				result.Add(info);
			}
		}

		return result;
	}
	
	public PlayerQuestInfo getActiveMobQuest()
	{
		foreach (PlayerQuestInfo info in quests)
		{
			if (info.getQuestType() == QuestType.kill_mob && info.isStartedOrNotRewarded())
			{
				return info;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Handlers receive the Removed action together with the now-empty active list, and the cleared
	/// state is then saved through LocalSaver.
	/// </summary>
	public void resetQuests()
	{
		this.quests = new List<PlayerQuestInfo>();
		sendMessage(QuestListChangedAction.Removed);
		
		LocalSaver.save();
	}
	
	public bool isQuestCompleted(string id)
	{
		foreach (PlayerQuestInfo info in quests)
		{
			if (info.getId() == id && info.getState() == PlayerQuestState.Completed)
			{
				return true;
			}
		}

		return false;
	}
	
	public bool hasQuest( string id)
	{
		foreach(PlayerQuestInfo info in quests)
		{
			if(info.getId() == id)
			{
				return true;
			}
		}

		return false;
	}
	
	/// <summary>
	/// Matches are collected first and removed in a second loop, because removing from a List while
	/// a foreach enumerates it throws InvalidOperationException. Every entry with the id is
	/// removed, and Removed is broadcast even when nothing matched.
	/// </summary>
	public void removeQuest (string questId)
	{
		List<PlayerQuestInfo> toRemove = new List<PlayerQuestInfo>();
		foreach (PlayerQuestInfo info in quests)
		{
			if (info.getId() == questId)
			{
				toRemove.Add(info);
			}
		}
		
		foreach(PlayerQuestInfo info in toRemove)
		{
			quests.Remove(info);
		}
		
		sendMessage(QuestListChangedAction.Removed);
	}
	
	/// <summary>
	/// Unlike the other lookups, this throws when the id is absent. Callers should check hasQuest
	/// first.
	/// </summary>
	public PlayerQuestState getQuestState(string questId)
	{
		foreach (PlayerQuestInfo info in quests)
		{
			if (info.getId() == questId)
			{
				return info.getState();
			}
		}

		throw new Exception("quest not found exception");	
	}
	
	/// <summary>
	/// Changes only the state; no message is sent and nothing is saved.
	/// </summary>
	public void setQuestAvailable(string questId)
	{
		foreach (PlayerQuestInfo info in quests)
		{
			if (info.getId() == questId)
			{
				info.setQuestState(PlayerQuestState.Available);
			}
		}
	}
	
	/// <summary>
	/// Each handler found in the scene receives the filtered active list, not the full list.
	/// </summary>
	private void sendMessage(QuestListChangedAction action)
	{
		QuestListChangedHandler[] receivers = U.FindObjectsOfType<QuestListChangedHandler>();
		
		for (int i = 0; i < receivers.Length; i++)
		{
			receivers[i].OnQuestListChanged(getActiveQuests(), action);
		}
	}
	
	private void sendQuestCompletedMessage(string questId, QuestType questType)
	{
		QuestCompletedHandler[] receivers = U.FindObjectsOfType<QuestCompletedHandler>();
		
		foreach (QuestCompletedHandler rec in receivers)
		{
			rec.onQuestCompleted(questId, questType);
		}
	}
	
	private void sendQuestStartedMessage(string questId, QuestType questType)
	{
		QuestStartedHandler[] receivers = U.FindObjectsOfType<QuestStartedHandler>();
		
		foreach (QuestStartedHandler rec in receivers)
		{
			rec.onQuestStarted(questId, questType);
		}
	}
	
	/// <summary>
	/// Registers the quest data with GS.resourceParser as well, so later getQuestData lookups by id
	/// can find it.
	/// </summary>
	public void addGenericQuestInfo(PlayerQuestInfo info)
	{
		this.quests.Add(info);
		GS.resourceParser.addQuest(info.getQuestData());
	}
	
	/// <summary>
	/// Does nothing while the tutorial is enabled or when the generic quota is full. The generated
	/// Quest is added to GS.resourceParser before addQuest, because addQuest reads the quest back
	/// from there by id.
	/// </summary>
	public bool addGenericQuest()
	{
		bool result = false;
		if (!TutorialController.TutorialEnabled() && getActiveGenericQuestCount() < GamePlay.getMaxNumberGenericQuests())
		{
			GenericQuestData quest = GS.resourceParser.getRandomGenericQuestDataForPlayerLevel();
			Quest newGenericQuest = Quest.getQuestFromGenericData(quest);
			if( newGenericQuest != null)
			{
				GS.resourceParser.addQuest(newGenericQuest);
				addQuest(newGenericQuest.getId());
				result = true;
			}
		}
		return result;
	}
	
	/// <summary>
	/// The new entry is created Started and not rewarded, and the Added and started messages are
	/// sent while it is Started. The final setQuestAvailable call then leaves the stored entry in
	/// the Available state.
	/// </summary>
	public void addQuest(string questId)
	{
		if (!hasQuest(questId))
		{
			Quest info = GS.resourceParser.getQuest(questId);
			PlayerQuestInfo quest = new PlayerQuestInfo(questId, PlayerQuestState.Started, info.getQuestType(), false);
			quests.Add(quest);
			if (quest.getQuestType() == QuestType.kill_mob)
			{
				// For kill_mob quests, the player's kill count for the target mob is reset. Kills
				// made before the quest started therefore do not count toward it.
				MobKilledCountCondition cond = quest.getQuestData().getModKilledCountCompleteCondition();
				if (cond != null)
				{
					GS.Player.getKilledMobsObject().resetMobCount(cond.getMobId());
				}
			}
			sendMessage(QuestListChangedAction.Added);
			sendQuestStartedMessage(info.getId(), info.getQuestType());
			setQuestAvailable(questId);
		}
		else
		{
			// A duplicate id is only logged; the existing entry is left as it is.
			Debug.LogError(string.Format("already contain quest with id {0}", questId));
		}
	}
	
	/// <summary>
	/// Adds every quest known to GS.resourceParser that the player lacks and whose start conditions
	/// verify. It then always tries one generic quest. A save happens only if something was added
	/// and LocalSaver.GetSingleton() evaluates true.
	/// </summary>
	public void generateQuest()
	{
		bool addNewQuest = false;
		foreach(Quest q in GS.resourceParser.getQuests())
		{
			if (!hasQuest(q.getId()) && q.verifyToStart())
			{
				addQuest(q.getId());
				addNewQuest = true;
			}
		}
		
		if (!addNewQuest)
		{
			addNewQuest = addGenericQuest();
		}
		else
		{
			addGenericQuest();
		}
		
		if (addNewQuest && LocalSaver.GetSingleton())
		{
			LocalSaver.save();
		}
	}
	
	/// <summary>
	/// Considers only Started entries; Available ones are not returned even when their conditions
	/// verify.
	/// </summary>
	public List<PlayerQuestInfo> getQuestsReadyToComplete()
	{
		List<PlayerQuestInfo> result = new List<PlayerQuestInfo>();
		foreach(PlayerQuestInfo info in quests)
		{
			if(info.getState() == PlayerQuestState.Started && info.verifyToComplete())
			{
				result.Add(info);
			}
		}
		
		return result;
	}

	public List<PlayerQuestInfo> getActiveQuests()
	{
		List<PlayerQuestInfo> result = new List<PlayerQuestInfo>();
		foreach(PlayerQuestInfo info in quests)
		{
			if(info.isStartedOrNotRewarded())
			{
				result.Add(info);
			}
		}

		return result;
	}
	
	/// <summary>
	/// Removes the entries from this list and the matching Quest definitions from
	/// GS.resourceParser. Non-generic quests stay listed after being rewarded.
	/// </summary>
	private void removeCompletedGenericQuests()
	{
		List<PlayerQuestInfo> toRemove = new List<PlayerQuestInfo>();
		foreach(PlayerQuestInfo info in quests)
		{
			if (info.getQuestType() == QuestType.generic && info.getState() == PlayerQuestState.Completed && info.isRewarded())
			{
				toRemove.Add(info);
			}
		}
		
		foreach (PlayerQuestInfo info in toRemove)
		{
			quests.Remove(info);
			GS.resourceParser.removeQuest(info.getId());
		}
	}
	
	/// <summary>
	/// Leaves the rewarded flag as it was, unlike setQuestCompleteButNotRewarded, which clears it.
	/// </summary>
	public void setQuestCompleted(string id)
	{
		bool modified = false;
		foreach (PlayerQuestInfo info in quests)
		{
			if (info.getId() == id)
			{
				info.setQuestState(PlayerQuestState.Completed);
				modified = true;
			}
		}
		
		if (modified)
		{
			sendMessage(QuestListChangedAction.MarkAsCompletedButNotTaken);
		}	
	}
	
	/// <summary>
	/// Each ready quest gets its own roll of UnityEngine.Random.value, which lies between 0 and 1
	/// inclusive. With getProb() at 0.25, the quest completes only when the roll is at most 0.25; a
	/// probability of 1 always passes. A quest that fails its roll stays Started and can roll again
	/// on the next call.
	/// </summary>
	public void completeValidQuests()
	{
		bool modified = false;
		List<PlayerQuestInfo> toComplete = getQuestsReadyToComplete();
		foreach (PlayerQuestInfo info in toComplete)
		{
			if (UnityEngine.Random.value <= info.getQuestData().getProb() )
			{
				// Rewards are processed in the same step, so the entry goes straight to Completed
				// and rewarded.
				info.setQuestState(PlayerQuestState.Completed);
				info.getQuestData().processRewards();
				info.setRewarded(true);
				
				Debug.Log("SetCompleteQuest");
				QuestController.GetSingleton().setQuestActive(info);
				modified = true;
			}
		}	
		
		if (modified)
		{
			sendMessage(QuestListChangedAction.MarkedTaken);
		}	
		
		// This runs after the broadcast, so generic quests just rewarded here are dropped in the
		// same call.
		removeCompletedGenericQuests();
	}
	
	/// <summary>
	/// Covers every quest type but does not touch the rewarded flag.
	/// </summary>
	public void setQuestsToComplete()
	{
		bool modified = false;
		foreach (PlayerQuestInfo info in quests)
		{
			if (info.getState() == PlayerQuestState.Started && info.getQuestData().verifyToComplete() && UnityEngine.Random.value <= info.getQuestData().getProb())
			{
				info.setQuestState(PlayerQuestState.Completed);
				modified = true;
			}
		}
		
		if (modified)
		{
			sendMessage(QuestListChangedAction.MarkAsCompletedButNotTaken);
		}	
	}
	
	public void setCollectonsQuestsToComplete()
	{
		bool modified = false;
		foreach(PlayerQuestInfo info in quests)
		{
			if (info.getQuestType() == QuestType.charge && info.getState() == PlayerQuestState.Started && info.getQuestData().verifyToComplete() && UnityEngine.Random.value <= info.getQuestData().getProb())
			{
				info.setQuestState(PlayerQuestState.Completed);
				info.setRewarded(false);
				modified = true;
			}
		}
		
		if (modified)
		{
			sendMessage(QuestListChangedAction.MarkAsCompletedButNotTaken);
		}	
	}
	
	public void setMobsQuestsToComplete()
	{
		bool modified = false;
		foreach(PlayerQuestInfo info in quests)
		{
			if (info.getQuestType() == QuestType.kill_mob && info.getState() == PlayerQuestState.Started && info.getQuestData().verifyToComplete() && UnityEngine.Random.value <= info.getQuestData().getProb())
			{
				info.setQuestState(PlayerQuestState.Completed);
				info.setRewarded(false);
				modified = true;
			}
		}
		
		if (modified)
		{
			sendMessage(QuestListChangedAction.MarkAsCompletedButNotTaken);
		}	
	}
	
	public void setOpenRoomQuestsToComplete()
	{
		bool modified = false;
		foreach(PlayerQuestInfo info in quests)
		{
			if (info.getQuestType() == QuestType.open_room && info.getState() == PlayerQuestState.Started && info.getQuestData().verifyToComplete() && UnityEngine.Random.value <= info.getQuestData().getProb())
			{
				info.setQuestState(PlayerQuestState.Completed);
				info.setRewarded(false);
				modified = true;
			}
		}
		
		if (modified)
		{
			sendMessage(QuestListChangedAction.MarkAsCompletedButNotTaken);
		}	
	}
	
	/// <summary>
	/// Unlike most of the set*ToComplete methods, this accepts Available as well as Started
	/// entries. It also sends a per-quest completion message to QuestCompletedHandler objects
	/// before the list broadcast.
	/// </summary>
	public void setOpenPortalQuestToComplete()
	{
		bool modified = false;
		foreach(PlayerQuestInfo info in quests)
		{
			if (info.getQuestType() == QuestType.open_portal && (info.getState() == PlayerQuestState.Started || info.getState() == PlayerQuestState.Available ) )
			{
				if (info.getQuestData().verifyToComplete() && UnityEngine.Random.value <= info.getQuestData().getProb())
				{
					info.setQuestState(PlayerQuestState.Completed);
					info.setRewarded(false);
					modified = true;
					sendQuestCompletedMessage(info.getId(), info.getQuestType());
				}
			}
		}
		
		if (modified)
		{
			sendMessage(QuestListChangedAction.MarkAsCompletedButNotTaken);
		}	
	}
	
	public bool hasPortalQuestEntry()
	{
		foreach(PlayerQuestInfo info in quests)
		{
			if (info.getQuestType() == QuestType.open_portal)
			{
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Follows the same rules as setOpenPortalQuestToComplete, but for open_cript quests.
	/// </summary>
	public void setOpenCriptQuestToComplete()
	{
		bool modified = false;
		foreach(PlayerQuestInfo info in quests)
		{
			if (info.getQuestType() == QuestType.open_cript && (info.getState() == PlayerQuestState.Started || info.getState() == PlayerQuestState.Available ) )
			{
				if (info.getQuestData().verifyToComplete() && UnityEngine.Random.value <= info.getQuestData().getProb())
				{
					info.setQuestState(PlayerQuestState.Completed);
					info.setRewarded(false);
					modified = true;
					sendQuestCompletedMessage(info.getId(), info.getQuestType());
				}
			}
		}
		
		if (modified)
		{
			sendMessage(QuestListChangedAction.MarkAsCompletedButNotTaken);
		}	
	}
	
	public bool hasCriptlQuestEntry()
	{
		foreach(PlayerQuestInfo info in quests)
		{
			if (info.getQuestType() == QuestType.open_cript)
			{
				return true;
			}	
		}
		
		return false;
	}
	
	/// <summary>
	/// Loops over the filtered copy from getGenericQuests; the entries in it are the same objects
	/// as in the stored list, so state changes apply to them.
	/// </summary>
	public void setGenericQuestsToComplete()
	{
		bool modified = false;
		foreach (PlayerQuestInfo info in getGenericQuests())
		{
			if (info.getState() == PlayerQuestState.Started && info.getQuestData().verifyToComplete() && UnityEngine.Random.value <= info.getQuestData().getProb())
			{
				info.setQuestState(PlayerQuestState.Completed);
				info.setRewarded(false);
				modified = true;
			}
		}
		
		if (modified)
		{
			sendMessage(QuestListChangedAction.MarkAsCompletedButNotTaken);
		}	
	}
	
	public void setQuestCompleteButNotRewarded(string questId)
	{
		bool modified = false;
		foreach (PlayerQuestInfo info in quests)
		{
			if (info.getId() == questId)
			{
				info.setQuestState(PlayerQuestState.Completed);
				info.setRewarded(false);
				modified = true;
			}
		}
		
		if (modified)
		{
			sendMessage(QuestListChangedAction.MarkAsCompletedButNotTaken);
		}	
	}
	
	/// <summary>
	/// Sets the rewarded flag without changing the state or processing rewards. If a generic quest
	/// is Completed, the cleanup at the end removes it.
	/// </summary>
	public void setQuestRewarded(string questId)
	{
		bool modified = false;
		foreach (PlayerQuestInfo info in quests)
		{
			if (info.getId() == questId)
			{
				info.setRewarded(true);
					
				QuestController.GetSingleton().setQuestActive(info);
				modified = true;
			}
		}
		
		if (modified)
		{
			sendMessage(QuestListChangedAction.MarkedTaken);
		}	
		
		removeCompletedGenericQuests();
	}
	
	public bool isQuestCompletedButNotRewarded(string questId)
	{
		foreach (PlayerQuestInfo info in quests)
		{
			if (info.getId() == questId && info.getState() == PlayerQuestState.Completed && !info.isRewarded() )
			{
				return true;
			}
		}

		return false;
	}
	
	public bool isQuestStarted(string questId)
	{
		foreach (PlayerQuestInfo info in quests)
		{
			if (info.getId() == questId && info.getState() == PlayerQuestState.Started)
			{
				return true;
			}
		}

		return false;
	}
	
	public void setQuestStarted(string questId)
	{
		foreach (PlayerQuestInfo info in quests)
		{
			if ( info.getId() == questId )
			{
				info.setQuestState(PlayerQuestState.Started);
			}
		}
	}
	
	public PlayerQuestInfo getQuest(string questId)
	{
		foreach (PlayerQuestInfo info in quests)
		{
			if (info.getId() == questId)
			{
				return info;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// State is not changed here, so a quest that passes its check and roll can emit an icon on
	/// every call.
	/// </summary>
	public void emitQuestObjects(Vector3 position)
	{
		foreach (PlayerQuestInfo info in quests)
		{
			if (info.getState() == PlayerQuestState.Started && info.getQuestType() == QuestType.search && info.getQuestData().verifyToComplete() && UnityEngine.Random.value <= info.getQuestData().getProb())
			{
				info.getQuestData().emitQuestIcon(position);
			}
		}
	}
	
	public PlayerQuestInfo getStartedKillMobQuest()
	{
		foreach (PlayerQuestInfo info in quests)
		{
			if (info.getState() == PlayerQuestState.Started && info.getQuestType() == QuestType.kill_mob)
			{
				return info;
			}
		}

		return null;
	}
	
	public bool hasStartedKillMobQuest()
	{
		foreach (PlayerQuestInfo info in quests)
		{
			if (info.getState() == PlayerQuestState.Started && info.getQuestType() == QuestType.kill_mob)
			{
				return true;
			}
		}

		return false;
	}
	
	/// <summary>
	/// Each entry becomes its id, the state enum's name and the rewarded flag converted by
	/// Utility.BoolToInt, joined with "=". Entries are separated by "|", with the trailing pipe
	/// removed, as in getBonusString.
	/// </summary>
	public string getDbString()
	{
		string result = string.Empty;
		foreach (PlayerQuestInfo info in quests)
		{
			result += info.getId() + "=" + info.getState().ToString() + "=" + Utility.BoolToInt(info.isRewarded()).ToString() + "|";
		}
		
		if (result.Length > 0)
		{
			result = result.Substring(0, result.Length - 1);
		}
		
		return result;
	}
	
	/// <summary>
	/// Collects and removes in two passes for the same reason as removeQuest. Removed is broadcast
	/// even when no portal quests existed.
	/// </summary>
	public void removePortalQuests()
	{
		List<PlayerQuestInfo> toRemove = new List<PlayerQuestInfo>();
		foreach (PlayerQuestInfo info in quests)
		{
			if (info.getQuestType() == QuestType.open_portal)
			{
				toRemove.Add(info);
			}
		}
		
		foreach(PlayerQuestInfo info in toRemove)
		{
			quests.Remove(info);
		}
		
		sendMessage(QuestListChangedAction.Removed);
	}
	
	public void removeCriptQuests()
	{
		List<PlayerQuestInfo> toRemove = new List<PlayerQuestInfo>();
		foreach (PlayerQuestInfo info in quests)
		{
			if (info.getQuestType() == QuestType.open_cript)
			{
				toRemove.Add(info);
			}
		}
		
		foreach(PlayerQuestInfo info in toRemove)
		{
			quests.Remove(info);
		}
		
		sendMessage(QuestListChangedAction.Removed);
	}
	
	/// <summary>
	/// Drops entries whose id no longer resolves in GS.resourceParser. Unlike the other removals,
	/// it sends no message.
	/// </summary>
	public void removeEmptyQuests()
	{

		List<PlayerQuestInfo> toRemove = new List<PlayerQuestInfo>();
		foreach (PlayerQuestInfo info in quests)
		{
			Quest q = GS.resourceParser.getQuest(info.getId());
			if (q == null)
			{
				toRemove.Add(info);
			}
		}
		
		foreach(PlayerQuestInfo info in toRemove)
		{
			quests.Remove(info);
		}
	}
	
	/// <summary>
	/// Logs one block per Started search quest: the id followed by each completion condition's
	/// ToString, one per line.
	/// </summary>
	public void printStartedSearchQuests()
	{
		foreach (PlayerQuestInfo info in quests)
		{
			if (info.getState() == PlayerQuestState.Started && info.getQuestType() == QuestType.search)
			{
				string strigef = info.getId() + Environment.NewLine;
				foreach (Condition condition in info.getQuestData().getCompleteConditions())
				{
					strigef = strigef + condition.ToString() + Environment.NewLine;
				}
				Debug.Log(strigef);
			}
		}
	}
}
}

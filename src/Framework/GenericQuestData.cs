/*
 * Turns a quest template read from XML into a concrete quest. generate picks a random item from
 * the pools the player's level unlocks and a random room the player owns. It then localizes the
 * start, task and end texts with %item% and %room% filled in, and builds the start conditions,
 * completion conditions and rewards. The results live in the gen fields that the getters return;
 * they stay null until generate first returns true, and each later successful call overwrites
 * them.
 */
using System.Collections.Generic;
using System.Xml;
using System;
using UnityEngine;

namespace Framework {
public class GenericQuestData {

	private int minPlayerLevel;
	private string startText;
	private string taskText;
	private string endText;
	
	private List<string> itemIds;
	
	private string genItemId;
	private string genStartText;
	private string genTaskText;
	private string genEndText;
	private List<Condition> genStartConditions;
	private List<Condition> genCompleteConditions;
	
	private string genItemPath;
		
	private string gameTimeMod;
	
	private string genOwner;
	private List<Reward> genRewards;
	
	private GenericQuestData(int minPlayerLevel, string startText, string taskText, string endText) {
		this.minPlayerLevel = minPlayerLevel;
		this.startText = startText;
		this.taskText = taskText;
		this.endText = endText;
	}
	
	public int getMinPlayerLevel() {
		return minPlayerLevel;
	}	
	
	public bool generate() {
		createItemsList();
		if (itemIds.Count > 0) {
			
			// Next() is never negative, so the remainder is a valid index: with 3 items and Next()
			// returning 17, 17 % 3 picks index 2.
			string genItemId = itemIds[GS.rndGen.Next() % itemIds.Count];
			List<string> roomIds = GS.Player.getRoomManager().getRoomIds();
			string roomId = roomIds[GS.rndGen.Next() % roomIds.Count];
			
			// These locals shadow the template fields, so the old_ prefix below applies only to
			// this generation and repeated calls never stack prefixes on the stored keys.
			string startText = this.startText;
			string taskText = this.taskText;
			string endText = this.endText;

			// Rooms whose TimeMachone is old use old_-prefixed text keys. A value other than old
			// or new leaves gameTimeMod at whatever an earlier call set.
			if (GS.resourceParser.GetRoomXmlDescription(roomId).TimeMachone.ToString() == "old")
			{
					gameTimeMod = "old";
					startText = "old_" + startText;
					taskText = "old_" + taskText;
					endText = "old_" + endText;
			}
			else if(GS.resourceParser.GetRoomXmlDescription(roomId).TimeMachone.ToString() == "new")
			{
					gameTimeMod = "new";
			}

			
			InventoryObjectInfo objInfo = GS.resourceParser.GetObjectInfoForPrefabId(genItemId);
			string itemName = objInfo.getNameLoc();
			string roomName = GS.resourceParser.GetRoomXmlDescription(roomId).getNameLoc();
			
			Dictionary<string, string> map = new Dictionary<string, string>();		
			map.Add("%item%",itemName);
			map.Add("%room%",roomName);
			
			// Keys are localized first and placeholders replaced afterwards: "Find %item% in
			// %room%" with item Vase and room Hall becomes "Find Vase in Hall".
			string tmpStartText = this.replaceVars(Localizator.getText(startText),map);
			string tmpTaskText = this.replaceVars(Localizator.getText(taskText),map);
			string tmpEndText = this.replaceVars(Localizator.getText(endText),map);
			
			this.genItemId = genItemId;
			this.genStartText = tmpStartText;
			this.genTaskText = tmpTaskText;
			this.genEndText = tmpEndText;
			// The quest can start once the player reaches minPlayerLevel, and it completes when
			// the last room id equals the chosen room.
			this.genStartConditions = new List<Condition>{new PlayerLevelGECondition(minPlayerLevel)};
			this.genCompleteConditions = new List<Condition>{new LastRoomIdCondition(roomId)};
			
			this.genItemPath = "Items/"+genItemId;			
			
			this.genOwner = getRandomOwner();
			this.genRewards = new List<Reward>{new ItemReward(genItemId, 1),
												new SilverReward(GamePlay.getSilverRewardForGenericQuest()),
												new ExpReward(GamePlay.getExpRewardForGenericQuest())};
			
			return true;
		} else {
			return false;
		}
		
	}
	
	/// <summary>
	/// Rebuilt on each generate from every pool whose minimum level is at most the player's level.
	/// Duplicates across pools are kept, so an item listed in two pools is twice as likely to be
	/// picked.
	/// </summary>
	private void createItemsList() {
		itemIds = new List<string>();
		foreach( GenericQuestItems items in GS.resourceParser.getGenericQuestItems()) {
			if (items.getMinPlayerLevel() <= GS.Player.GetLevel()) {
				itemIds.AddRange(items.getItems());
			}
		}
	}
	
	/// <summary>
	/// Replaces every occurrence of each key in turn.
	/// </summary>
	private string replaceVars(string source, Dictionary<string, string> vars) {
		foreach (KeyValuePair<string, string> entry in vars) {
			source = source.Replace(entry.Key, entry.Value);
		}
		return source;
	}
	
	private string getItemsForCurrentLevel() {
		return string.Empty;
	}
	
	public string getGenItemId() {
		return genItemId;
	}

	public string getGenStartText() {
		return genStartText;
	}

	public string getGenTaskText() {
		return genTaskText;
	}

	public string getGenEndText() {
		return genEndText;
	}

	public List<Condition> getGenStartConditions() {
		return genStartConditions;
	}

	public List<Condition> getGenCompleteConditions() {
		return genCompleteConditions;
	}

	public string getGenItemPath() {
		return genItemPath;
	}

	public string getGenOwner() {
		return genOwner;
	}

	public string getGameTimeMod() {
		return gameTimeMod;
	}

	public List<Reward> getGenRewards() {
		return genRewards;
	}
	
	/// <summary>
	/// A missing start, task or end child leaves that text empty, a repeated child keeps the last
	/// value, and other child names are ignored. A missing min_player_level attribute throws.
	/// </summary>
	public static GenericQuestData getDataFromXmlNode(XmlNode stubNode) {
		int minLevel = int.Parse(stubNode.Attributes["min_player_level"].Value);
		string startString = string.Empty;
		string taskString = string.Empty;
		string endString = string.Empty;
		foreach(XmlNode node in stubNode.ChildNodes) {
			if (node.Name == "start") {
				startString = node.Attributes["text"].Value;
				continue;
			}
			if (node.Name == "task") {
				taskString = node.Attributes["text"].Value;
				continue;
			}
			if (node.Name == "end") {
				endString = node.Attributes["text"].Value;
				continue;
			}
		}
		return new GenericQuestData(minLevel, startString, taskString, endString);
	}
	
	private string getRandomOwner() {
		string[] owners = {"Richard","Emma","LHildegard","Hacklberry","Librarian","James"};
		return owners[GS.rndGen.Next() % owners.Length];
	}
}
}

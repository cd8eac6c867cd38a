/*
 * Converts quest conditions to and from XML condition elements whose type attribute names the kind
 * of condition. writeConditionToXml picks its branch by the object's runtime class name and writes
 * that class's fields as attributes, or as child elements for room lists. getConditionFromXmlNode
 * reads the type attribute and builds the matching object. The two methods must stay paired, since
 * each type string and attribute name written by one is what the other expects, and room modes
 * pass through two private mapping helpers that must agree.
 */
using UnityEngine;
using System.Xml;

namespace Framework {
public class ConditionFactory {
	
	/// <summary>
	/// Dispatch compares the exact class name, so a subclass of one of these conditions matches no
	/// branch. An unmatched type logs an error and writes nothing.
	/// </summary>
	public static void writeConditionToXml( XmlWriter writer, Condition condition)
	{
		string cType = condition.GetType().Name;
		if (cType == "MobKilledCountCondition" ) {
			MobKilledCountCondition con = (MobKilledCountCondition)condition;
			writer.WriteStartElement("condition");
			writer.WriteAttributeString("type", "mob_killed_count");
			writer.WriteAttributeString("mob_id", con.getMobId());
			writer.WriteAttributeString("count", con.getCount().ToString());
			writer.WriteEndElement();
			return;
		}
		if (cType == "QuestCompletedCondition") {
			QuestCompletedCondition con = (QuestCompletedCondition)condition;
			writer.WriteStartElement("condition");
			writer.WriteAttributeString("type", "quest_completed");
			writer.WriteAttributeString("quest_id", con.getQuestId());
			writer.WriteEndElement();
			return;
		}
		if (cType == "LevelOfRoomGECondition") {
			LevelOfRoomGECondition con = (LevelOfRoomGECondition)condition;
			writer.WriteStartElement("condition");
			writer.WriteAttributeString("type", "level_of_room_ge");
			writer.WriteAttributeString("room_id", con.getRoomId());
			// RoomLevel is written by its enum name, which Enum.Parse in the reader turns back
			// into the same value.
			writer.WriteAttributeString("level", con.getRoomLevel().ToString());
			writer.WriteEndElement();
			return;
		}
		if (cType == "LastRoomIdCondition") {
			LastRoomIdCondition con = (LastRoomIdCondition)condition;
			writer.WriteStartElement("condition");
			writer.WriteAttributeString("type", "last_room_id");
			writer.WriteAttributeString("room_id", con.getRoomId());
			writer.WriteEndElement();
			return;
		}
		if (cType == "LastRoomModeCondition") {
			LastRoomModeCondition con = (LastRoomModeCondition)condition;
			writer.WriteStartElement("condition");
			writer.WriteAttributeString("type", "last_room_mode");
			// Mode states are written as short words through getStringFromRoomModeState rather
			// than as enum names.
			writer.WriteAttributeString("mode", getStringFromRoomModeState(con.getMode()));
			writer.WriteEndElement();
			return;
		}
		if (cType == "LastRoomAnyFromCondition") {
			LastRoomAnyFromCondition con = (LastRoomAnyFromCondition)condition;
			writer.WriteStartElement("condition");
			writer.WriteAttributeString("type", "last_room_any_from");
			// Each room id becomes its own room_id child element with the id as its text. An empty
			// array gives an element that carries only the type attribute.
			foreach(string roomId in con.getRoomIds()) {
				writer.WriteElementString("room_id",roomId);
			}
			writer.WriteEndElement();
			return;
		}
		if (cType == "LastChargedCollectionIdCondition") {
			LastChargedCollectionIdCondition con = (LastChargedCollectionIdCondition)condition;
			writer.WriteStartElement("condition");
			writer.WriteAttributeString("type", "last_charged_collection");
			writer.WriteAttributeString("collection_id", con.getCollectionId());
			writer.WriteEndElement();
			return;
		}
		if (cType == "LastUnlockedRoomCondition") {
			LastUnlockedRoomCondition con = (LastUnlockedRoomCondition)condition;
			writer.WriteStartElement("condition");
			writer.WriteAttributeString("type", "last_unlocked_room");
			writer.WriteAttributeString("room_id", con.getRoomId());
			writer.WriteEndElement();
			return;
		}
		if (cType == "PlayerLevelGECondition") {
			PlayerLevelGECondition con = (PlayerLevelGECondition)condition;
			writer.WriteStartElement("condition");
			writer.WriteAttributeString("type", "player_level_ge");
			writer.WriteAttributeString("level", con.getPlayerLevel().ToString());
			writer.WriteEndElement();
			return;
		}
		if (cType == "PortalIsOpenedCondition") {
			PortalIsOpenedCondition con = (PortalIsOpenedCondition)condition;
			writer.WriteStartElement("condition");
			writer.WriteAttributeString("type", "portal_is_opened");
			// bool.ToString writes True or False, which bool.Parse on the reading side accepts.
			writer.WriteAttributeString("value", con.getOpened().ToString());
			writer.WriteEndElement();
			return;
		}
		if (cType == "CriptIsOpenedCondition") {
			CriptIsOpenedCondition con = (CriptIsOpenedCondition)condition;
			writer.WriteStartElement("condition");
			writer.WriteAttributeString("type", "cript_is_opened");
			writer.WriteAttributeString("value", con.getOpened().ToString());
			writer.WriteEndElement();
			return;
		}
		
		Debug.LogError("Not found condition with name: "+cType);
	}
	
	/// <summary>
	/// Expects a node with a type attribute. A missing attribute makes the indexer return null and
	/// .Value throw, and a non-numeric count or level makes int.Parse throw. Only a well-formed
	/// node with an unrecognized type string reaches the logged error and null return.
	/// </summary>
	public static Condition getConditionFromXmlNode(XmlNode conditionNode) {
		string type = conditionNode.Attributes["type"].Value;
		if (type == "mob_killed_count" ) {
			string mob_id = conditionNode.Attributes["mob_id"].Value;
			int count = int.Parse(conditionNode.Attributes["count"].Value);
			return	new	MobKilledCountCondition(mob_id,count);
		}
		if (type == "quest_completed") {
			string quest_id	= conditionNode.Attributes["quest_id"].Value;
			return	new	QuestCompletedCondition(quest_id);
		}
		if (type == "level_of_room_ge") {
			string room_id = conditionNode.Attributes["room_id"].Value;
			RoomLevel level = (RoomLevel)System.Enum.Parse(typeof(RoomLevel),conditionNode.Attributes["level"].Value);
			return	new	LevelOfRoomGECondition(room_id,level);
		}
		if (type == "last_room_id") {
			string room_id = conditionNode.Attributes["room_id"].Value;
			return	new	LastRoomIdCondition(room_id);
		}
		if (type == "last_room_mode") {
			string modeStr = conditionNode.Attributes["mode"].Value;
			return	new	LastRoomModeCondition(getRoomModeStateFromString(modeStr));
		}
		if (type == "last_room_any_from") {
			System.Collections.Generic.List<string> roomIds = new System.Collections.Generic.List<string>();
			// Only child elements named room_id are collected, with their text trimmed, and other
			// children are ignored. A node with no room_id children gives an empty array.
			foreach(XmlNode node in conditionNode.ChildNodes) {
				if (node.Name == "room_id") {
					roomIds.Add(node.InnerText.Trim());
				}
			}
			return	new	LastRoomAnyFromCondition(roomIds.ToArray());
		}
		if (type == "last_charged_collection") {
			string collectionId = conditionNode.Attributes["collection_id"].Value;
			return	new	LastChargedCollectionIdCondition(collectionId);
		}
		if (type == "last_unlocked_room") {
			string roomId = conditionNode.Attributes["room_id"].Value;
			return	new	LastUnlockedRoomCondition(roomId);
		}
		if (type == "player_level_ge") {
			int level = int.Parse(conditionNode.Attributes["level"].Value);
			return	new	PlayerLevelGECondition(level);
		}
		if (type == "portal_is_opened") {
			bool value = bool.Parse(conditionNode.Attributes["value"].Value);
			return	new	PortalIsOpenedCondition(value);
		}
		if (type == "cript_is_opened") {
			bool value = bool.Parse(conditionNode.Attributes["value"].Value);
			return	new	CriptIsOpenedCondition(value);
		}

		Debug.LogError(string.Format("Condition with type: {0} not founded",type));
		return	null;
	}
	
	/// <summary>
	/// Inverse of getStringFromRoomModeState: text, night and shadows map to DayText, NightText and
	/// DayFigure. Any other string logs an error and falls back to DayText.
	/// </summary>
	private static RoomModeState getRoomModeStateFromString(string modeStr) {
		if (modeStr == "text") {
			return RoomModeState.DayText;
		}
		if (modeStr == "night") {
			return RoomModeState.NightText;
		}
		if (modeStr == "shadows") {
			return RoomModeState.DayFigure;
		}
		Debug.LogError(string.Format("Room mode string {0} invalid", modeStr));
		return RoomModeState.DayText;
	}
	
	/// <summary>
	/// Any state outside the three mapped ones is written as text without a log, so it reads back
	/// as DayText.
	/// </summary>
	private static string getStringFromRoomModeState(RoomModeState state) {
		if (state == RoomModeState.DayText) {
			return "text";
		}
		if (state == RoomModeState.NightText) {
			return "night";
		}
		if (state == RoomModeState.DayFigure) {
			return "shadows";
		}
		return "text";
	}
}
}

/*
 * Defines the rewards a quest can grant, plus a player's room records. Reward is a base class with
 * a RewardType tag that each subclass sets in its constructor, and process() plays the reward out
 * by emitting money or experience effects, spawning a collectable item or dropping a stuff item.
 * RewardFactory turns reward XML elements into these classes and writes them back in the same
 * attribute form. PlayerRoomManager keeps a list of RoomInfo entries, one per room id when they
 * are added through its add methods, and tracks each room's level, experience and best time per
 * mode.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using UnityEngine;

namespace Framework
{
	public abstract class  Reward
	{
		/// <summary>
		/// Set by each subclass constructor; Quest checks this tag before casting to the subclass.
		/// </summary>
		protected RewardType rewardType;
		public abstract void process();

		protected Reward() {}
		public 	 RewardType getRewardType ()
		{
			return this.rewardType; 
		}
	}

	public class SilverReward : Reward
	{
		private int count;

		public  SilverReward(int count)
		{
			this.count = count;
			rewardType = RewardType.Silver;
		}

		public override void process()
		{
			Singleton<EffectsController>.GetSingleton().EmitMoney (new Vector3(0f, 0f, -40f), count,5.0f);
		}

		public int getCount()
		{
			return count;
		}

		public override string ToString()
		{
			return string.Format("silver reward: {0}", count);
		}
	}

	public class ExpReward : Reward
	{
		private int count;

		public ExpReward(int count)
		{
			this.count = count;
			rewardType = RewardType.Exp;
		}

		public override void process()
		{
			Singleton<EffectsController>.GetSingleton().EmitExp (new Vector3(0f, 0f, -50f), count,5.0f);
		}
		public int getCount()
		{
			return count;
		}

		public override string ToString()
		{
			return string.Format("exp reward {0}", count);
		}
	}

	public class 	ItemReward : Reward
	{
		private string itemId;
		private int count;

		public ItemReward(string itemId, int count)
		{
			this.itemId = itemId;
			this.count =count;
			rewardType = RewardType.Item;
		}

		public string getItemId()
		{
			return itemId;
		}
		public int getCount()
		{
			return count;
		}

		/// <summary>
		/// Loads the prefab at Items/ plus the trimmed id and spawns it at a fixed point. It makes
		/// sure the object has a CollectionObject, a BoxCollider and a TapReceiver, then animates
		/// it along a three-point arc to a random spot. When the animation ends, the
		/// CollectionObject is started with the item's object info.
		/// </summary>
		public override void process()
		{

			Debug.Log("Reward ITEMS process " + itemId);

			GameObject g = (GameObject)Resources.Load ("Items/" + itemId.Trim (), typeof(GameObject));
			GameObject 	go = (GameObject) UnityEngine.Object.Instantiate(g, new Vector3(0f,0f, -50f), Quaternion.identity);

			// Appending a Guid keeps the names of repeated spawns of the same item distinct.
			go.name += Guid.NewGuid ().ToString ();
			CollectionObject collectionObject = go.GetComponent<CollectionObject> ();
			if (!collectionObject) {
				collectionObject = go.AddComponent<CollectionObject> ();
			}

			SpriteBase spriteBase = go.GetComponent<SpriteBase> ();

			BoxCollider collider = go.GetComponent<BoxCollider> ();
			if (!collider) {
				collider = go.AddComponent<BoxCollider> ();
				// Sizes the collider at twice the sprite's width and height. This needs a
				// SpriteBase on the object and runs only when the prefab had no BoxCollider of its
				// own.
				collider.size = new Vector3 (spriteBase.width * 2f, spriteBase.height * 2f, 0f);
			}
			TapReceiver tap = go.GetComponent<TapReceiver> ();
			if (!tap) {
				tap = go.AddComponent<TapReceiver> ();
			}

			Vector3 randomPos = Utility.GetRandomInRange2d (-300f, 300f);
			// The end point keeps the random x and y and uses a z of -2.
			Vector3 endPos = new Vector3 (randomPos.x, randomPos.y, -2f);

			Vector3[] pos = GenerateAnimPositionsForGeneratedItems (go.transform.position, endPos);
			Vector3[] scales = GenerateAnimScalesForGeneratedItems ();
			float[] times = GenerateAnimTimesForGeneratedItems ();
			AnimationController.Instance.MoveAndScaleBySequence (go.transform, pos, scales, times,
				() => collectionObject.StartObject (GS.resourceParser.GetObjectInfoForPrefabId (itemId.Trim ())));
		}

		/// <summary>
		/// Returns the start, a control point and the end. The control point is the midpoint raised
		/// 200 units, and both later points take the start's z. Example with zero extra offset:
		/// start (0,0,-50) and end (100,40,-2) give a midpoint of (50,20,-26), raised to
		/// (50,220,-26) and then set to (50,220,-50); the end becomes (100,40,-50).
		/// </summary>
		private Vector3[] GenerateAnimPositionsForGeneratedItems(Vector3 startPos, Vector3 endPos)
		{
			// A second random offset is added on top of the one chosen in process.
			endPos += Utility.GetRandomInRange2d (-100, 100);
			endPos = new Vector3 (endPos.x, endPos.y, -2f);
			Vector3 centerPos = 0.5f * (startPos + endPos) + Vector3.up * 200;
			centerPos = new Vector3 (centerPos.x, centerPos.y, startPos.z);
			Vector3 endPosOnTarget = new Vector3 (endPos.x, endPos.y, startPos.z);
			return new Vector3[] { startPos, centerPos, endPosOnTarget };
		}

		/// <summary>
		/// Scales for the same three points: x and y grow to 1.6 at the peak and return to 1, while
		/// z stays 1.
		/// </summary>
		private Vector3[] GenerateAnimScalesForGeneratedItems()
		{
			Vector3 startScale = Vector3.one;
			Vector3 endScale =	 new Vector3(1.6f, 1.6f, 1f);;
			Vector3 lastScale =  Vector3.one;

			return new Vector3[] 
			{ 
				startScale, 
				endScale,
				lastScale
			};
		}


		/// <summary>
		/// Times paired with the three positions and scales, in the same order.
		/// </summary>
		private float[] GenerateAnimTimesForGeneratedItems()
		{
			return new float[] { 0, 0.6f, 0.9f };
		}



		public override string ToString()
		{
			return string.Format("item reward {0}", itemId);
		}
	}

	public class StuffReward : Reward
	{
		private string stuffId;

		public StuffReward(string sid)
		{
			stuffId = sid;
			rewardType = RewardType.StuffItem;
		}

		public string getId()
		{
			return stuffId;
		}

		/// <summary>
		/// Does nothing if the stuff id has no StuffData or its icon prefab fails to load.
		/// Otherwise it spawns the icon at a fixed point and attaches a StuffDropObject started
		/// with the id.
		/// </summary>
		public override void process()
		{
			Debug.Log("!!!!!STAFF REWARD");
			StuffData sdata = GS.resourceParser.getStuffData(stuffId);
			if(sdata != null)
			{
				GameObject iconPrefab = sdata.getIconPrefab();
				if(iconPrefab)
				{
					GameObject instObj = (GameObject) UnityEngine.Object.Instantiate(iconPrefab, new Vector3(0f, 0f, -15f), Quaternion.identity);
					instObj.AddComponent<StuffDropObject>().startObject(stuffId);
				}
			}
		}

		public override string ToString()
		{
			return string.Format("stuff reward {0}", stuffId);
		}
	}

	public class RewardFactory
	{
		public RewardFactory()
		{
		}

		/// <summary>
		/// The type attribute chooses the subclass: exp and silver need count, item needs id and
		/// count, and stuff_item needs only id. A missing required attribute throws, and an unknown
		/// type logs an error and returns null.
		/// </summary>
		public static Reward getRewardFromXmlNode(XmlNode rewardNode)
		{
			string type = rewardNode.Attributes["type"].Value;
			if(type == "exp")
			{
				int count = int.Parse(rewardNode.Attributes["count"].Value);
				return new ExpReward(count);
			}
			else if(type == "silver")
			{
				int count = int.Parse(rewardNode.Attributes["count"].Value);
				return new SilverReward(count);
			}
			else if(type == "item")
			{
				string itemId = rewardNode.Attributes["id"].Value;
				int count = int.Parse(rewardNode.Attributes["count"].Value);
				return new ItemReward(itemId, count);
			}
			else if(type == "stuff_item")
			{
				string itemId = rewardNode.Attributes["id"].Value;
				return new StuffReward(itemId);
			}
			else
			{
				Debug.LogError(string.Format("Reward of type {0} not founded", type));
				return null;
			}
		}

		/// <summary>
		/// Dispatches on the exact runtime class name, so a subclass of one of these four, or any
		/// other Reward type, writes nothing. The attributes written here must match what
		/// getRewardFromXmlNode reads.
		/// </summary>
		public static void writeRewardToXml(XmlWriter writer, Reward reward)
		{
			string v_type = reward.GetType().Name;
			if(v_type == "ExpReward")
			{
				ExpReward exp_reward = (ExpReward) reward;
				writer.WriteStartElement("reward");
					writer.WriteAttributeString("type", "exp");
					writer.WriteAttributeString("count", exp_reward.getCount().ToString());
				writer.WriteEndElement();
			}
			else if(v_type == "SilverReward")
			{
				SilverReward silver_reward	 = (SilverReward) reward;
				writer.WriteStartElement("reward");
					writer.WriteAttributeString("type", "silver");
					writer.WriteAttributeString("count", silver_reward.getCount().ToString());
				writer.WriteEndElement();
			}
			else if(v_type == "ItemReward")
			{
				ItemReward ir = (ItemReward) reward;
				writer.WriteStartElement("reward");
					writer.WriteAttributeString("type", "item");
					writer.WriteAttributeString("id", ir.getItemId());
					writer.WriteAttributeString("count", ir.getCount().ToString());
				writer.WriteEndElement();
			}
			else if(v_type == "StuffReward")
			{
				StuffReward sr = (StuffReward) reward;
				writer.WriteStartElement("reward");
				writer.WriteAttributeString("type", "stuff_item");
				writer.WriteAttributeString("id", sr.getId());
				writer.WriteEndElement();
			}
		}

	}
	/// <summary>
	/// Finds rooms by id with a linear scan. addRoom and addRoomInfo skip ids that are already
	/// present, so lookups that stop at the first match see the only entry.
	/// </summary>
	public class PlayerRoomManager{

		List<RoomInfo> rooms;

		public PlayerRoomManager(){
			rooms = new List<RoomInfo> ();
		}

		public bool containsRoom(string room_id){
			if (rooms != null) {
				foreach (RoomInfo info in rooms) {
					if (info.getRoomId () == room_id) {
						return true;
					}
				}
			}
			return false;
		}

		public void addRoom(string room_id){
			if (!containsRoom (room_id)) {
				rooms.Add (new RoomInfo (room_id));
			}
		}
		public List<RoomInfo> getRooms(){
			return rooms;
		}

		/// <summary>
		/// Relies on the numeric order of the RoomLevel values; an unknown room gives false.
		/// </summary>
		public bool roomLevelIsGreaterThanOrEqual(string room_id, RoomLevel lvl){
			foreach (RoomInfo info in rooms) {
				if (info.getRoomId () == room_id && info.getRoomLevel() >= lvl) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Removes the first entry with the id; an unknown id does nothing.
		/// </summary>
		public void removeRoom(string room_id){
			int index = -1;
			for (int i = 0; i < rooms.Count; i++) {
				if (rooms [i].getRoomId () == room_id) {
					index = i;
					break;
				}
			}
			if (index >= 0) {
				rooms.RemoveAt (index);
			}
		}
		public RoomInfo getRoom(string room_id){
			foreach (RoomInfo info in rooms) {
				if (info.getRoomId () == room_id) {
					return info;
				}
			}
			return null;
		}
		/// <summary>
		/// An unknown room reports Beginner instead of failing.
		/// </summary>
		public RoomLevel getRoomLevel(string room_id){
			foreach (RoomInfo info in rooms) {
				if (info.getRoomId () == room_id) {
					return info.getRoomLevel ();
				}
			}
			return RoomLevel.Beginner;
		}

		public void addRoomInfo(RoomInfo ri){
			if(!containsRoom(ri.getRoomId()))
			{
				rooms.Add(ri);
			}
		}

		public List<string> getRoomIds(){
			// Returns a new list, so changing it does not affect rooms.
			return rooms.Select (r => r.getRoomId ()).ToList();
		}

		/// <summary>
		/// Raises the level one step per call: Beginner to Advanced to Detective to Explorer to
		/// Hunter. Hunter stays Hunter, and an unknown room is ignored.
		/// </summary>
		public void increaseRoomLevel(string room_id){
			foreach(RoomInfo info in rooms){
				if(info.getRoomId() == room_id){
					if(info.getRoomLevel() == RoomLevel.Beginner){
						info.setRoomLevel(RoomLevel.Advanced);
					}
					else if(info.getRoomLevel() == RoomLevel.Advanced){
						info.setRoomLevel(RoomLevel.Detective);
					}
					else if(info.getRoomLevel() == RoomLevel.Detective){
                        info.setRoomLevel(RoomLevel.Explorer);
					}
                    else if (info.getRoomLevel() == RoomLevel.Explorer) {
                        info.setRoomLevel(RoomLevel.Hunter);
                    }
                    else if (info.getRoomLevel() == RoomLevel.Hunter) {
                        info.setRoomLevel(RoomLevel.Hunter);
                    }
				}
			}
		}

		/// <summary>
		/// Only DayText, NightText and DayFigure are stored, with DayFigure kept as the shadow
		/// time. Other modes and unknown rooms change nothing.
		/// </summary>
		public void setMinTime(string room_id, RoomModeState mode, int time){
			foreach(RoomInfo info in rooms){
				if(info.getRoomId() == room_id){
	
					if(mode == RoomModeState.DayText){
						info.setMinDayTime(time);
					}
					else if(mode == RoomModeState.NightText){
						info.setMinNightTime(time);
					}
					else if(mode == RoomModeState.DayFigure){
						info.setMinShadowTime(time);
					}
				}
			}
		}

		/// <summary>
		/// int.MaxValue means no record. It is returned for an unknown room or an unhandled mode,
		/// and it is the value that resetRoomTimes sets.
		/// </summary>
		public int getMinTime(string room_id, RoomModeState mode){
			foreach(RoomInfo info in rooms){
				if(info.getRoomId() == room_id){
					if(mode == RoomModeState.DayText){
						return info.getMinDayTime();
					}
					else if(mode == RoomModeState.NightText){
						return info.getMinNightTime();
					}
					else if(mode == RoomModeState.DayFigure){
						return info.getMinShadowTime();
					}
				}
			}
			return int.MaxValue;
		}

		/// <summary>
		/// Records time as the new best only when it is strictly lower than the stored value, and
		/// reports whether it did. Example: with 90 stored, a time of 75 stores 75 and returns
		/// true, and a second 75 returns false. An unknown room or unhandled mode returns false.
		/// </summary>
		public bool isMinTime(string room_id, RoomModeState mode, int time){
			foreach(RoomInfo info in rooms){
				if(info.getRoomId() == room_id){
					if(mode == RoomModeState.DayText){
						if(time < info.getMinDayTime()){
							info.setMinDayTime(time);
							return true;
						}
						else{
							return false;
						}
					}
					else if(mode == RoomModeState.NightText){
						if(time < info.getMinNightTime()){
							info.setMinNightTime(time);
							return true;
						}
						else{
							return false;
						}
					}
					else if(mode == RoomModeState.DayFigure){
						if(time < info.getMinShadowTime()){
							info.setMinShadowTime(time);
							return true;
						}
						else{
							return false;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Sets experience on the first matching room. An unknown room is ignored silently, unlike
		/// in getRoomExp.
		/// </summary>
		public void setRoomExp(string room_id, int exp){
			foreach(RoomInfo info in rooms){
				if(info.getRoomId() == room_id){
					info.setRoomExp(exp);
					break;
				}
			}
		}

		/// <summary>
		/// An unknown room logs an error and yields 0.
		/// </summary>
		public int getRoomExp(string room_id){
			foreach(RoomInfo info in rooms){
				if(info.getRoomId() == room_id){
					return info.getRoomExp();
				}
			}
			Debug.LogError(" room not founded: " + room_id);
			return 0;
		}

		/// <summary>
		/// After a reset, any time is strictly below int.MaxValue, so the next isMinTime call for
		/// each mode records a new best.
		/// </summary>
		public void resetRoomTimes(string room_id){
			foreach(RoomInfo info in rooms){
				if(info.getRoomId() == room_id){
					info.setMinDayTime(int.MaxValue);
					info.setMinNightTime(int.MaxValue);
					info.setMinShadowTime(int.MaxValue);
				}
			}
		}

	}
}

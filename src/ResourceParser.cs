/*
 * Loads game configuration from XML text assets in the Resources "text/" folder and keeps the
 * results as lists, dictionaries and settings on a ResourceParser instance; the room list is a
 * static property shared by all instances. LoadAll first calls R.LoadResources, then runs every
 * parser in a fixed order, including the hint parser, and finally notifies each
 * ResourcesParsedHandler. ParseAll runs the same parsers but skips the hints, R.LoadResources and
 * the notification. Each list parser builds a fresh collection and replaces the stored one, so
 * running it again discards earlier contents, including quests added at runtime. Lookups then scan
 * these collections linearly: some parse on demand when their data is still null, and others
 * return null or a default.
 */
using System;
using System.Linq;
using System.Xml;
using UnityEngine;
using Framework;
using System.Collections.Generic;

public class ResourceParser
{
		public const string collectionItemsDescriptionResourcePath = "CollectionsItems";

		/// <summary>
		/// Stays null until parseHintObjects runs, and only LoadAll calls it, so after ParseAll
		/// alone getRandomHintObject finds null and returns null.
		/// </summary>
		private List<HintObject> hintObjects;

		/// <summary>
		/// Holds 0 until ParseRoomXmlDescriptions reads a top-level GameVersion element;
		/// GetCurrentGameVersion returns whatever is stored.
		/// </summary>
		private int mCurrentGameVersion;
	
		/// <summary>
		/// Starts empty and is replaced only when GameSettings contains an UpdateLink element,
		/// whose text is trimmed before storing.
		/// </summary>
		private string mUpdateLink = string.Empty;

		/// <summary>
		/// The quest lists stay null until parseQuests and parseGenericQuestDatas run, and the
		/// quest methods below iterate them without a null check, so those methods need LoadAll or
		/// ParseAll to have run first.
		/// </summary>
		private List<Quest> quests;
		private List<GenericQuestItems> genericQuestItems;
		private List<GenericQuestData> genericQuestDatas;

		/// <summary>
		/// stuffProducts is filled by parseStuffProducts, which parseStuffData calls before it
		/// reads the stuff file, so both lists are rebuilt together.
		/// </summary>
		private List<StuffData> stuffDataList;
		private List<StuffProduct> stuffProducts;

		#region - Public Properties.
		
		public List<InventoryObjectInfo> CollectionsItems {
				get;
				set;
		}
		
		public List<InventoryObjectInfo> BonusesItems {
				get;
				set;
		}
		
		public List<Collection> Collections {
				get;
				set;
		}
		
		public List<ChargersCollections> ChargersCollections {
				get;
				set;
		}
		
		public List<HelpText> HelpText {
				get;
				set;
		}
		
		public List<InventoryObjectInfo> ConsumableItems {
				get;
				set;
		}

		public List<InventoryObjectInfo> ToolsItems {
				get;
				set;
		}

		public List<InventoryObjectInfo> QuestItems {
				get;
				set;
		}

		public List<CollectionEffectsInfo> CollectionEffectsDescriptions {
				get;
				set;
		}

		public List<InventoryObjectInfo> NPCs {
				get;
				set;
		}

		public List<InventoryObjectInfo> Weapons {
				get;
				set;
		}

		public List<ChestData> chestDataList{
				get;
				set;
		}

		public List<ChestEffect> chestEffectList{
				get;
				set;
		}

		/// <summary>
		/// Filled from the children of the TEXTS element and keyed by each child's element name; a
		/// repeated element name makes Dictionary.Add throw.
		/// </summary>
		private Dictionary<string, string> Texts { get; set; }
		/// <summary>
		/// Maps a level number to the experience value read from the PlayerLevel entry's Exp
		/// attribute; GetExpForLevel and GetCeilLevelForExp read this table.
		/// </summary>
		public Dictionary<Int32, Int32> PlayerLevels { get; set; }
		public int DebugPlayerLevel { get; set; }
		public DebugInfo DebugInfo { get; set; } 
		/// <summary>
		/// Created and filled only when GameSettings has a NumberGeneratedObjectsForRoom element,
		/// so it stays null (or keeps its previous value) when that element is absent.
		/// </summary>
		public Dictionary<RoomLevel, int> NumberGeneratedObjectsForLevel { get; set; }
		/// <summary>
		/// Maps each entry's Number attribute to its Energy attribute. Like the previous
		/// dictionary, it is replaced only when a MaxEnergy element is present.
		/// </summary>
		public Dictionary<int, int> MaxEnergy { get; set; }
		public int NumberGoldForLevel { get; set; }

		public int SocialAvatarWidth { get; set; }
		public int SocialAvatarHeight { get; set; }

		public int WishlistAvatarWidth { get; set; }
		public int WishlistAvatarHeight { get; set; }

		public int GiftAvatarWidth { get; set; }
		public int GiftAvatarHeight { get; set; }
		#endregion

		/// <summary>
		/// Parses nothing, so every list and setting keeps its default until LoadAll, ParseAll or a
		/// single Parse method runs.
		/// </summary>
		public ResourceParser ()
		{
		}

		public int GetCurrentGameVersion ()
		{
				return mCurrentGameVersion;
		}

		public string GetUpdateLink ()
		{
				return mUpdateLink;
		}

		/// <summary>
		/// Reads text/hints and adds one HintObject for each "hint" child of a top-level "hints"
		/// element. Each hint needs both the text and image attributes, otherwise reading Value
		/// throws.
		/// </summary>
		private void parseHintObjects()
		{
				TextAsset hints = (TextAsset) Resources.Load ("text/hints", typeof(TextAsset));
				hintObjects = new List<HintObject>();
				XmlDocument doc=new XmlDocument();
				doc.LoadXml(hints.text);
				foreach (XmlNode node in doc) {
						if(node.Name == "hints")
						{
								foreach (XmlNode hintNode in node.ChildNodes) {
									if(hintNode.Name == "hint")
									{
											string text = hintNode.Attributes["text"].Value;
											string image = hintNode.Attributes["image"].Value;
											HintObject hO = new HintObject(text,image);
											hintObjects.Add(hO);
									}
								}
						}
				}

		}

		public HintObject getRandomHintObject()
		{
				if(hintObjects == null || hintObjects.Count == 0)
				{
						return null;
				}
				// The index is GS.rndGen.Next() reduced modulo the hint count, so a result of 7
				// with 3 hints picks index 1.
				int index = GS.rndGen.Next()%(hintObjects.Count);
				return hintObjects[index];
		}

		/// <summary>
		/// The call order matters only at the ends. R.LoadResources runs before any parsing, and
		/// sendMessageToHandlers runs last, so handlers are notified after every list and setting
		/// has been assigned.
		/// </summary>
		public void LoadAll ()
		{
				R.LoadResources ();

				ParseCollectionItems ();

				ParseBonuses ();

				// parseGenericQuestDatas also rebuilds the generic quest item list, because it
				// calls parseGenericQuestItems before reading its own file.
				parseQuests ();
				parseGenericQuestDatas();
				
				ParseCollections ();

				ParseChargersCollections ();
				
				ParseConsumableItems ();

				ParseHelpText ();

				ParseToolsItems ();

				ParseQuestItems ();

				ParseRoomXmlDescriptions ();

				ParseCollectionEffectsDescriptions ();

				ParseNPCs();

				ParseWeapons();

				parseHintObjects();

				ParseChestEffect();

				ParseChestData();

				parseStuffData();

				sendMessageToHandlers();
		}

		/// <summary>
		/// Calls OnResourcesParsed once for each element of the array returned by
		/// U.FindObjectsOfType for ResourcesParsedHandler, in array order.
		/// </summary>
		private void sendMessageToHandlers()
		{
				var robj1 = U.FindObjectsOfType<ResourcesParsedHandler>();
				for(int i = 0; i < robj1.Length;i++)
				{
						robj1[i].OnResourcesParsed();
				}
		}

		/// <summary>
		/// Поиск объекта NPC в базе
		/// </summary>
		/// <returns>The Object.</returns>
		/// <param name="pNPCId">P NPC identifier.</param>
		public InventoryObjectInfo GetNPC(String pNPCId)
		{
				// Matches PrefabId exactly, without trimming, and returns the first match. NPCs
				// must already be assigned (ParseNPCs always assigns a list, even an empty one).
				foreach (InventoryObjectInfo info  in NPCs) {
						if(info.PrefabId == pNPCId)
						{
								return info;
						}
				}
		return null;
		}

		/// <summary>
		/// Runs the same parsers in the same order as LoadAll, minus R.LoadResources, the hint
		/// parsing and the handler notification.
		/// </summary>
		public void ParseAll ()
		{
				ParseCollectionItems ();

				ParseBonuses ();

				parseQuests ();
				parseGenericQuestDatas();
		
				ParseCollections ();

				ParseChargersCollections ();
		
				ParseConsumableItems ();

				ParseHelpText ();

				ParseToolsItems ();

				ParseQuestItems ();

				ParseRoomXmlDescriptions ();

				ParseCollectionEffectsDescriptions ();
		
				ParseNPCs ();

				ParseWeapons ();

				ParseChestEffect();

				ParseChestData();

				parseStuffData();
		}

		/// <summary>
		/// Возвращает объем опыта для указанного уровня
		/// </summary>
		/// <returns>The exp for level.</returns>
		/// <param name="pLevel">P level.</param>
		public int GetExpForLevel (int pLevel)
		{
				// A missing table or a level without an entry returns int.MaxValue, so an
				// experience comparison against that level can never be met.
				if (PlayerLevels == null)
					return int.MaxValue;
		
				if (PlayerLevels.ContainsKey (pLevel))
						return PlayerLevels [pLevel];
				else
						return int.MaxValue;
		}

		/// <summary>
		/// Возвращает максимальный уровень игрока по переданному значению опыта
		/// </summary>
		/// <returns>The ceil level for exp.</returns>
		/// <param name="pExp">P exp.</param>
		public int GetCeilLevelForExp (int pExp)
		{
				// Without a table the result is 76, which is also the loop bound and the fallback.
				if (PlayerLevels == null)
						return 76;

				// The loop looks for the band i with PlayerLevels[i] <= pExp < PlayerLevels[i + 1]
				// and returns i + 1. For example, with {1:0, 2:100, 3:250}, an exp of 150 fails at
				// i=1 (150 is not below 100) and matches at i=2, so the result is 3. An exp of 0
				// matches at i=1 and gives 2. Values with no matching band, such as exp at or
				// above the last listed threshold, fall through to 76.
				for (int i = 1; i < 76; i++) {
						if (PlayerLevels.ContainsKey (i) && PlayerLevels.ContainsKey (i + 1) && pExp >= PlayerLevels [i] && pExp < PlayerLevels [i + 1])
								return i + 1;
				}

				return 76;
		}

		/// <summary>
		/// Является ли указанный объект объектом составного предмета
		/// </summary>
		/// <returns><c>true</c>, if collection object was ised, <c>false</c> otherwise.</returns>
		/// <param name="objId">Object identifier.</param>
		public bool IsCollectionObject (string objId)
		{
				// Compares objId with each collection item's PrefabId exactly, without trimming,
				// and returns false when the items are not loaded yet.
				if (CollectionsItems == null)
						return false;

				foreach (InventoryObjectInfo o in CollectionsItems) {
						if (objId == o.PrefabId)
								return true;
				}
				
				return false;
		}

		/// <summary>
		/// Возвращает список объектов входящих в составной предмет
		/// </summary>
		/// <returns>The objects for collection.</returns>
		/// <param name="collectionId">Collection identifier.</param>
		public List<String> GetObjectsForCollection (String collectionId)
		{
				// Returns an empty list rather than null when the items are not loaded. The match
				// on CollectionId is exact, unlike GetCollectionItems, which trims both sides.
				if (CollectionsItems == null)
						return new List<String> ();
				
				List<String> l = new List<string> ();
				foreach (InventoryObjectInfo o in CollectionsItems) {
						if (o.CollectionId == collectionId)
								l.Add (o.PrefabId);
				}
				
				return l;
		}
		
		/// <summary>
		/// Set from the AVATAR element of GameSettings; it stays null when that element is missing.
		/// </summary>
		public AvatarSize AvatarSizeVar { get; set; }

		public FacebookApplicationInfo  ApplicationInfo { get; set; }
        
		/// <summary>
		/// Plain holder for the Width and Height attributes of the AVATAR element; the width
		/// property is spelled Widht and must be used that way.
		/// </summary>
		public class AvatarSize
		{
				public int Widht { get; set; }

				public int Height { get; set; }
		}

		/// <summary>
		/// Holds the Id, Secret and RedirectURL attributes of the APPLICATION element, each
		/// trimmed, as ParseRoomXmlDescriptions reads them.
		/// </summary>
		public class FacebookApplicationInfo
		{
				public String ApplicationId { get; set; }

				public String ApplicationSecret { get; set; }

				public String RedirectURL { get; set; }

		}
		
		/// <summary>
		/// Содержит описание комнат
		/// </summary>
		/// <value>The room xml descriptinos.</value>
		public static List<RoomXmlDescription> RoomXmlDescriptinos { get; set; }

		/// <summary>
		/// Парсинг файла с текстом игры
		/// </summary>
		public void ParseRoomXmlDescriptions ()
		{
				// Resets Texts, PlayerLevels, DebugInfo and the static room list before parsing,
				// so a second call rebuilds them rather than adding to them. A second call also
				// repeats the PlayerLevel and TEXTS inserts against fresh dictionaries, which
				// keeps duplicate-key failures limited to repeats within one file.
				Texts = new Dictionary<string, string> ();
				PlayerLevels = new Dictionary<Int32, Int32> ();
				DebugInfo = new DebugInfo ();
			
				RoomXmlDescriptinos = new List<RoomXmlDescription> ();
				XmlDocument doc = new XmlDocument ();
				TextAsset textAsset = Resources.Load ("text/GameSettings", typeof(TextAsset)) as TextAsset;
				doc.LoadXml (textAsset.text);
 
				// Treats the document's first child as the root and inspects only that root's
				// direct children. Several independent if blocks test each child, so the order of
				// sections in the file does not matter.
				XmlNode rootNode = doc.ChildNodes [0];
				foreach (XmlNode node in rootNode.ChildNodes) {
						// Section names are matched in two ways. ROOMS, AVATAR, APPLICATION,
						// TEXTS, PLAYERLEVEL and DEBUG are compared after ToUpper, so any letter
						// case works. The later sections, such as MaxEnergy or GameVersion, must
						// match their exact case after trimming.
						if (node.Name.Trim ().ToUpper () == "ROOMS") {
								foreach (XmlNode subNode in node.ChildNodes) {
										// Every room child must carry Id, Level, Price and
										// Money2Price attributes as valid integers (except Id), or
										// the parse throws. The child elements below are optional
										// and default to empty strings or 0.
										String id = subNode.Attributes ["Id"].Value;
										int minimalLevel = int.Parse (subNode.Attributes ["Level"].Value);
										string nameRaw = string.Empty;
										string timeMachine = string.Empty;
										string description = string.Empty;
										int resultMoney = 0;
										int resultExp = 0;
										int requiredEnergy = 0;
						
										int price = int.Parse (subNode.Attributes ["Price"].Value);
										int money2 = int.Parse (subNode.Attributes ["Money2Price"].Value);
						
										// Each recognised child element overwrites its local
										// value, so if a room lists NAME twice, the last one wins.
										// Unrecognised elements are ignored.
										foreach (XmlNode childNode in subNode.ChildNodes) {
												if (childNode.Name.Trim ().ToUpper () == "NAME")
														nameRaw = childNode.InnerText.Trim ();
							
												if (childNode.Name.Trim ().ToUpper () == "TIMEMACHINE")
														timeMachine = childNode.InnerText.Trim ();
							
												if (childNode.Name.Trim ().ToUpper () == "DESCRIPTION")
														description = childNode.InnerText.Trim ();
							
												if (childNode.Name.Trim ().ToUpper () == "RESULTMONEY")
														resultMoney = int.Parse (childNode.InnerText.Trim ());
							
												if (childNode.Name.Trim ().ToUpper () == "RESULTEXP")
														resultExp = int.Parse (childNode.InnerText.Trim ());

												if (childNode.Name.Trim ().ToUpper () == "REQUIREDENERGY")
														requiredEnergy = int.Parse (childNode.InnerText.Trim ());
										}

										var rXml = new RoomXmlDescription 
										{ 
												Id = id, 
												TimeMachone = timeMachine, 
												MinLevel = minimalLevel,  
												Price = price, 
												Money2Price = money2, 
												ResultMoney = resultMoney, 
												ResultExp = resultExp, 
												RequiredEnergy = requiredEnergy
										};

										// The name and description go through setNameLoc and
										// setDescription instead of the initializer, so
										// RoomXmlDescription decides how the raw text is stored.
										rXml.setNameLoc(nameRaw);
										rXml.setDescription(description);

										RoomXmlDescriptinos.Add(rXml);
								}
						}

						if (node.Name.Trim ().ToUpper () == "AVATAR") {
								AvatarSize size = new AvatarSize { Widht = int.Parse (node.Attributes ["Width"].Value), Height = int.Parse (node.Attributes ["Height"].Value) };
								AvatarSizeVar = size;
						}

						if (node.Name.Trim ().ToUpper () == "APPLICATION") {

								FacebookApplicationInfo info = new FacebookApplicationInfo { 
										ApplicationId = node.Attributes ["Id"].Value.Trim (), 
										ApplicationSecret = node.Attributes ["Secret"].Value.Trim (), 
										RedirectURL = node.Attributes ["RedirectURL"].Value.Trim () 
								};

								ApplicationInfo = info;
						}

						if (node.Name.Trim ().ToUpper () == "TEXTS") {

								foreach (XmlNode subNode in node.ChildNodes) {
										// Keys are the child element names exactly as written,
										// untrimmed and with their original case.
										Texts.Add (subNode.Name, subNode.InnerText.Trim ());
								}
						}

						// Each entry needs integer Number and Exp attributes. A repeated Number
						// makes Add throw, and that aborts the rest of the GameSettings parse.
						if (node.Name.Trim ().ToUpper () == "PLAYERLEVEL") {
								foreach (XmlNode subNode in node.ChildNodes)
										PlayerLevels.Add (int.Parse (subNode.Attributes ["Number"].Value), int.Parse (subNode.Attributes ["Exp"].Value));
						}

						// Debug child names are matched case-sensitively: PlayerNumber sets
						// DebugPlayerLevel, IsDebug is parsed with bool.Parse (accepting True or
						// False in any case), and LoadedGroup sets the group index.
						if (node.Name.Trim ().ToUpper () == "DEBUG") {
								foreach (XmlNode subNode in node.ChildNodes) {
										if (subNode.Name.Trim () == "PlayerNumber")
												DebugPlayerLevel = int.Parse (subNode.InnerText);

										if (subNode.Name.Trim () == "IsDebug")
												DebugInfo.IsDebug = bool.Parse (subNode.InnerText.Trim ());

										if (subNode.Name.Trim () == "LoadedGroup")
												DebugInfo.GroupIndex = int.Parse (subNode.InnerText.Trim ());
								}
						}

						// Each Level attribute must be a RoomLevel member name, since Enum.Parse
						// is case-sensitive here and throws on an unknown name; a repeated level
						// makes Add throw.
						if (node.Name.Trim () == "NumberGeneratedObjectsForRoom") {
								NumberGeneratedObjectsForLevel = new Dictionary<RoomLevel, int> ();

								foreach (XmlNode subNode in node.ChildNodes) {
										RoomLevel level = (RoomLevel)Enum.Parse (typeof(RoomLevel), subNode.Attributes ["Level"].Value.Trim ());
										int number = int.Parse (subNode.Attributes ["Count"].Value);
										NumberGeneratedObjectsForLevel.Add (level, number);
								}
						}

						if (node.Name.Trim () == "MaxEnergy") {
								MaxEnergy = new Dictionary<Int32, int> ();
				
								foreach (XmlNode subNode in node.ChildNodes) {
										int number = int.Parse (subNode.Attributes ["Number"].Value);
										int half = int.Parse (subNode.Attributes ["Energy"].Value);
										MaxEnergy.Add (number, half);
								}
						}

						if (node.Name.Trim () == "NumberGoldForLevel") {
								NumberGoldForLevel = int.Parse (node.InnerText.Trim ());
						}

						if (node.Name.Trim () == "SocialTopAvatar") {
								SocialAvatarWidth = int.Parse(node.Attributes["Width"].Value);
								SocialAvatarHeight = int.Parse (node.Attributes["Height"].Value);
						}

						if (node.Name.Trim () == "WishlistAvatar") {
								WishlistAvatarWidth = int.Parse(node.Attributes ["Width"].Value);
								WishlistAvatarHeight = int.Parse (node.Attributes ["Height"].Value);
						}

						if (node.Name.Trim () == "GiftAvatar") {
								GiftAvatarWidth = int.Parse(node.Attributes ["Width"].Value);
								GiftAvatarHeight = int.Parse (node.Attributes ["Height"].Value);
						}

						// GameVersion text is parsed without trimming, unlike most other values
						// here; int.Parse still accepts surrounding whitespace.
						if (node.Name.Trim () == "GameVersion") {
								mCurrentGameVersion = int.Parse(node.InnerText);
						}
						
						if (node.Name.Trim () == "UpdateLink") {
								mUpdateLink = node.InnerText.Trim ();
						}
				}
		}
		
		/// <summary>
		/// Возвращает описание комнаты по ее id
		/// </summary>
		/// <returns>The room xml description.</returns>
		/// <param name="roomId">Room identifier.</param>
		public RoomXmlDescription GetRoomXmlDescription (String roomId)
		{
				// Parses GameSettings on demand when the static room list is null. That parse also
				// resets Texts, PlayerLevels and the other settings. Both ids are trimmed before
				// the comparison, and the first match is returned.
				if (RoomXmlDescriptinos == null)
				{
						ParseRoomXmlDescriptions ();
				}
				
				foreach (RoomXmlDescription rXml in RoomXmlDescriptinos) {
						if (rXml.Id.Trim () == roomId.Trim ())
								return rXml;
				}
				
				return null;
		}

		/// <summary>
		/// Возвращает список объектов, входящих в составной предмет
		/// </summary>
		/// <returns>The collection items.</returns>
		/// <param name="collectionId">Collection identifier.</param>
		public List<InventoryObjectInfo> GetCollectionItems (String collectionId)
		{
				// Returns null when items are not loaded, and otherwise a new list, possibly
				// empty, of items whose trimmed CollectionId equals the trimmed argument.
				if (CollectionsItems == null)
						return null;
		
				return (from ci in CollectionsItems where ci.CollectionId.Trim () == collectionId.Trim () select ci).ToList ();
		}

		/// <summary>
		/// Возвращает составной предмет для указанной позиции на поле
		/// </summary>
		/// <returns>The collection.</returns>
		/// <param name="page">Page.</param>
		/// <param name="pagePos">Page position.</param>
		public Collection GetCollection (int page, int pagePos)
		{
				// Parses the collections file on demand, then returns the first collection at that
				// page and position, or null when none matches.
				if (Collections == null) {
						ParseCollections ();
				}
		
		
				return (from c in Collections where c.Page == page && c.PagePos == pagePos select c).FirstOrDefault ();
		}
		
		/// <summary>
		/// Возвращает составной предмет с указанным Id из xml файла
		/// </summary>
		/// <returns>The collection.</returns>
		/// <param name="id">Identifier.</param>
		public Collection GetCollection (string id)
		{
				// Unlike the page overload, this one does not parse on demand and returns null
				// until ParseCollections has run; ids are compared trimmed.
				if (Collections == null)
				{
						return null;
				}
				
				foreach (Collection c in Collections) 
				{
						if (c.Id.Trim () == id.Trim ())
								return c;
				}
				
				return null;
		}

		/// <summary>
		/// Возвращает дополнительную информацию для объекта с указанным идентификатором.
		/// </summary>
		/// <returns>The object info for prefab identifier.</returns>
		/// <param name="prefabId">Prefab identifier.</param>
		public InventoryObjectInfo GetObjectInfoForPrefabId (String prefabId)
		{
				// Searches the loaded lists in a fixed order (collection items, bonuses,
				// consumables, tools, quest items, NPCs, weapons) and returns the first trimmed
				// PrefabId match. A prefab id present in two lists therefore resolves to the
				// earlier list, and lists that are still null are skipped.
				if (CollectionsItems != null) {
						foreach (InventoryObjectInfo ii in CollectionsItems) {
								if (ii.PrefabId.Trim () == prefabId.Trim ())
										return ii;
						}
				}

				if (BonusesItems != null) {
						foreach (InventoryObjectInfo ii in BonusesItems) {
								if (ii.PrefabId.Trim () == prefabId.Trim ())
										return ii;
						}
				}

				if (ConsumableItems != null) {
						foreach (InventoryObjectInfo ii in ConsumableItems) {
								if (ii.PrefabId.Trim () == prefabId.Trim ())
										return ii;
						}
				}

				if (ToolsItems != null) {
						foreach (InventoryObjectInfo ii in ToolsItems) {
								if (ii.PrefabId.Trim () == prefabId.Trim ())
										return ii;
						}
				}

				if (QuestItems != null) {
						foreach (InventoryObjectInfo ii in QuestItems) {
								if (ii.PrefabId.Trim () == prefabId.Trim ())
										return ii;
						}
				}

				if (NPCs != null) {
						foreach (InventoryObjectInfo ii in NPCs) {
								if (ii.PrefabId.Trim () == prefabId.Trim ())
										return ii;
						}
				}

				if (Weapons != null) {
						foreach (InventoryObjectInfo ii in Weapons) {
								if (ii.PrefabId.Trim () == prefabId.Trim ())
										return ii;
						}
				}

				return null;
		}

		/// <summary>
		/// Возвращает имя объекта по его идентификатору
		/// </summary>
		/// <returns>The object name.</returns>
		/// <param name="prefabId">Prefab identifier.</param>
		public string GetObjectName(string prefabId)
		{
				// Returns an empty string for an unknown id; otherwise the name comes from
				// getNameLoc on the entry found by GetObjectInfoForPrefabId.
				InventoryObjectInfo info = GetObjectInfoForPrefabId(prefabId);
				if(info == null)
				{
						return string.Empty;
				}
				return info.getNameLoc();
		}

		#region - Collections - 
		/// <summary>
		/// Парсит файл со списком составных предметов.
		/// </summary>
		/// <returns>List.</returns>
		public void ParseCollections ()
		{
				// Reads only "collection" elements under a top-level "collections" element. The
				// id, effect, page and pagepos attributes are all required, and effect must name a
				// CollectionEffect member exactly, or Enum.Parse throws.
				List<Collection> collections = new List<Collection> ();
				TextAsset collectionsTextAsset = Utility.loadTextAsset ("text/XMLCollections");
				XmlDocument doc = new XmlDocument ();
				doc.LoadXml (collectionsTextAsset.text);
				
				foreach (XmlNode node in doc) {
						if (node.Name == "collections") {
								foreach (XmlNode collectionNode in node.ChildNodes) {
										if (collectionNode.Name == "collection") {
												Collection collection = new Collection {
														Id = collectionNode.Attributes ["id"].Value,
														Effect = (CollectionEffect) Enum.Parse (typeof(CollectionEffect), collectionNode.Attributes ["effect"].Value),
														Page = int.Parse (collectionNode.Attributes ["page"].Value),
														PagePos = int.Parse (collectionNode.Attributes ["pagepos"].Value)
												};

												collection.setNameLoc(collectionNode.Attributes ["name"].Value);
												collections.Add (collection);
										}
								}
						}
				}
				
				// The new list is assigned only after the whole file parses, so an exception
				// partway through leaves the previous Collections value in place.
				Collections = collections;
		}

		/// <summary>
		/// Парсинг файла ChargersCollections.xml
		/// </summary>
		public void ParseChargersCollections ()
		{
				// Each "chargers" entry needs all six attributes, with the three need/page values
				// as integers. As with ParseCollections, the property is replaced only after the
				// loop completes.
				List<ChargersCollections> collections = new List<ChargersCollections> ();
				TextAsset collectionsTextAsset = Utility.loadTextAsset ("text/XMLChargersCollections");
				XmlDocument doc = new XmlDocument ();
				doc.LoadXml (collectionsTextAsset.text);
				
				foreach (XmlNode node in doc) {
						if (node.Name == "ChargersCollections") {
								foreach (XmlNode collectionNode in node.ChildNodes) {
										if (collectionNode.Name == "chargers") {
												ChargersCollections collection = new ChargersCollections {
														CollectionId = collectionNode.Attributes ["collectionid"].Value,
														ChargersA = collectionNode.Attributes ["chargersA"].Value,
														NeedChargersA = int.Parse (collectionNode.Attributes ["needChargersA"].Value),
														ChargersB = collectionNode.Attributes ["chargersB"].Value,
														NeedChargersB = int.Parse (collectionNode.Attributes ["needChargersB"].Value),
														PageColl = int.Parse (collectionNode.Attributes ["pageColl"].Value)
												};
												
												collections.Add (collection);
										}
								}
						}
				}
				
				ChargersCollections = collections;
		}
		#endregion

		public void ParseCollectionItems ()
		{
				CollectionsItems = GetXmlCollectionItems ();

		}
		
		/// <summary>
		/// Uses the document's first child as the root. A fresh InventoryObjectInfo is created for
		/// every child, but only "item" elements are filled and added. All string attributes are
		/// trimmed, and mode must name a RoomModeState member.
		/// </summary>
		private List<InventoryObjectInfo> GetXmlCollectionItems ()
		{
				List<InventoryObjectInfo> items = new List<InventoryObjectInfo> ();
				TextAsset asset = (TextAsset)Resources.Load ("text/XMLCollectionItems", typeof(TextAsset));
				XmlDocument doc = new XmlDocument ();
				doc.LoadXml (asset.text);
				
				XmlNode node = doc.ChildNodes [0];
				foreach (XmlNode subNode in node.ChildNodes) {
						InventoryObjectInfo info = new InventoryObjectInfo ();
						
						if (subNode.Name == "item") {
								info.PrefabId = subNode.Attributes ["id"].Value.Trim ();

								info.setNameLoc(subNode.Attributes["name"].Value.Trim());

								info.RoomId = subNode.Attributes ["roomid"].Value.Trim ();
								info.Probability = float.Parse (subNode.Attributes ["probability"].Value.Trim ());
								info.Rank = int.Parse (subNode.Attributes ["rank"].Value.Trim ());
								info.RoomMode = (RoomModeState)Enum.Parse (typeof(RoomModeState), subNode.Attributes ["mode"].Value.Trim ());
								info.InventoryId = subNode.Attributes ["inventoryid"].Value.Trim ();
								info.CollectionId = subNode.Attributes ["collectionid"].Value.Trim ();
								info.CollectionPos = int.Parse (subNode.Attributes ["collectionpos"].Value.Trim ());
								
								info.ObjectType = InventoryObjectType.CollectionsItem;
								
								items.Add (info);
						}
				}

				return items;
		}

		#region - Bonuses - 

		/// <summary>
		/// Treats every child of the root as a bonus without checking its name. Id becomes both
		/// PrefabId and InventoryId; Money1 and Money2 map to Price1 and Price2, and Type must name
		/// a BonusType member.
		/// </summary>
		public void ParseBonuses ()
		{
				TextAsset textAsset = (TextAsset)Resources.Load ("text/Bonuses", typeof(TextAsset));
				XmlDocument doc = new XmlDocument ();
				doc.LoadXml (textAsset.text);
				
				XmlNode rootNode = doc.ChildNodes [0];
				List<InventoryObjectInfo> objects = new List<InventoryObjectInfo> ();

				foreach (XmlNode node in rootNode.ChildNodes) {

						InventoryObjectInfo info = new InventoryObjectInfo ();
						info.ObjectType = InventoryObjectType.Bonuses;
						info.PrefabId = info.InventoryId = node.Attributes ["Id"].Value.Trim ();

						info.setNameLoc(node.Attributes["Name"].Value.Trim());

						info.TypeOfBonus = (BonusType)Enum.Parse (typeof(BonusType), node.Attributes ["Type"].Value.Trim ());
						info.BonusTime = int.Parse (node.Attributes ["Time"].Value.Trim ());
						info.Price1 = int.Parse (node.Attributes ["Money1"].Value.Trim ());
						info.Price2 = int.Parse (node.Attributes ["Money2"].Value.Trim ());
						info.BonusValue = int.Parse (node.Attributes ["BonusValue"].Value.Trim ());
						info.setBonusDescriptionLoc(node.Attributes["Description"].Value.Trim());


						objects.Add (info);
				}

				BonusesItems = objects;
		}

		#endregion

		#region - Consumable - 

		/// <summary>
		/// Only the Id attribute is required. The other fields come from child elements matched by
		/// trimmed name, unknown children are ignored, and a missing child leaves that field at its
		/// default.
		/// </summary>
		public void ParseConsumableItems ()
		{
				TextAsset textAsset = (TextAsset)Resources.Load ("text/Consumable", typeof(TextAsset));
				XmlDocument doc = new XmlDocument ();
				doc.LoadXml (textAsset.text);
				
				XmlNode rootNode = doc.ChildNodes [0];
				List<InventoryObjectInfo> objects = new List<InventoryObjectInfo> ();
				
				foreach (XmlNode node in rootNode.ChildNodes) {
						
						InventoryObjectInfo info = new InventoryObjectInfo ();
						info.ObjectType = InventoryObjectType.ConsumableItems;
						info.PrefabId = node.Attributes ["Id"].Value.Trim ();
						
						foreach (XmlNode subNode in node.ChildNodes) {
								switch (subNode.Name.Trim ()) {


								case "Name":
										info.setNameLoc(subNode.InnerText.Trim());
										break;

								case "Count":
										info.ConsumableCount = int.Parse (subNode.InnerText.Trim ());
										break;
										
								case "Effect":
										info.ConsumableEffect = (ConsumableEffect)Enum.Parse (typeof(ConsumableEffect), subNode.InnerText.Trim ());
										break;
										
								case "Description":
										info.setConsumableDescriptionLoc(subNode.InnerText.Trim());
										break;
										
								case "Money1":
										info.Price1 = int.Parse (subNode.InnerText.Trim ());
										break;
										
								case "Money2":
										info.Price2 = int.Parse (subNode.InnerText.Trim ());
										break;
										
								case "Value":
										info.ConsumableValue = int.Parse (subNode.InnerText.Trim ());
										break;
								}
						}
						
						objects.Add (info);
				}
				
				ConsumableItems = objects;
		}

		#endregion

		#region - Tools - 
		
		/// <summary>
		/// Follows the same pattern as consumables. Effect must name a ToolsEffect member, and
		/// Money1 and Money2 fill Price1 and Price2.
		/// </summary>
		public void ParseToolsItems ()
		{
				TextAsset textAsset = (TextAsset)Resources.Load ("text/Tools", typeof(TextAsset));
				XmlDocument doc = new XmlDocument ();
				doc.LoadXml (textAsset.text);
				
				XmlNode rootNode = doc.ChildNodes [0];
				List<InventoryObjectInfo> objects = new List<InventoryObjectInfo> ();
				
				foreach (XmlNode node in rootNode.ChildNodes) {
						
						InventoryObjectInfo info = new InventoryObjectInfo ();
						info.ObjectType = InventoryObjectType.Tools;
						info.PrefabId = node.Attributes ["Id"].Value.Trim ();
						
						foreach (XmlNode subNode in node.ChildNodes) {
								switch (subNode.Name.Trim ()) {
								case "Name":
										info.setNameLoc(subNode.InnerText.Trim());
										break;
										
								case "Effect":
										info.ToolsEffect = (ToolsEffect)Enum.Parse (typeof(ToolsEffect), subNode.InnerText.Trim ());
										break;
										
								case "Description":
										info.setToolDescriptionLoc(subNode.InnerText.Trim());
										break;
										
								case "Money1":
										info.Price1 = int.Parse (subNode.InnerText.Trim ());
										break;
										
								case "Money2":
										info.Price2 = int.Parse (subNode.InnerText.Trim ());
										break;
								}
						}
						
						objects.Add (info);
				}
				
				ToolsItems = objects;
		}
		
		#endregion
		
		#region - QuestItems - 

		/// <summary>
		/// Each child of the root becomes a quest item from its Id and Name attributes alone, with
		/// no element-name filter.
		/// </summary>
		public void ParseQuestItems ()
		{
				TextAsset textAsset = (TextAsset)Resources.Load ("text/QuestItemsDescription", typeof(TextAsset));
				XmlDocument doc = new XmlDocument ();
				doc.LoadXml (textAsset.text);
				
				XmlNode rootNode = doc.ChildNodes [0];
				List<InventoryObjectInfo> objects = new List<InventoryObjectInfo> ();
				
				foreach (XmlNode node in rootNode.ChildNodes) {
						
						InventoryObjectInfo info = new InventoryObjectInfo ();
						info.ObjectType = InventoryObjectType.QuestItem;
						info.PrefabId = node.Attributes ["Id"].Value.Trim ();
						info.setNameLoc(node.Attributes["Name"].Value.Trim());
						
						objects.Add (info);
				}

				QuestItems = objects;
		}

		#endregion

		#region - HelpText - 

		public void ParseHelpText ()
		{
				// Loads the file through Utility.loadTextAsset and keeps only "help_text" entries
				// under a top-level "XMLHelpText" element; each needs title, subtitle and content
				// attributes.
				List<HelpText> texts = new List<HelpText> ();
				TextAsset textsTextAsset = Utility.loadTextAsset ("text/XMLHelp");
				XmlDocument doc = new XmlDocument ();
				doc.LoadXml (textsTextAsset.text);
					
				foreach (XmlNode node in doc) {
						if (node.Name == "XMLHelpText") {
								foreach (XmlNode helpTextNode in node.ChildNodes) {
										if (helpTextNode.Name == "help_text") {
												HelpText text = new HelpText {
														Title = helpTextNode.Attributes ["title"].Value,
														Subtitle = helpTextNode.Attributes ["subtitle"].Value,
														Content = helpTextNode.Attributes ["content"].Value
												};
												
												texts.Add (text);
										}
								}
						}
				}
				
				HelpText = texts;
		}

		#endregion


		/// <summary>
		/// Parses GameSettings on demand, with the same resetting side effects as
		/// GetRoomXmlDescription, and then logs each room's ToString output.
		/// </summary>
		public void PrintRoomXmlDescriptions ()
		{
				if (RoomXmlDescriptinos == null)
				{
						ParseRoomXmlDescriptions ();
				}
				
				foreach (RoomXmlDescription rXml in RoomXmlDescriptinos) {
						Debug.Log (rXml.ToString ());
				}
		}

/// <summary>
/// Парсит xml файл с эффектами составных предметов + бонус от пызырей
/// </summary>
/// <returns>The collection effects descriptions.</returns>
public List<CollectionEffectsInfo> ParseCollectionEffectsDescriptions ()
{
		// The text is trimmed before LoadXml. The property and the return value are set on both
		// paths, so callers get an empty list rather than null when the asset cannot be loaded.
		TextAsset textAsset = Resources.Load ("text/CollectionEffects", typeof(TextAsset)) as TextAsset;
		
		if (textAsset != null) {
				XmlDocument doc = new XmlDocument ();
				doc.LoadXml (textAsset.text.Trim ());
				
				XmlNode rootNode = doc.ChildNodes [0];
				List<CollectionEffectsInfo> descriptions = new List<CollectionEffectsInfo> ();
				
				foreach (XmlNode node in rootNode.ChildNodes) {
						// Only "Collection" elements count. Their "Effect" children are collected
						// in document order as trimmed strings, and a collection with no effects
						// gets an empty list.
						if (node.Name.Trim () == "Collection") {
								string collectionId = node.Attributes ["Id"].Value.Trim ();
								List<string> effects = new List<string> ();
								foreach (XmlNode subNode in node.ChildNodes) {
										if (subNode.Name.Trim () == "Effect")
												effects.Add (subNode.InnerText.Trim ());
								}
								
								CollectionEffectsInfo info = new CollectionEffectsInfo (collectionId, effects);
								descriptions.Add (info);
						}
				}
				
				CollectionEffectsDescriptions = descriptions;
				
				return descriptions;
		} else {
				Debug.LogError ("Not open CollectionEffects.xml file");
				
				CollectionEffectsDescriptions = new List<CollectionEffectsInfo> ();
				return new List<CollectionEffectsInfo> ();
		}
}

/// <summary>
/// When the asset cannot be loaded, NPCs becomes an empty list rather than null, so GetNPC and the
/// prefab lookup still work.
/// </summary>
public void ParseNPCs ()
{
		TextAsset textAsset = Resources.Load ("text/npcs", typeof(TextAsset)) as TextAsset;
		List<InventoryObjectInfo> npcsList = new List<InventoryObjectInfo> ();
		if (textAsset != null) {
				XmlDocument doc = new XmlDocument ();
				doc.LoadXml (textAsset.text.Trim ());

				XmlNode npcsNode = null;				
				// Uses the first top-level element named exactly NPCS and stops searching there.
				foreach (XmlNode node in doc)
				{
						if (node.Name == "NPCS")
						{
								npcsNode = node;
								break;
						}
				}

				foreach (XmlNode npc in npcsNode.ChildNodes)
				{
						if(npc.Name == "NPC")
						{
								InventoryObjectInfo newInfo = new InventoryObjectInfo();
								foreach (XmlNode node in npc.ChildNodes) 
								{
										if(node.Name == "Id")
										{
												newInfo.PrefabId = node.InnerText.Trim();
										}
										if(node.Name == "Name")
										{
												newInfo.setNameLoc(node.InnerText.Trim());
										}
										if(node.Name == "Weapon")
										{
												newInfo.npcKillWeaponId = node.InnerText.Trim();
										}
										if(node.Name == "Silver")
										{
												newInfo.npcRewardMoney = int.Parse(node.InnerText.Trim());
										}
										if(node.Name == "Exp")
										{
												newInfo.npcRewardExp = int.Parse(node.InnerText.Trim());
										}
										if(node.Name == "Speech")
										{
												newInfo.npcSpeech = node.InnerText.Trim();
										}
										if(node.Name == "Reward")
										{
												// Each Reward element starts a new list, so if an
												// NPC has two Reward elements, only the items of the
												// last one are kept. Every Item needs an Id and a
												// Prob attribute.
												newInfo.npcRewardList = new List<NPCRewardData>();
												foreach (XmlNode reward in node.ChildNodes) 
												{
														if(reward.Name == "Item")
														{
																NPCRewardData rewardData = new NPCRewardData();
																rewardData.itemId = reward.Attributes["Id"].Value;
																rewardData.prob = float.Parse(reward.Attributes["Prob"].Value);
																newInfo.npcRewardList.Add(rewardData);
														}
												}
										}
								}
								// The type is set after the child loop, so every parsed NPC is
								// tagged Monster regardless of its content.
								newInfo.ObjectType = InventoryObjectType.Monster;
								npcsList.Add(newInfo);
						}
				}
		}
		
		NPCs = npcsList;
}

/// <summary>
/// Mirrors ParseNPCs but looks for a top-level WEAPONS element and WEAPON children. An asset that
/// fails to load leaves Weapons as an empty list.
/// </summary>
public void ParseWeapons ()
{
		TextAsset textAsset = Resources.Load ("text/weapons", typeof(TextAsset)) as TextAsset;
		List<InventoryObjectInfo> weaponList = new List<InventoryObjectInfo> ();
		if (textAsset != null) {
				XmlDocument doc = new XmlDocument ();
				doc.LoadXml (textAsset.text.Trim ());
				
				XmlNode npcsNode = null;				
				foreach (XmlNode node in doc)
				{
						if (node.Name == "WEAPONS")
						{
								npcsNode = node;
								break;
						}
				}
				
				foreach (XmlNode npc in npcsNode.ChildNodes)
				{
						if(npc.Name == "WEAPON")
						{
								InventoryObjectInfo newInfo = new InventoryObjectInfo();
								foreach (XmlNode node in npc.ChildNodes) 
								{
										if(node.Name == "Id")
										{
												newInfo.PrefabId = node.InnerText.Trim();
										}
										if(node.Name == "Name")
										{
												newInfo.setNameLoc(node.InnerText.Trim());
										}
										if(node.Name == "Prob")
										{
												newInfo.weapProb = float.Parse(node.InnerText.Trim());
										}
										if(node.Name == "Description") 
										{
												newInfo.setWeaponDescriptionLoc(node.InnerText.Trim());
										}
										// PriceGold fills Price2 and PriceSilver fills Price1, the
										// same slots that Money2 and Money1 fill in the other
										// parsers.
										if(node.Name == "PriceGold")
										{
												newInfo.Price2 = int.Parse(node.InnerText.Trim());
										}
										if(node.Name == "PriceSilver")
										{
												newInfo.Price1 = int.Parse(node.InnerText.Trim());
										}
								}
								newInfo.ObjectType = InventoryObjectType.Weapon;
								weaponList.Add(newInfo);
						}
				}
		}
		
		Weapons = weaponList;
}

// Quest work >>
public QuestType getQuestType(string questId)
{
		// An unknown id is logged as an error and answered with QuestType.search, so callers
		// cannot tell a missing quest from a real search quest by the return value.
		foreach (Quest q in quests) 
		{
				if(q.getId() == questId)
				{
						return q.getQuestType();
				}
		}
		Debug.LogError(string.Format("Quest with id {0} not founded",questId));
		return QuestType.search;
}

/// <summary>
/// Compares ids exactly and returns the first match, or null.
/// </summary>
public Quest getQuest(string id)
{
		foreach (Quest q in quests)
		{
				if(q.getId() == id)
				{
						return q;
				}
		}
		return null;
}

/// <summary>
/// Returns the stored list itself, so a caller that changes it changes the parser's quest state.
/// </summary>
public List<Quest> getQuests()
{
		return quests;
}

/// <summary>
/// Each "quest" child of the top-level "quests" element is turned into a Quest by
/// Quest.getFromXmlNode, in document order.
/// </summary>
private void parseQuests()
{
		TextAsset questsAsset = (TextAsset) Resources.Load ("text/quests", typeof(TextAsset));
		XmlDocument doc=new XmlDocument();
		doc.LoadXml(questsAsset.text);
		quests = new List<Quest>();
		foreach (XmlNode node in doc) 
		{
				if(node.Name == "quests")
				{
						foreach (XmlNode quest in node.ChildNodes) 
						{
								if(quest.Name == "quest")
								{
										quests.Add(Quest.getFromXmlNode(quest));
								}
						}
				}
		}
}

// <<
public List<GenericQuestItems> getGenericQuestItems()
{
		return genericQuestItems;
}

/// <summary>
/// Each "entry" needs an integer min_level attribute and gathers the id attributes of its "item"
/// children, in order, into one GenericQuestItems.
/// </summary>
private void parseGenericQuestItems()
{
				TextAsset itemsAsset = (TextAsset) Resources.Load ("text/generic_quest_items", typeof(TextAsset));
				XmlDocument doc=new XmlDocument();
				doc.LoadXml(itemsAsset.text);
				genericQuestItems = new List<GenericQuestItems>();
				foreach (XmlNode node in doc) {
						if(node.Name == "entries")
						{
								foreach (XmlNode entry in node.ChildNodes) 
								{
										if(entry.Name == "entry")
										{
												int minLevel = int.Parse(entry.Attributes["min_level"].Value);
												List<string>ids = new List<string>();
												foreach (XmlNode item in entry.ChildNodes) 
												{
														if(item.Name == "item")
														{
																string id = item.Attributes["id"].Value;
																ids.Add(id);
														}
												}
												GenericQuestItems genericQuestItem = new GenericQuestItems(minLevel,ids);
												genericQuestItems.Add(genericQuestItem);
										}
								}
						}
				}
}

public List<GenericQuestData> getGenericQuestData()
{
		return genericQuestDatas;
}

private void parseGenericQuestDatas()
{
				// The generic item list is rebuilt first, so calling this method alone keeps both
				// generic lists in step.
				parseGenericQuestItems();
				TextAsset dataAsset = (TextAsset) Resources.Load ("text/generic_quest_data", typeof(TextAsset));
				XmlDocument doc=new XmlDocument();
				doc.LoadXml(dataAsset.text);
				genericQuestDatas = new List<GenericQuestData>();
				foreach (XmlNode node in doc) 
				{
						if(node.Name == "stubs")
						{
								foreach (XmlNode stub in node.ChildNodes) 
								{
										// Every child of "stubs" goes to
										// GenericQuestData.getDataFromXmlNode with no name filter,
										// so how non-element children are handled is up to that
										// method.
										GenericQuestData data = GenericQuestData.getDataFromXmlNode(stub);
										genericQuestDatas.Add(data);
								}
						}
				}
}

/// <summary>
/// Keeps the entries whose minimum level is at or below GS.Player.GetLevel() and picks one of them
/// by GS.rndGen.Next() modulo the count. For example, with minimum levels 1, 5 and 10 and a value
/// of 5 from GetLevel, two entries qualify. When none qualify, the result is null.
/// </summary>
public GenericQuestData getRandomGenericQuestDataForPlayerLevel()
{
		List<GenericQuestData> allowedData = new List<GenericQuestData>();
		foreach (GenericQuestData item in genericQuestDatas) 
		{
				if(item.getMinPlayerLevel() <= GS.Player.GetLevel())
				{
						allowedData.Add(item);
				}
		}
		if(allowedData.Count > 0)
		{
				return allowedData[GS.rndGen.Next()%allowedData.Count];
		}
		return null;
}

/// <summary>
/// Adds to the live quest list; the next parseQuests call replaces the list and drops the added
/// quest.
/// </summary>
public void addQuest(Quest quest)
{
		quests.Add(quest);
}

/// <summary>
/// Matching quests are gathered first and removed in a second loop, because removing from a List
/// while a foreach walks it throws InvalidOperationException. Every quest with that id is removed,
/// not only the first.
/// </summary>
public void removeQuest(string qid)
{
		List<Quest>allowedQuest = new List<Quest>();
		foreach (Quest q in quests)
		{
				if(q.getId() == qid)
				{
						allowedQuest.Add(q);
				}
		}
		foreach (Quest q  in allowedQuest) 
		{
				quests.Remove(q);
		}
}

/// <summary>
/// Returns a new list holding the generic quests, so changing it does not affect the stored quests.
/// </summary>
public List<Quest> getGenericQuests()
{
		List<Quest> allowedQuest = new List<Quest>();
		foreach (Quest q in quests) 
		{
				if(q.getQuestType() == QuestType.generic)
				{
						allowedQuest.Add(q);
				}
		}
		return allowedQuest;
}

// Chest work >>
public void ParseChestEffect()
{
				// Reads "chestdrop" entries under a top-level "chestscrops" element. For each
				// entry, every "drop" child's name and probability are appended to two parallel
				// lists, so index i in both lists describes the same drop.
				TextAsset asset = (TextAsset) Resources.Load ("text/XMLChestsDrop", typeof(TextAsset));
				XmlDocument doc=new XmlDocument();
				doc.LoadXml(asset.text);
				chestEffectList = new List<ChestEffect>();
				foreach (XmlNode node in doc) {
						if(node.Name == "chestscrops")
						{
								foreach (XmlNode chest in node.ChildNodes) 
								{
										if(chest.Name == "chestdrop")
										{
												string id = chest.Attributes["chestId"].Value;
												List<string>dropList = new List<string>();
												List<float>probList = new List<float>();
												foreach (XmlNode drop in chest.ChildNodes) 
												{
														if(drop.Name == "drop")
														{
																string name = drop.Attributes["drop"].Value;
																float prob = float.Parse(drop.Attributes["dropProb"].Value);
																dropList.Add(name);
																probList.Add(prob);
														}
												}
												ChestEffect chestEffect = new ChestEffect(id,dropList,probList);
												chestEffectList.Add(chestEffect);
										}
								}
						}
				}
}

/// <summary>
/// Exact id comparison; returns the first match or null, and needs ParseChestEffect to have run so
/// the list is not null.
/// </summary>
public ChestEffect getChestEffect(string id)
{
		foreach (ChestEffect e in chestEffectList) 
		{
				if(e.getChestId() == id)
				{
						return e;
				}
		}
		return null;
}

public List<ChestEffect> getChestEffectList()
{
		return chestEffectList;
}

/// <summary>
/// Each "chest" needs id, name, icon_path, description, money_type and price attributes. money_type
/// must name a ProductMoneyType member, and price must be an integer.
/// </summary>
private void ParseChestData()
{
		chestDataList = new List<ChestData>();
		TextAsset asset = (TextAsset) Resources.Load ("text/Chests", typeof(TextAsset));
		XmlDocument doc=new XmlDocument();
		doc.LoadXml(asset.text);
		foreach (XmlNode node in doc) {
				if(node.Name == "chests")
				{
						foreach (XmlNode chest in node.ChildNodes) 
						{
								if(chest.Name == "chest")
								{
										string id = chest.Attributes["id"].Value;
										string name = chest.Attributes["name"].Value;
										string icon_path = chest.Attributes["icon_path"].Value;
										string description = chest.Attributes["description"].Value;
										ProductMoneyType moneyType = (ProductMoneyType)Enum.Parse(typeof(ProductMoneyType),chest.Attributes["money_type"].Value);
										int price = int.Parse(chest.Attributes["price"].Value);
										ChestData cData = new ChestData(id,name,icon_path,description,moneyType,price);
										chestDataList.Add(cData);
								}
						}
				}
		}
}

/// <summary>
/// Returns the first chest whose id matches exactly, or null.
/// </summary>
public ChestData getChestData(string id)
{
		foreach (ChestData cd in chestDataList)
		{
				if(cd.getChestId() == id)
				{
						return cd;
				}
		}
		return null;
}

public List<ChestData> getChestDataList()
{
		return chestDataList;
}

// <<
/// <summary>
/// Получение продукта (дополнительного количества объекта по цене) 
/// по идентификатору и количеству.
/// </summary>
/// <returns>The stuff product.</returns>
/// <param name="stuffId">Stuff identifier.</param>
/// <param name="count">Count.</param>
public StuffProduct getStuffProduct(string stuffId,int count)
{
		// A product matches only when both the stuff id and the count agree. For example, the same
		// id sold in packs of 1 and 5 makes two separate products.
		foreach (StuffProduct prod in stuffProducts) 
		{
				if(prod.getStuffId() == stuffId && prod.getCount() == count)
				{
						return prod;
				}
		}
		return null;
}

/// <summary>
/// Парсинг файла со стоимостью объектов
/// </summary>
private void parseStuffProducts()
{
				// Each "stuff" entry under "stuff_products" needs id, count, money_type and price
				// attributes. The constructor takes count before price, which differs from the
				// attribute order.
				stuffProducts = new List<StuffProduct>();
				TextAsset asset = (TextAsset) Resources.Load ("text/stuff_products", typeof(TextAsset));
				XmlDocument doc=new XmlDocument();
				doc.LoadXml(asset.text);
				foreach (XmlNode node in doc) {
						if(node.Name == "stuff_products")
						{
								foreach (XmlNode stuff in node.ChildNodes) 
								{
										if(stuff.Name == "stuff")
										{
												string id = stuff.Attributes["id"].Value;
												int count = int.Parse(stuff.Attributes["count"].Value);
												ProductMoneyType moneyType = 
														(ProductMoneyType)Enum.Parse(typeof(ProductMoneyType),
														                             stuff.Attributes["money_type"].Value);
												int price = int.Parse(stuff.Attributes["price"].Value);
												stuffProducts.Add(new StuffProduct(id,count,price,moneyType));
										}
								}
						}
				}
}

/// <summary>
/// Получение продукта по идентификатору и количеству
/// </summary>
/// <returns>The stuff profuct for identifier and count.</returns>
/// <param name="stuffId">Stuff identifier.</param>
/// <param name="count">Count.</param>
public StuffProduct getStuffProfuctForIdAndCount(string stuffId,int count)
{
		// Uses the same id-and-count match as getStuffProduct and returns the first hit, or null.
		foreach (StuffProduct prod in stuffProducts) 
		{
				if(prod.getStuffId() == stuffId && prod.getCount() == count)
				{
						return prod;
				}
		}
		return null;
}

/// <summary>
/// Получение полного списка продуктов стоимости объектов 
/// - (дополнительное количество объекта по цене)
/// </summary>
/// <returns>The stuff products.</returns>
public List<StuffProduct> getStuffProducts()
{
		// Returns the stored list itself, so a caller that changes it changes it for every lookup.
		return stuffProducts;
}

/// <summary>
/// Парсинг данных объектов.
/// </summary>
private void parseStuffData()
{
		
		// Products are rebuilt before the stuff data list, so LoadAll and ParseAll refresh both
		// through this one call. drop_prob must be an integer here, unlike the float probabilities
		// used elsewhere.
		parseStuffProducts();
				stuffDataList = new List<StuffData>();
				TextAsset asset = (TextAsset) Resources.Load ("text/stuff", typeof(TextAsset));
				XmlDocument doc=new XmlDocument();
				doc.LoadXml(asset.text);
				foreach (XmlNode node in doc) 
				{
						if(node.Name == "stuffs")
						{
								foreach (XmlNode stuff in node.ChildNodes) 
								{
										if(stuff.Name == "stuff")
										{
												string id = stuff.Attributes["id"].Value;
												string name = stuff.Attributes["name"].Value;
												string icon_path = stuff.Attributes["icon_path"].Value;
												string description = stuff.Attributes["description"].Value;
												int drop_prob = int.Parse(stuff.Attributes["drop_prob"].Value);
												StuffData dat = new StuffData(id,name,icon_path,
												                              description,drop_prob);
												stuffDataList.Add(dat);
										}
								}
						}
				}
}

/// <summary>
/// Получение данных объекта с переданным идентификатором
/// </summary>
/// <returns>The stuff data.</returns>
/// <param name="id">Identifier.</param>
public StuffData getStuffData(string id)
{
		// Returns the first entry whose id matches exactly, or null when none does.
		foreach (StuffData d in stuffDataList) 
		{
				if(d.getId() == id)
				{
						return d;
				}
		}
		return null;
}

/// <summary>
/// Полный список данных объектов
/// </summary>
/// <returns>The stuff data list.</returns>
public List<StuffData> getStuffDataList()
{
		// Returns the stored list itself, which stays null until parseStuffData has run.
		return stuffDataList;
}
}

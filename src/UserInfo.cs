/*
 * Holds one player's state: level, experience, energy, ids, name, avatar, inventory, collections,
 * wish list, friends, monsters and gifts, plus the per-player manager objects it creates. Setters
 * for level, experience, energy, name, avatar and tool counts update the field first and then
 * notify the matching scene handlers; level, experience and energy only notify when the instance
 * has been marked with SetThisAsPlayer. The energy cap lives in the PlayerPrefs key
 * PLAYER_MAX_ENERGY, shared by every instance. Inventory entries are matched by trimmed PrefabId
 * and are serialized to "id=count|id=count" strings. QuestEqualityComparer treats quests as equal
 * by trimmed id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Framework;

public class UserInfo 
{
    private int _level;
    private int _exp;

    private int _energy;

    private long _lastAccess;
    private long _curTime;
    private int _numberDays;

    private Framework.PlayerActiveBonuses playerActiveBonuses = new Framework.PlayerActiveBonuses();
    private Framework.PlayerQuests playerQuests = new Framework.PlayerQuests();
    private Framework.PlayerStuffItemManager stuffObjectManager = new Framework.PlayerStuffItemManager();
    private Framework.PlayerChestItemManager chestObjectManager = new Framework.PlayerChestItemManager();
    private PlayerMonetaryManager monetaryManager = new PlayerMonetaryManager();

    /// <summary>
    /// Static, so every UserInfo instance reads and writes the same mail value.
    /// </summary>
    private static int playerMail = 0;
    private int firstTime;

    /// <summary>
    /// Gates the level, experience and energy change notifications; only set by SetThisAsPlayer.
    /// </summary>
    private bool isPlayer = false;

    /// <summary>
    /// Each entry pairs an InventoryObjectInfo with a count; lookups elsewhere match on
    /// objectInfo.PrefabId after trimming both sides.
    /// </summary>
    public List<InventoryItem> InventoryItems = new List<InventoryItem>();
    public List<Collection> userCollections = new List<Collection>();

    private List<string> wishList = new List<string>();
	private List<string> friendList = new List<string>();
	public List<FriendMonster> FriendsMonsters = new List<FriendMonster>();
	public List<Monster> Monsters = new List<Monster>();
	
    public UserInfo() { }

    /// <summary>
    /// Builds the player from a loaded PlayerData, hands the four currency amounts to the monetary
    /// manager, stamps the current epoch, and seeds two rooms, r1 and r2, through getRoomManager.
    /// </summary>
    public UserInfo(PlayerData playerData)
    {
        this._level = playerData.getLevel();
        this.m_dbid = playerData.getDbId();
        this._exp = playerData.getExp();
        this.getMonetaryManager().init(playerData.getRealSilver(), playerData.getFalseSilver(), 
        	playerData.getRealGold(), playerData.getFalseGold());
        this._lastAccess = playerData.getTime();
        this._curTime = Utility.GetCurrentEpoch();
        this._numberDays = 1;
        firstTime = 1;
        this.getRoomManager().addRoom("r1");
        this.getRoomManager().addRoom("r2");
        // Replaces the list from the field initializer, so a new UserInfo always starts with an
        // empty inventory.
        this.InventoryItems = new List<InventoryItem>();

        Debug.LogError("lvl  " + GetLevel());
    }

    public Framework.PlayerActiveBonuses getActiveBonusesObject()
    {
        return playerActiveBonuses;
    }

    public Framework.PlayerQuests getPlayerQuestsObject()
    {
        return playerQuests;
    }

    public Framework.PlayerStuffItemManager getStuffItemManager()
    {
        return stuffObjectManager;
    }
    public Framework.PlayerChestItemManager getChestItemManager()
    {
        return chestObjectManager;
    }

    public PlayerMonetaryManager getMonetaryManager()
    {
        return monetaryManager;
    }

    private string m_dbid = string.Empty;

    public string getDbId()
    {
        return m_dbid;
    }
    public void setDbId(string db_id)
    {
        this.m_dbid = db_id;
    }
    private string m_fbid = string.Empty;

    public string getFbId()
    {
        return m_fbid;
    }
    private string m_smallid = string.Empty;

    public string getSmallId()
    {
        return m_smallid;
    }
    public void setSmallId(string small_id)
    {
        this.m_smallid = small_id;
    }
    private string m_avatar = string.Empty;

    public string getAvatar()
    {
        return m_avatar;
    }
    public void setAvatar(string avatar)
    {
        this.m_avatar = avatar;
    }

    public void setFbId(string fb_id)
    {
        this.m_fbid = fb_id;
    }

    public void SetPlayerMail(int mailTrue)
    {
        playerMail = mailTrue;
    }

    public int GetPlayerMail()
    {
        return playerMail;
    }

    private Texture2D mAvatarTexture;
    /// <summary>
    /// Возвращает аватар пользователя
    /// если аватар не задан, то возвращает Texture2D сгенерированную Utility::getDefaultAvatarTexture
    /// </summary>
    /// <returns></returns>
    public Texture2D getAvatarTex()
    {
        // Uses Unity's object truth test, so a texture that was destroyed also counts as missing
        // and is replaced with the default.
        if (!mAvatarTexture)
        {
            mAvatarTexture = Utility.getDefaultAvatarTexture();
        }
        return mAvatarTexture;
    }

    /// <summary>
    /// Stores the texture and then pushes it to every PlayerAvatarChangedHandler returned by
    /// U.FindObjectsOfType, in array order.
    /// </summary>
    public void setAvatarTex(Texture2D tex)
    {
        mAvatarTexture = tex;

        //уведомляем всех PlayerAvatarChangedHandler`ов смене аватара пользователя
        var pachs = U.FindObjectsOfType<PlayerAvatarChangedHandler>();
        for (int i = 0; i < pachs.Length; i++)
        {
            pachs[i].OnPlayerAvatarChanged(tex);
        }
    }

    private string m_name = string.Empty;

    public string getName()
    {
        return m_name;
    }
    public void setName(string p_name)
    {
        // The old name is captured before assignment so handlers receive both the previous and the
        // new value.
        string oldName = m_name;
        m_name = p_name;

        foreach (PlayerNameChangedHandler h in U.FindObjectsOfType<PlayerNameChangedHandler>())
        {
            h.OnPlayerNameChanged(oldName, p_name);
        }
    }
    /// <summary>
    /// Packs ids, name, level, experience, the monetary manager's totals and its real/false split
    /// of silver and gold into a new PlayerData; one argument is passed as a literal 0.
    /// </summary>
    public PlayerData getPlayerData()
    {
        return new PlayerData(this.getDbId(), this.getFbId(), this.getSmallId(), this.getAvatar(), this.getName(),
            this.GetLevel(), (int)this.GetExp(), getMonetaryManager().TotalSilver, getMonetaryManager().TotalGold, 0, 
            getMonetaryManager().getRealSilver(), getMonetaryManager().getFalseSilver(), getMonetaryManager().getRealGold(), 
            getMonetaryManager().getFalseGold());
    }
    public void SetThisAsPlayer()
    {
        this.isPlayer = true;
    }

    /// <summary>
    /// Static form that reads only the PlayerPrefs key, the same key the instance GetMaxEnergy and
    /// MaxEnergyLevelUP maintain.
    /// </summary>
    public static int GetMaxEnergy(int pLevel)
    {
        if (PlayerPrefs.HasKey("PLAYER_MAX_ENERGY"))
        {
            return PlayerPrefs.GetInt("PLAYER_MAX_ENERGY");
        }
        else
        {
            PlayerPrefs.SetInt("PLAYER_MAX_ENERGY", 50);
            return 45;
        }
    }

    //уничтоженные спавнеры
    private KilledMobsObject killedMobsObject = new KilledMobsObject();
    public KilledMobsObject getKilledMobsObject()
    {
        return killedMobsObject;
    }

    private Framework.PlayerFriendsManager playerFriendsManager = new Framework.PlayerFriendsManager();
    public Framework.PlayerFriendsManager getFriendsManager()
    {
        return playerFriendsManager;
    }

    //комнаты
    private Framework.PlayerRoomManager playerRoomManager = new Framework.PlayerRoomManager();
    /// <summary>
    /// Recreates the room manager if the field was nulled, so callers such as the constructor never
    /// get null.
    /// </summary>
    public Framework.PlayerRoomManager getRoomManager()
    {
        if (playerRoomManager == null)
        {
            playerRoomManager = new Framework.PlayerRoomManager();
        }
        return playerRoomManager;
    }

    public int FirstTime
    {
        set
        {
            firstTime = value;
        }
        get
        {
            return firstTime;
        }
    }
    public int NumberDays
    {
        get
        {
            return _numberDays;
        }
        set
        {
            _numberDays = value;
        }
    }

    /// <summary>
    /// Builds a fresh list on each read; the list is new but its entries are the same InventoryItem
    /// objects held in InventoryItems.
    /// </summary>
    public List<InventoryItem> ConsumableItems
    {
        get 
        { 
            if(InventoryItems == null) return new List<InventoryItem>(); 
            var SelectedItems = new List<InventoryItem>();
            foreach (InventoryItem it in InventoryItems)
            {
                // Reads objectInfo without a null check, so entries must have objectInfo set
                // before this runs; ClearNulledInventoryItems removes those that do not.
                if(it.objectInfo.ObjectType == InventoryObjectType.ConsumableItems)
                    SelectedItems.Add(it);
            }
            return SelectedItems;
        }
    }

    public List<InventoryItem> BonusItems
    {
        get
        {
            if (InventoryItems == null) return new List<InventoryItem>();
            var SelectedItems = new List<InventoryItem>();
            foreach (InventoryItem it in InventoryItems)
            {
                if (it.objectInfo.ObjectType == InventoryObjectType.Bonuses)
                    SelectedItems.Add(it);
            }
            return SelectedItems;
        }
    }


    /// <summary>
    /// Turning items into a collection costs one unit of each catalog item via
    /// ModifyInventoryItemCount, which drops an entry once its count reaches 0.
    /// </summary>
    public void AddCollection(string collectionId)
    {
        var CollectionItems = GS.resourceParser.GetCollectionItems(collectionId);

        foreach (InventoryObjectInfo item in CollectionItems)
        {
            ModifyInventoryItemCount(item.PrefabId, -1);
        }

        // An owned collection just has its Count raised; otherwise the catalog Collection from
        // resourceParser is added with Count 1.
        if (ContainsCollection(collectionId))
        {
            GetCollection(collectionId).Count += 1;
        }
        else
        {
            Collection col = GS.resourceParser.GetCollection(collectionId);
            col.Count = 1;
            userCollections.Add(col);
        }
    }


	/// <summary>
	/// Matches are gathered into a side list first because removing from userCollections inside its
	/// own foreach would throw InvalidOperationException.
	/// </summary>
	public void RemoveCollection(CollectionEffect ce)
	{
		if(userCollections==null)
			userCollections = new List<Collection>();
		var lst = new List<Collection>();
		foreach(Collection col in userCollections)
		{
			if(col.Effect == ce)
				lst.Add(col);

		}
		foreach(Collection col2 in lst)
		{
			userCollections.Remove(col2);
		}
	}

    public Collection GetCollection(string collectionId)
    {
        foreach (Collection cols in userCollections)
        {
            // Both sides are trimmed here, so "c1 " and "c1" match.
            if (cols.Id.Trim() == collectionId.Trim())
            {
                return cols;
            }
        }
        return null;
    }

    public bool ContainsCollection(string collectionId)
    {
        foreach (Collection item in userCollections)
        {
            // Only the stored id is trimmed; the argument is compared as given.
            if (item.Id.Trim() == collectionId)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Both the stored PrefabId and objId are trimmed, the same as in ContainsInventoryItem, so an
    /// id that passes that check is found here too.
    /// </summary>
    public InventoryItem GetInventoryItem(string objId)
    {
        foreach (InventoryItem item in InventoryItems)
        {
            if(item.objectInfo!=null)
            if (item.objectInfo.PrefabId.Trim() == objId.Trim())
            {
                return item;
            }
        }
        return null;
    }


    public bool ContainsInventoryItem(string itemId)
    {
        if(InventoryItems==null)
            InventoryItems = new List<InventoryItem>();
        foreach (InventoryItem item in InventoryItems)
        {
            if (item.objectInfo != null)
                if (item.objectInfo.PrefabId.Trim() == itemId.Trim())
                    return true;
        }
        return false;
    }

    /// <summary>
    /// Adds count (which may be negative) to the first entry whose trimmed PrefabId matches; an id
    /// that is not found changes nothing and is not added.
    /// </summary>
    public void ModifyInventoryItemCount(string itemId, int count)
    {
        InventoryItem removedElement = null;
        if (InventoryItems == null)
            InventoryItems = new List<InventoryItem>();

        for (int i = 0; i < InventoryItems.Count; i++)
        { 
            if (InventoryItems[i].objectInfo != null)
            {
                if (itemId.Trim() == InventoryItems[i].objectInfo.PrefabId.Trim())
                {
                    InventoryItems[i].Count += count;
                    // Counts floor at 0. For example, an entry at 3 modified by -5 becomes 0, tool
                    // handlers are told 0, and the entry is then removed.
                    if (InventoryItems[i].Count <= 0)
                    {
                        InventoryItems[i].Count = 0;
                        removedElement = InventoryItems[i];
                    }

                    // Only tools notify, and they do so before any removal, passing the new count.
                    if (InventoryItems[i].objectInfo.ObjectType == InventoryObjectType.Tools)
                    {
                        var ptcics = GS.FindObjs<PlayerToolsItemsCountChangedHandler>();
                        for (var j = 0; j < ptcics.Length; j++)
                        {
                            (ptcics[j] as PlayerToolsItemsCountChangedHandler).OnPlayerToolsItemsCountChanged(itemId, InventoryItems[i].Count);
                        }
                    }
                    // Stops at the first match, so duplicate entries with the same id are never
                    // both changed.
                    break;
                }
            }
        }
        // Removal waits until the loop ends so the index-based loop is not disturbed
        // mid-iteration.
        if (removedElement != null)
        {
            Debug.Log("UserInfo: Remove element - " + removedElement.PrefabId);
            InventoryItems.Remove(removedElement);
        }
    }

    /// <summary>
    /// Two passes, first collecting entries with no objectInfo and then removing them, for the same
    /// reason as RemoveCollection.
    /// </summary>
    public void ClearNulledInventoryItems()
    {
        if (InventoryItems == null)
            InventoryItems = new List<InventoryItem>();
        var lst = new List<InventoryItem>();
        for (int i = 0; i < InventoryItems.Count; i++)
        {
            if (InventoryItems[i].objectInfo == null)
                lst.Add(InventoryItems[i]);
        }
        for (int i = 0; i < lst.Count; i++)
        {
            InventoryItems.Remove(lst[i]);
        }
    }

    /// <summary>
    /// Existing entries gain exactly one unit here, with no ConsumableCount multiplier and no save.
    /// </summary>
    public void AddEnergyBottle(string itemId)
    {
        if (InventoryItems == null)
            InventoryItems = new List<InventoryItem>();

        if (ContainsInventoryItem(itemId))
        {
            var ii = GetInventoryItem(itemId);
            ii.Count++;
        }
        else
        {
            // The new entry gets objectInfo but no PrefabId; GetInventoryString backfills PrefabId
            // from objectInfo when it serializes.
            InventoryObjectInfo oi = GS.resourceParser.GetObjectInfoForPrefabId(itemId);
            var newItem = new InventoryItem();
            newItem.objectInfo = oi;
            newItem.Count = 1;
            InventoryItems.Add(newItem);
        }
    }


    /// <summary>
    /// For an owned item the increment depends on type: a consumable gains its catalog
    /// ConsumableCount, anything else gains 1 through ModifyInventoryItemCount, which also fires
    /// tool notifications.
    /// </summary>
    public void AddInventoryItem(string itemId)
    {

    	if (InventoryItems == null)
            InventoryItems = new List<InventoryItem>();

        if (ContainsInventoryItem(itemId))
        {
            var ii = GetInventoryItem(itemId);
            if (ii.objectInfo.ObjectType == InventoryObjectType.ConsumableItems)
                ii.Count += ii.objectInfo.ConsumableCount;
            else
            {
                ModifyInventoryItemCount(itemId, 1);
            }
        }
        else if (GS.resourceParser != null)
        {

            // Catalogs are searched in a fixed order: collections, bonuses, consumables, tools,
            // weapons. The first PrefabId match wins. Each new-item branch calls LocalSaver.save()
            // before it returns early.
            foreach (InventoryObjectInfo oi in GS.resourceParser.CollectionsItems)
            {
                if (oi.PrefabId.Trim() == itemId.Trim())
                {
                    var newItem = new InventoryItem();
                    newItem.objectInfo = oi;
                    newItem.PrefabId = oi.PrefabId;
                    newItem.Count = 1;
                    InventoryItems.Add(newItem);
                    LocalSaver.save();
                    return;
                }
            }

            foreach (InventoryObjectInfo oi in GS.resourceParser.BonusesItems)
            {
                if (oi.PrefabId.Trim() == itemId.Trim())
                {
                    var newItem = new InventoryItem();
                    newItem.objectInfo = oi;
                    newItem.PrefabId = oi.PrefabId;
                    newItem.Count = 1;
                    InventoryItems.Add(newItem);
                    LocalSaver.save();
                    return;
                }
            }

            foreach (InventoryObjectInfo oi in GS.resourceParser.ConsumableItems)
            {
                if (oi.PrefabId.Trim() == itemId.Trim())
                {
                    var newItem = new InventoryItem();
                    newItem.objectInfo = oi;
                    newItem.PrefabId = oi.PrefabId;
                    // Unlike the other catalogs, a new consumable starts at its ConsumableCount
                    // rather than 1.
                    newItem.Count = oi.ConsumableCount;
                    InventoryItems.Add(newItem);
                    LocalSaver.save();
                    return;
                }
            }


            foreach (InventoryObjectInfo oi in GS.resourceParser.ToolsItems)
            {
                if (oi.PrefabId.Trim() == itemId.Trim())
                {
                    var newItem = new InventoryItem();
                    newItem.objectInfo = oi;
                    newItem.PrefabId = oi.PrefabId;
                    newItem.Count = 1;
                    InventoryItems.Add(newItem);
                    // Only this new-item branch notifies tool handlers, with the trimmed id and a
                    // count of 1.
                    foreach (PlayerToolsItemsCountChangedHandler item in U.FindObjectsOfType<PlayerToolsItemsCountChangedHandler>())
                        item.OnPlayerToolsItemsCountChanged(itemId.Trim(), 1);
                    LocalSaver.save();
                    return;
                }
            }
            foreach (InventoryObjectInfo oi in GS.resourceParser.Weapons)
            {
                if (oi.PrefabId.Trim() == itemId.Trim())
                {
                    var newItem = new InventoryItem();
                    newItem.objectInfo = oi;
                    newItem.PrefabId = oi.PrefabId;
                    newItem.Count = 1;
                    InventoryItems.Add(newItem);
                    LocalSaver.save();
                    return;
                }
            }

        }
        // Reached by the owned-item path, by an id found in no catalog, and when resourceParser is
        // null; in every case the inventory is saved without anything being added in the last two.
        LocalSaver.save();
    }
    
    /// <summary>
    /// Like AddInventoryItem but only the Weapons catalog is searched for new items and the caller
    /// chooses the count; an owned consumable still gains ConsumableCount and ignores count.
    /// </summary>
    public void AddInventoryWeaponsItem(string itemId, int count)
    {
        if (InventoryItems == null)
            InventoryItems = new List<InventoryItem>();

        if (ContainsInventoryItem(itemId)) 
        {
            var ii = GetInventoryItem(itemId);
            if (ii.objectInfo.ObjectType == InventoryObjectType.ConsumableItems)
                ii.Count += ii.objectInfo.ConsumableCount;
            else
            {
                ModifyInventoryItemCount(itemId, count);
            }
        }
        else if (GS.resourceParser != null)
        {
            foreach (InventoryObjectInfo oi in GS.resourceParser.Weapons)
            {
                if (oi.PrefabId.Trim() == itemId.Trim())
                {
                    var newItem = new InventoryItem();
                    newItem.objectInfo = oi;
                    newItem.PrefabId = oi.PrefabId;
                    newItem.Count = count;
                    InventoryItems.Add(newItem);
                    LocalSaver.save();
                    return;
                }
            }
        }
        LocalSaver.save();
    }

    /// <summary>
    /// Serializes collections as "id=count" joined by "|". For example, c1 with Count 2 and c2 with
    /// Count 1 give "c1=2|c2=1"; no collections give an empty string.
    /// </summary>
    public string GetCollectionsString()
    {
        if (userCollections == null)
            userCollections = new List<Collection>();
        if (userCollections.Count == 0)
            return string.Empty;
        string s = string.Empty;
        foreach (Collection col in userCollections)
        {
            s += col.Id.Trim() + "=" + col.Count.ToString() + "|";
        }
        // Cuts the single trailing separator left by the loop.
        if (s.Length > 0)
            s = s.Substring(0, s.Length - 1);
        return s;
    }


    /// <summary>
    /// Returns the count of the first matching entry, or 0 when the id is absent or the list is
    /// null.
    /// </summary>
    public int GetItemsCount(string itemId)
    {
        if (InventoryItems == null)
            return 0;
        foreach (InventoryItem item in InventoryItems)
        {
            if (item.objectInfo != null)
                if (itemId.Trim() == item.objectInfo.PrefabId.Trim())
                    return item.Count;
        }
        return 0;
    }

    public List<InventoryItem> GetItemsOfType(InventoryObjectType type)
    {
        if (InventoryItems == null)
            return new List<InventoryItem>();
        var lst = new List<InventoryItem>();
        foreach (InventoryItem item in InventoryItems)
        {
            // Unlike GetItemsCount, this does not skip entries whose objectInfo is null.
            if (item.objectInfo.ObjectType == type)
                lst.Add(item);
        }
        return lst;
    }

    /// <summary>
    /// Produces the same "id=count|…" format as GetCollectionsString, using the entry's own
    /// PrefabId field rather than objectInfo.PrefabId.
    /// </summary>
    public string GetInventoryString()
    {
        if (InventoryItems == null)
            return string.Empty;
        string s = string.Empty;
        foreach (InventoryItem item in InventoryItems)
        {
            if (item != null && item.PrefabId != null)
                s += item.PrefabId.Trim() + "=" + item.Count.ToString() + "|";
            else
            {
                // An entry with objectInfo but no PrefabId is repaired in place: PrefabId is
                // copied from objectInfo and a count of 0 becomes 1, so serializing also changes
                // the inventory.
                if (item != null && item.objectInfo != null && item.PrefabId == null)
                {
                    item.PrefabId = item.objectInfo.PrefabId;

                    if (item.Count == 0)
                        item.Count = 1;
                    s += item.PrefabId.Trim() + "=" + item.Count.ToString() + "|";
                    Debug.LogError("Prefab id null for: " + item.objectInfo.PrefabId);
                }
                else Debug.LogError("object info may be null");
            }
        }
        if (s.Length > 0)
            s = s.Substring(0, s.Length - 1);
        return s;
    }


    /// <summary>
    /// A real change on the player instance raises the stored energy cap by 6, then tells level
    /// handlers and afterwards max-energy handlers, so the latter see the raised cap.
    /// </summary>
    public void SetLevel(int pLevel)
    {
        int oldLevel = _level;
        _level = pLevel;
        
        if (oldLevel != _level && isPlayer)
        {
            MaxEnergyLevelUP(6);

            var plchs = GS.FindObjs<PlayerLevelChangedHandler>();
            for (int i = 0; i < plchs.Length; i++)
            {
                (plchs[i] as PlayerLevelChangedHandler).OnPlayerLevelChanged(oldLevel, _level);
            }
            var pmechs = GS.FindObjs<PlayerMaxEnergyChangedHandler>();
            for (int j = 0; j < pmechs.Length; j++)
            {
                (pmechs[j] as PlayerMaxEnergyChangedHandler).OnPlayerMaxEnergyChanged(GetMaxEnergy());
            }
        }
    }
    public int GetLevel()
    {
        return _level;
    }


    public int GetExp()
    {
        return _exp;
    }

    public void SetExp(int pExp)
    {
        int oldExp = _exp;
        _exp = pExp;

        if (oldExp != _exp && isPlayer)
        {
            var pecgs = GS.FindObjs<PlayerExpChangedHandler>();
            for (int i = 0; i < pecgs.Length; i++)
            {
                (pecgs[i] as PlayerExpChangedHandler).OnPlayerExpChanged(oldExp, _exp, (_exp - oldExp));
            }
        }
    }


    /// <summary>
    /// Only a non-negative gain re-checks level, and adds the bonus when applyBonuses is set. A negative amount just
    /// subtracts and floors at 0 without ever lowering the level.
    /// </summary>
    public void AddExp(int pExpAdded, bool applyBonuses)
    {
        // oldExp is kept so the single notification at the end reports the net change across any
        // level-ups.
        int oldExp = _exp;
        if (pExpAdded >= 0)
        {
            _exp += pExpAdded;
			if(applyBonuses)
            	_exp += GamePlay.getBonusExpAddition(pExpAdded);
            // Assuming GetExpForLevel(2) is 100 and GetExpForLevel(3) is 250, a level 1 player at
            // 90 gaining 200 reaches 290, moves to level 2, and the AddExp(0,false) call moves
            // them to level 3.
            if (_exp >= GS.resourceParser.GetExpForLevel(_level + 1))
            {
                SetLevel(GetLevel() + 1);
                // The recursive call adds nothing, so its own oldExp equals _exp and it sends no
                // duplicate notification; it only repeats the threshold checks.
                AddExp(0,false);
            }
            else
                if (_exp < GS.resourceParser.GetExpForLevel(_level))
                {
                    int level = GS.resourceParser.GetCeilLevelForExp(oldExp);
                    SetLevel(level - 1);
                    AddExp(0,false);
                }
        }
        else
        {
            _exp += pExpAdded;
        }
        // Applies to both branches, so a loss larger than the current experience leaves exactly 0.
        if (_exp < 0)
        {
            _exp = 0;
        }
        if (oldExp != _exp && isPlayer)
        {
            var pecgs = GS.FindObjs<PlayerExpChangedHandler>();
            for (int i = 0; i < pecgs.Length; i++)
            {
                (pecgs[i] as PlayerExpChangedHandler).OnPlayerExpChanged(oldExp, _exp, (_exp - oldExp));
            }
        }
    }

    /// <summary>
    /// Возвращает текущую энергию игрока
    /// </summary>
    /// <returns></returns>
    public int GetEnergy()
    {
        return _energy;
    }

    /// <summary>
    /// Записывает интервал между текущеё=й энергией и максимально возможной в PlayerPref
    /// </summary>
    void WriteEnergyInterval()
    {
        // The stored value is 300 per missing point. For example, a cap of 66 and energy of 60
        // store 6 × 5 × 60 = 1800; full or overfull energy stores 0.
        int EnergyInterval = this.GetMaxEnergy() - _energy;
        if (EnergyInterval > 0)
        {
            PlayerPrefs.SetInt("LN_ENERGYINTERVAL", (EnergyInterval * 5 * 60));
        }
        else
        {
            PlayerPrefs.SetInt("LN_ENERGYINTERVAL", 0);
        }
    }

    public  void SetEnergy(int pEnergy)
    {
        // Runs once per PlayerPrefs store: the first SetEnergy overwrites PLAYER_MAX_ENERGY with
        // (10 + level) × 6 and sets the marker key so later calls skip this.
        if (!PlayerPrefs.HasKey("PLAYER_UPDATE_TREE2"))
        {
            int maxEnergyLevel = (10 + GetLevel()) * 6; 
            PlayerPrefs.SetInt("PLAYER_MAX_ENERGY", maxEnergyLevel);
            PlayerPrefs.SetInt("PLAYER_UPDATE_TREE2", 1);
        }
        int oldEnergy = _energy;
        // SetEnergy does not clamp to 0 or to the cap, unlike AddEnergy.
        _energy = pEnergy;
        WriteEnergyInterval();

        if (oldEnergy != _energy && isPlayer)
        {
            var pechs = GS.FindObjs<PlayerEnergyChangedHandler>();
            for (int i = 0; i < pechs.Length; i++)
            {
                (pechs[i] as PlayerEnergyChangedHandler).OnPlayerEnergyChanged(oldEnergy, _energy, (_energy - oldEnergy));
            }
        }
    }

    /// <summary>
    /// Clamps the result into 0 to GetMaxEnergy. For example, 60 + 10 with a cap of 66 gives 66,
    /// and handlers get a delta of 6, not 10.
    /// </summary>
    public void AddEnergy(int pEnergyAdded)
    {
        int oldEnergy = _energy;
        _energy += pEnergyAdded;

        if (_energy < 0)
        {
            _energy = 0;
        }
        if (_energy > this.GetMaxEnergy())
        {
            _energy = this.GetMaxEnergy();
        }
        WriteEnergyInterval();
        if (_energy != oldEnergy && isPlayer)
        {
            var pechs = GS.FindObjs<PlayerEnergyChangedHandler>();
            for (int i = 0; i < pechs.Length; i++)
            {
                (pechs[i] as PlayerEnergyChangedHandler).OnPlayerEnergyChanged(oldEnergy, _energy, (_energy - oldEnergy));
            }
        }
    }
    public void modifyEnergy(int pEnergyAdded)
    {
        AddEnergy(pEnergyAdded);
    }

    /// <summary>
    /// The energy cap; no bonus raises it.
    /// </summary>
    public int getMaxenergyBonus()
    {
        return GetMaxEnergy();
    }

    /// <summary>
    /// Computes the level formula, (10 + level) × 6, so level 1 gives 66, but returns it only when
    /// the key is absent; once stored, the PlayerPrefs value wins regardless of level.
    /// </summary>
    public int GetMaxEnergy()
    {
        int maxEnergyLevel = (10 + GetLevel()) * 6;

        if (PlayerPrefs.HasKey("PLAYER_MAX_ENERGY"))
        {
            return PlayerPrefs.GetInt("PLAYER_MAX_ENERGY");
        }
        PlayerPrefs.SetInt("PLAYER_MAX_ENERGY", maxEnergyLevel);
        Debug.LogError("lvl  " + GetLevel());

        return maxEnergyLevel;
    }
    /// <summary>
    /// Adds treelvl to the stored cap, so 66 becomes 72 with the 6 that SetLevel passes; if no cap
    /// is stored yet it writes 66 and ignores treelvl.
    /// </summary>
    public void MaxEnergyLevelUP(int treelvl)
    {
        if (PlayerPrefs.HasKey("PLAYER_MAX_ENERGY"))
        {
            treelvl = PlayerPrefs.GetInt("PLAYER_MAX_ENERGY") + treelvl;
            PlayerPrefs.SetInt("PLAYER_MAX_ENERGY", treelvl);
        }else
        {
            PlayerPrefs.SetInt("PLAYER_MAX_ENERGY", 66);
        }
        
    }
    /// <summary>
    /// Возвращает время последнего входа
    /// </summary>
    /// <returns></returns>
    public long LastAccess
    {
        get
        {
            return _lastAccess;
        }
        set
        {
            _lastAccess = value;
        }
    }

    /// <summary>
    /// Возвращает текущее время
    /// </summary>
    /// <returns></returns>
    public long CurTime
    {
        get
        {
            return _curTime;
        }
        set
        {
            _curTime = value;
        }
    }

    /// <summary>
    /// Возвращает аватар игрока в виде спрайта
    /// </summary>
    /// <param name="position">Размещение спрайта в пространстве (обычно (-2f, 5f, 1f))</param>
    /// <returns></returns>
    public  Sprite getAvatarSprite(Vector3 position)
    {
        // getAvatarTex substitutes the default texture, so null comes back only if that is also
        // missing.
        if (getAvatarTex() != null)
        {
            Sprite sp = Sprite.Create("Avatar: " + getName(), position);
            Material material = new Material(Shader.Find("Sprite/Vertex Colored"));
            material.SetTexture("_MainTex", getAvatarTex());
            sp.Setup(getAvatarTex().width, getAvatarTex().height, Vector2.zero, new Vector2(getAvatarTex().width, getAvatarTex().height), material);
            return sp;
        }
        return null;
    }

    /// <summary>
    /// Takes one unit from the first full-energy consumable that still has a positive count;
    /// entries already at 0 are passed over.
    /// </summary>
    public void RemoveOneEnergyItem()
    {
        InventoryItem removedElement = null;
        foreach (InventoryItem item in InventoryItems)
        {
            if (item.objectInfo.ObjectType == InventoryObjectType.ConsumableItems
               && item.objectInfo.ConsumableEffect == ConsumableEffect.FullEnergyRestoration)
            {
                if (item.Count > 0)
                {
                    item.Count--;
                    // An entry that hits 0 is removed after the loop; otherwise the method returns
                    // at once so only one unit is ever taken.
                    if (item.Count == 0)
                    {
                        removedElement = item;
                        break;
                    }
                    else
                    {
                        return;
                    }
                }
            }

        }
        if (removedElement != null)
        {
            InventoryItems.Remove(removedElement);
        }
    }

    /// <summary>
    /// Uses the same filter as RemoveOneEnergyItem, so it lists exactly the entries that method can
    /// consume.
    /// </summary>
    public List<InventoryItem> GetEnergyItems()
    {
        return InventoryItems.Where(ii=>ii.objectInfo.ObjectType == InventoryObjectType.ConsumableItems 
            && ii.objectInfo.ConsumableEffect == ConsumableEffect.FullEnergyRestoration).ToList();
    }

    public List<InventoryItem> GetTools()
    {
        return InventoryItems.Where(ii => ii.objectInfo.ObjectType == InventoryObjectType.Tools).ToList();
    }

    public List<InventoryItem> GetBonusItems()
    {
        if (InventoryItems == null)
            InventoryItems = new List<InventoryItem>();
        return InventoryItems.Where(ii => ii.objectInfo.ObjectType == InventoryObjectType.Bonuses).ToList();
    }

    /// <summary>
    /// Pairs a prefab id with a count; ToString is only a readable form for logs.
    /// </summary>
    public class GiftInfo
    {
        public string prefabId;
        public int count;
        public override string ToString()
        {
            return string.Format("[GiftInfo]  prefab id = {0}, count = {1}", prefabId, count);
        }


    }
    List<GiftInfo> giftInfos = new List<GiftInfo>();
    public void SetGifts(List<GiftInfo> infos)
    {
        giftInfos = infos;
    }
    /// <summary>
    /// The getter replaces a null list with an empty one, so reads never return null even after
    /// SetGifts(null).
    /// </summary>
    public List<GiftInfo> Gifts
    {
        get
        {
            if (giftInfos == null)
                giftInfos = new List<GiftInfo>();
            return giftInfos;
        }
        set
        {
            giftInfos = value;
        }
    }


    public List<string> WishList
    {
        get
        {
            if (wishList == null)
                wishList = new List<string>();
            return wishList;
        }
        set
        {
            wishList = value;
        }
    }
    public bool ContainsWish(string id)
    {
        for (int i = 0; i < WishList.Count; i++)
        {
            // Exact comparison with no trimming, unlike RemoveWish, which trims its argument.
            if (WishList[i] == id)
                return true;
        }
        return false;
    }
    public void AddWish(string clsid)
    {
        // The list is capped at 5 distinct ids; a duplicate or a sixth id is silently ignored.
        if (WishList.Count < 5 && !ContainsWish(clsid))
        {
            WishList.Add(clsid);
        }

        // The list is pushed to DbHandler under LocalSaver's small id even when nothing was added.
        if (DbHandler.GetSingleton())
        {
            DbHandler.GetSingleton().setWishList(LocalSaver.GetPlayerSmallId(), WishList);
        }
    }
    public void RemoveWish(string clsid)
    {
        Debug.Log("try remove element: " + clsid);
        // Trims only the argument, so a stored id with surrounding spaces is not found.
        int index = WishList.IndexOf(clsid.Trim());
        Debug.Log("index of element: " + index);
        if (index >= 0)
        {
            WishList.RemoveAt(index);
            if (DbHandler.GetSingleton())
            {
                DbHandler.GetSingleton().setWishList(LocalSaver.GetPlayerSmallId(), WishList);
            }
        }
    }
    /// <summary>
    /// Joins the trimmed ids with "|", giving "a|b" for ["a","b"] and an empty string for an empty
    /// list.
    /// </summary>
    public string GetWishListString()
    {
        string retStr = string.Empty;
        foreach (string item in WishList)
        {
            retStr += item.Trim() + "|";
        }
        if (retStr.Length > 0)
            retStr = retStr.Substring(0, retStr.Length - 1);
        return retStr;
    }
    /// <summary>
    /// Assigns the field directly; a null here is replaced with an empty list on the next WishList
    /// read.
    /// </summary>
    public void SetWishList(List<string> wishList)
    {
        this.wishList = wishList;
    }



	public List<string> FriendsList
	{
		get
		{
			if(friendList == null )
				friendList = new List<string>();
			return friendList;
		}
		set
		{
			Debug.Log("set Friends");
			friendList = value;
		}
	}
	
	public string GetFriendListString()
	{
		string retStr = string.Empty;
		foreach (string item in FriendsList)
		{
			retStr += item.Trim()+"|";
		}	
		if (retStr.Length > 0)	
			retStr = retStr.Substring(0, retStr.Length-1);
		return retStr;	
	}

	public void SetFriendList(List<string> friendlist)
	{
		friendList = friendlist;
	}
	
	public bool ContainsFriend(string small_id)
	{
		for (int i = 0; i < FriendsList.Count; i++)
		{
			if (FriendsList[i] == small_id)
				return true;
		}
		return false;
	}

    /// <summary>
    /// No duplicate check and no cap, unlike AddWish; ContainsFriend must be called first if
    /// duplicates matter.
    /// </summary>
    public void AddFriend(string small_id)
	{
       FriendsList.Add(small_id);
    }
    
    /// <summary>
    /// Changes only the local list; nothing is sent to DbHandler, unlike RemoveWish.
    /// </summary>
    public void RemoveFriend(string small_id)
    {
        Debug.Log("try remove element: " + small_id);
        int index = FriendsList.IndexOf(small_id.Trim());
        Debug.Log("index of element: " + index);
        if (index >= 0)
        {
        	Debug.Log("dasldhkasd");
            FriendsList.RemoveAt(index);
        }
    }
    public bool UserContainsConsumableItem()
    {
        if (InventoryItems == null)
            InventoryItems = new List<InventoryItem>();
        foreach (InventoryItem item in InventoryItems)
        {
            if (item.objectInfo.ObjectType == InventoryObjectType.ConsumableItems)
                return true;
        }
        return false;
    }
	/// <summary>
	/// Uses each FriendMonster's own GetString and joins the results with "|", the same separator
	/// as the other list strings.
	/// </summary>
	public string GetFriendMonstersString()
	{
		string retStr = string.Empty;
		foreach (FriendMonster item in FriendsMonsters)
		{
			retStr += item.GetString()+"|";
		}	
		if (retStr.Length > 0)	
			retStr = retStr.Substring(0, retStr.Length-1);
		return retStr;	
	}

	public string GetMonstersString()
	{
		string retStr = string.Empty;
		foreach (Monster item in Monsters)
		{
			retStr += item.GetString()+"|";
		}	
		if (retStr.Length > 0)	
			retStr = retStr.Substring(0, retStr.Length-1);
		return retStr;	
	}

    /// <summary>
    /// True only when the catalog lists exactly 4 items for the collection, each is held in the
    /// inventory, and the player does not already own the collection.
    /// </summary>
    public bool ContainsAllForCollectionAndNotContainsCollection(string collectionId)
    {
        List<string> collectionItems = GS.resourceParser.GetObjectsForCollection(collectionId);
        if (collectionItems.Count != 4)
            return false;
        bool containsAll = true;
        foreach (string item in collectionItems)
        {
            if (!ContainsInventoryItem(item))
            {
                containsAll = false;
                break;
            }
        }

        if (containsAll && !ContainsCollection(collectionId))
            return true;
        return false;
    }

    /// <summary>
    /// Counts weapon entries, not units, so an entry with Count 5 adds 1.
    /// </summary>
    public  int GetWeaponsCount()
    {
        if (InventoryItems == null)
        {
            InventoryItems = new List<InventoryItem>();
            return 0;
        }
        if (InventoryItems.Count == 0)
            return 0;
        int count = 0;
        for (int i = 0; i < InventoryItems.Count; i++)
        {
            if (InventoryItems[i].objectInfo.ObjectType == InventoryObjectType.Weapon)
                count++;
        }

        return count;
    }
    public  List<InventoryItem> GetWeapons()
    {
        var weapons = new List<InventoryItem>();
        if (InventoryItems == null)
        {
            return weapons;
        }
        for (int i = 0; i < InventoryItems.Count; i++)
        {
            if (InventoryItems[i].objectInfo.ObjectType == InventoryObjectType.Weapon)
                weapons.Add(InventoryItems[i]);
        }

        return weapons;
    }

    public void ClearInventory()
    {
        InventoryItems = new List<InventoryItem>();
    }
}


/// <summary>
/// Equality and hash both use the trimmed id, so equal quests always hash alike and the comparer
/// works with Distinct or HashSet.
/// </summary>
public class QuestEqualityComparer : IEqualityComparer<Framework.PlayerQuests.PlayerQuestInfo>
{
    public bool Equals(Framework.PlayerQuests.PlayerQuestInfo q1, Framework.PlayerQuests.PlayerQuestInfo q2)
    {
        if (q1.getId().Trim() == q2.getId().Trim())
            return true;
        return false;
    }

    public int GetHashCode(Framework.PlayerQuests.PlayerQuestInfo q)
    {
        return q.getId().Trim().GetHashCode();
    }
}

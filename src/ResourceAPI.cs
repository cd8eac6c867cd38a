/*
 * Static lookups over the lists held by GS.resourceParser. The methods build the list of
 * collection prefab ids, pass ids to GS.Player.AddInventoryItem, and find bonuses, weapons, stuff
 * and collections by id with linear scans that return the first match. The three Exist methods
 * trim and upper-case the id before comparing, while GetBonus, GetWeapon and getCollection compare
 * it as given.
 */
using System.Collections.Generic;
using Framework;
using System;

public class ResourceAPI
{
    public static List<string> GetCollectionItemIds()
    {
        // A new list is built on every call, in list order with duplicates kept, so changing it
        // leaves CollectionsItems untouched.
        var ids = new List<string>();
        for (int i = 0; i < GS.resourceParser.CollectionsItems.Count; i++)
        {
            ids.Add(GS.resourceParser.CollectionsItems[i].PrefabId);
        }
        return ids;
    }

    public static void AddCollectionItem(string id)
    {
        GS.Player.AddInventoryItem(id);
    }

    public static void addCollectionItems() {
        for(int i = 0; i < GS.resourceParser.CollectionsItems.Count; i++) {
            GS.Player.AddInventoryItem(GS.resourceParser.CollectionsItems[i].PrefabId);
        }
    }

    public static bool ExistBonusWithId(string id, out InventoryObjectInfo objectInfo)
    {
        objectInfo = null;

        for (int i = 0; i < GS.resourceParser.BonusesItems.Count; i++)
        {
            // The id is normalised on each pass, so " sword " becomes "SWORD" and only upper-case
            // PrefabIds can match. With an empty list the loop never runs, so a null id returns
            // false instead of throwing.
            if (GS.resourceParser.BonusesItems[i].PrefabId == id.Trim().ToUpper())
            {
                objectInfo = GS.resourceParser.BonusesItems[i];
                return true;
            }
        }
        return false;
    }

    public static bool ExistWeaponWithId(string id, out InventoryObjectInfo objectInfo)
    {
        objectInfo = null;

        for (int i = 0; i < GS.resourceParser.Weapons.Count; i++)
        {
            if (GS.resourceParser.Weapons[i].PrefabId == id.Trim().ToUpper())
            {
                objectInfo = GS.resourceParser.Weapons[i];
                return true;
            }
        }
        return false;
    }

    public static bool ExistStuffWithId(string id, out StuffData objectInfo)
    {
        objectInfo = null;

        List<StuffData> stuffList = GS.resourceParser.getStuffDataList();
        for (int i = 0; i < stuffList.Count; i++)
        {
            if (stuffList[i].getId() == id.Trim().ToUpper())
            {
                objectInfo = stuffList[i];
                return true;
            }
        }
        return false;
    }

    public static InventoryObjectInfo GetBonus(string id)
    {
        for (int i = 0; i < GS.resourceParser.BonusesItems.Count; i++)
        {
            // There is no trimming or case change here, so "sword" misses a PrefabId of "SWORD"
            // that ExistBonusWithId would find.
            if (GS.resourceParser.BonusesItems[i].PrefabId == id)
            {
                return GS.resourceParser.BonusesItems[i];
            }
        }
        return null;
    }
    public static InventoryObjectInfo GetWeapon(string id)
    {
        for (int i = 0; i < GS.resourceParser.Weapons.Count; i++)
        {
            if (GS.resourceParser.Weapons[i].PrefabId == id)
            {
                return GS.resourceParser.Weapons[i];
            }
        }
        return null;
    }

    public static  InventoryObjectInfo  getObject(string id) {
        return GS.resourceParser.GetObjectInfoForPrefabId(id);
    }

    
    public static Collection getCollection(string id) {
        // Returns the first Collection whose Id equals id exactly, or null when none does.
        foreach (Collection c in GS.resourceParser.Collections)
        {
            if (c.Id == id) 
                return c;
        }
        return null;
    }
}

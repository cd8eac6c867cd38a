/*
 * Adds starting inventory to GS.Player and wraps the player's active-bonus list. Every member is
 * static and reaches the player through GS.Player at call time. PlayerBonusAPI checks the active
 * bonuses by id or type and can add, remove or visit them.
 */
using UnityEngine;

public class PlayerAPI {
		
    public PlayerAPI(){
    }

    /// <summary>
    /// Adds one inventory item per count. A count of zero or below adds nothing.
    /// </summary>
    public static void addBonusInventoryItem( string id, int count ) {
        if( count > 0 ) {
            for( int i=0; i<count; i++ ) {
                GS.Player.AddInventoryItem(id);
            }
        }
    }
    
    /// <summary>
    /// Adds one of each prefab in the parsed bonus list, so a prefab listed twice is added twice.
    /// </summary>
    public static void addBonusInventoryItems() {
        for( int i=0; i<GS.resourceParser.BonusesItems.Count; i++) {
            PlayerAPI.addBonusInventoryItem( GS.resourceParser.BonusesItems[i].PrefabId, 1);
        }
    }
    
    /// <summary>
    /// Without the guard the loop still adds nothing for zero or negative counts.
    /// </summary>
    public static void addToolInventoryItem( string id, int count ) {
        for( int i=0; i<count; i++ ) {
            GS.Player.AddInventoryItem(id);
        }
    }
    
    public static void addToolInventoryItems() {
        for( int i=0; i<GS.resourceParser.ToolsItems.Count; i++) {
            PlayerAPI.addToolInventoryItem( GS.resourceParser.ToolsItems[i].PrefabId, 1);
        }
    }
}



//
// BONUSES
//
public class PlayerBonusAPI {
    public PlayerBonusAPI() {
    }

    /// <summary>
    /// This is a linear scan that returns true at the first matching id and logs the match. Callers
    /// that also call getActiveBonus scan the list twice.
    /// </summary>
    public static bool hasActiveBonus( string bonusId ) {
        foreach (DBBonus bonus in GS.Player.getActiveBonusesObject().getBonuses()) {
            if( bonus.bonusId == bonusId ) {
                Debug.Log( string.Format("Player has active bonus with bonus id: {0}",  bonusId ) );
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns the first bonus with the id, or null when none is active.
    /// </summary>
    public static DBBonus getActiveBonus( string bonusId ) {
        foreach (DBBonus bonus in GS.Player.getActiveBonusesObject().getBonuses()) {
            if( bonus.bonusId == bonusId ) {
                return bonus;
            }
        }
        return null;
    }
    
    public static bool existBonusOfType( BonusType type ) {
        return GS.Player.getActiveBonusesObject().existBonusOfType(type);
    }
    
    public static DBBonus getBonusOfType( BonusType type ) {
        return GS.Player.getActiveBonusesObject().getBonusOfType(type);
    }
    
    public static void addBonus( string bonusId ) {
        GS.Player.getActiveBonusesObject().addBonus(bonusId);
    }
    
    /// <summary>
    /// With a null action the loop still walks the bonuses but calls nothing.
    /// </summary>
    public static void actionOnEveryBonus( System.Action<DBBonus> action ) {
        foreach (DBBonus bonus in GS.Player.getActiveBonusesObject().getBonuses()) {
            if( action != null ) {
                action.Invoke(bonus);
            }
        }
    }

    public static void removeBonus( string bonusId ) {
        GS.Player.getActiveBonusesObject().removeBonus( bonusId );
    }
    
    public static string getBonusString() {
        return GS.Player.getActiveBonusesObject().getBonusString();
    }
}

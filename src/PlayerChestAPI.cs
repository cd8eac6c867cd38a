/*
 * Static pass-throughs to GS.Player's chest item manager, with removal also applied to the stuff
 * item manager.
 */
using System.Collections.Generic;
using Framework;

public class PlayerChestAPI {
    public PlayerChestAPI() 
	{
	}
    
    public static int getItemCount( string id ) {
        return GS.Player.getChestItemManager().getItemCount( id );
    }

    public static void addItem(string id, int count) {
        GS.Player.getChestItemManager().addItem(id, count);
    }

    /// <summary>
    /// The same id and count are removed from the stuff item manager first, then from the chest
    /// item manager.
    /// </summary>
    public static void removeItem(string id, int count) {
        GS.Player.getStuffItemManager().removeItem(id, count);
        GS.Player.getChestItemManager().removeItem(id, count);
    }
    
    public static void removeChestObjects() {
        GS.Player.getChestItemManager().removeChestObjects();
    }
    
    /// <summary>
    /// This is the only method here that checks GS.Player; it returns null when there is no player.
    /// </summary>
    public static List<PlayerChestItem> getItems() {
        if( GS.Player == null ) {
            return null;
        }
        return GS.Player.getChestItemManager().getItems();
    }
}

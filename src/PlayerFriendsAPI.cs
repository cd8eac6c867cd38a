/*
 * Static pass-throughs to GS.Player's friends manager for adding friends, setting their names,
 * avatars and wishlists, and reading the friend list or three individual friend slots. None of
 * them checks for a missing player, so GS.Player must be set before any call, because calling a
 * method on a null reference throws.
 */
using System.Collections.Generic;
using Framework;
using UnityEngine;

public class PlayerFriendsAPI {
    public PlayerFriendsAPI() 
	{
	}

    public static void addFriend( PlayerData playerData ) {
        GS.Player.getFriendsManager().addFriend( playerData );
    }
    
    
    /// <summary>
    /// Names and avatars are keyed by the friend's fb_id, while wishlists are keyed by db_id.
    /// </summary>
    public static void setFriendNameForFbId( string fb_id, string name ) {
        GS.Player.getFriendsManager().setFriendNameForFriendFbId( fb_id, name );
    }
    
    public static void setFriendAvatarForFbId( string fb_id, Texture2D tex ) {
        GS.Player.getFriendsManager().setAvatarForFriendFbId( fb_id, tex );
    }

    public static int getFriendsCount() {
        return GS.Player.getFriendsManager().getFriendsCount();
    }
    
    public static List<FriendData> getFriends() {
        return GS.Player.getFriendsManager().getFriends();
    }
    
    public static FriendData getFriend1st() {
        return GS.Player.getFriendsManager().getFriend1st();
    }
    
    public static FriendData getFriend2nd() {
        return GS.Player.getFriendsManager().getFriend2nd();
    }
    
    public static FriendData getFriend3rd() {
        return GS.Player.getFriendsManager().getFriend3rd();
    }
    
    /// <summary>
    /// Each exist method pairs with the getFriend method of the same slot, so a caller can check a
    /// slot before reading it.
    /// </summary>
    public static bool existFriend1st() {
        return GS.Player.getFriendsManager().existFriend1st();
    }
    
    public static bool existFriend2nd() { 
        return GS.Player.getFriendsManager().existFriend2nd();
    }
    
    public static bool existFriend3rd() { 
        return GS.Player.getFriendsManager().existFriend3rd();
    }
    
    public static void setFriendWishlist( string db_id, List<string> wishlist ) {
        GS.Player.getFriendsManager().setFriendWishlist(db_id, wishlist);
    }
}

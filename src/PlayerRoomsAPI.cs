/*
 * Static facade over GS.Player's room manager: room ownership, experience, level, and per-mode
 * minimum times. Only containRoom checks for a missing player or room manager. Every other method
 * needs both to be present when called.
 */
using System.Collections.Generic;
using Framework;

using UnityEngine;

//
// ROOMS
//
public class PlayerRoomsAPI {
 
	public PlayerRoomsAPI(){
	}
    
    /// <summary>
    /// Compares the room's level with targetLevel inside the room manager.
    /// </summary>
    public static bool playerRoomLevelIsGreaterThanOrEqual( string room_id, RoomLevel targetLevel ) {
        return GS.Player.getRoomManager().roomLevelIsGreaterThanOrEqual( room_id, targetLevel );
    }

    public static List<RoomInfo> getRooms() {
       	return GS.Player.getRoomManager().getRooms();
    }

    public static void removeRoom( string room_id ) {
        GS.Player.getRoomManager().removeRoom(room_id);
    }
    
    public static RoomInfo getRoom( string room_id ) {
        return GS.Player.getRoomManager().getRoom(room_id);
    }
    
    /// <summary>
    /// Converts the manager's id collection to an array with ToArray.
    /// </summary>
    public static string[] getRoomIds() {
        return GS.Player.getRoomManager().getRoomIds().ToArray();
    }
    
    public static void increaseRoomLevel( string room_id ) {
        GS.Player.getRoomManager().increaseRoomLevel(room_id);
    }
    
    /// <summary>
    /// Minimum times are stored per room and per RoomModeState, so each mode keeps its own value.
    /// isMinTime passes a candidate time to the manager for comparison.
    /// </summary>
    public static void setMinTime( string room_id, RoomModeState mode, int time ) {
        GS.Player.getRoomManager().setMinTime( room_id, mode, time );
    }

    public static int getMinTime( string room_id, RoomModeState mode ) {
        return GS.Player.getRoomManager().getMinTime( room_id, mode );
    }

    public static bool isMinTime( string room_id, RoomModeState mode, int time )  {
        return GS.Player.getRoomManager().isMinTime( room_id, mode, time );
    }
    
    /// <summary>
    /// Returns false instead of throwing when there is no player or room manager, so it can be
    /// called before the player is loaded.
    /// </summary>
    public static bool containRoom( string room_id ) {
        if( GS.Player == null ) {
            return false;
        }
        
        if( GS.Player.getRoomManager() == null ) {
            return false;
        }
        
        return GS.Player.getRoomManager().containsRoom( room_id );
    }
    
    public static void addRoom( string room_id ) {
       	GS.Player.getRoomManager().addRoom( room_id );
    }
    
    /// <summary>
    /// updateRoomProgress uses this with getRoomExp and increaseRoomLevel to add experience and
    /// promote rooms.
    /// </summary>
    public static void setRoomExp( string room_id, int exp ) {
        GS.Player.getRoomManager().setRoomExp( room_id, exp );
    }
    
    public static int getRoomExp( string room_id ) {
        return GS.Player.getRoomManager().getRoomExp( room_id );
    }
    
    /// <summary>
    /// Forwards to resetRoomTimes.
    /// </summary>
    public static void resetRoomTime( string room_id ) {
        GS.Player.getRoomManager().resetRoomTimes( room_id );
    }

    public static RoomLevel getRoomLevel( string room_id ) {
        return GS.Player.getRoomManager().getRoomLevel( room_id );
    }
}

/*
 * Holds static session state that the whole game reads and writes: the last room entered and its
 * mode, the last unlocked room, the last charged collection, the portal and crypt flags, and the
 * game language. getSerializationData copies four of these fields into a GameStateData and
 * setGameState writes them back. The SetLastRoomIdAndMode component records the room being entered
 * when its scene object starts.
 */
using System.Collections;using Framework;using UnityEngine;

public class GameState {
    /// <summary>
    /// All fields are static, so one copy is shared across scenes and by every caller.
    /// </summary>
    static string lastRoomId = string.Empty;
    static string lastUnlockedRoomId = string.Empty;
    static string lastChargedCollectionId = string.Empty;
    static RoomModeState lastRoomMode = RoomModeState.Any;

    static bool portalIsOpened = false;
    static bool criptIsOpened = false;

    static GameLanguage gameLanguage = GameLanguage.English;

    public static void printGameState() {
        string msg = string.Format(
            "Last room id: {0}\nLast unlocked room: {1}\nLast charged collection id: {2}\nLast room mode: {3}",
            lastRoomId, lastUnlockedRoomId, lastChargedCollectionId, lastRoomMode );
        Debug.Log( msg );
    }

    public static string getLastRoomId() {
        return lastRoomId;
    }
    public static void setLastRoomId( string room_id ) {
        lastRoomId = room_id;
    }

    public static string getLastUnlockedRoomId() {
        return lastUnlockedRoomId;
    }
    public static void setLastUnlockedRoomId( string room_id ) {
        lastUnlockedRoomId = room_id;
    }

    public static string getLastChargedCollectionId() {
        return lastChargedCollectionId;
    }
    public static void setLastChargedCollectionId( string collectionId ) {
        lastChargedCollectionId = collectionId;
    }

    public static RoomModeState getLastRoomMode() {
        return lastRoomMode;
    }
    public static void setLastRoomMode( RoomModeState mode ) {
        lastRoomMode = mode;
    }
    
    public static bool getPortalOpened() {
        return portalIsOpened;
    }
    public static void setPortalOpened(bool val) {
        portalIsOpened = val;
    }

    public static bool getCriptOpened() {
        return criptIsOpened;
    }
    public static void setCriptOpened(bool val) {
        criptIsOpened = val;
    }

    /// <summary>
    /// Only the room, unlocked room, charged collection and mode are captured. The portal and crypt
    /// flags and the language are not part of GameStateData.
    /// </summary>
    public static GameStateData getSerializationData() {
        GameStateData retVal = new GameStateData();
        retVal.LastRoomId = getLastRoomId();
        retVal.LastUnlockedRoomId = getLastUnlockedRoomId();
        retVal.LastChargedCollectionId = getLastChargedCollectionId();
        retVal.LastRoomMode = getLastRoomMode();

        return retVal;
    }

    /// <summary>
    /// Restores the same four fields; the portal, crypt and language values keep whatever they held
    /// before.
    /// </summary>
    public static void setGameState( GameStateData data ) {
        setLastRoomId( data.LastRoomId );
        setLastUnlockedRoomId( data.LastUnlockedRoomId );
        setLastChargedCollectionId( data.LastChargedCollectionId );
        setLastRoomMode( data.LastRoomMode );
    }
    
    public static void setGameLanguage( GameLanguage gl ) {
        gameLanguage = gl;
    }

    public static GameLanguage getGameLanguage() {
        return gameLanguage;
    }
}

[System.Serializable]
public class GameStateData {
    public string LastRoomId;
    public string LastUnlockedRoomId;
    public string LastChargedCollectionId;
    public RoomModeState LastRoomMode;
}

[AddComponentMenu("FC/GameState/Set Last Room Id And Mode")]
public class SetLastRoomIdAndMode : MonoBehaviour 
{
    // Use this for initialization
    void Start () 
    {
        // When the info is null, an error is logged and the previously stored room id and mode
        // stay unchanged.
        if( GS.currentEnterWindowInfo != null )
        {
            GameState.setLastRoomId( GS.currentEnterWindowInfo.RoomId );
            GameState.setLastRoomMode( GS.currentEnterWindowInfo.RoomTimeMode );
        }
        else
        {
            Debug.LogError("GS.currentEnterWindowInfo is null");
        }
    }
}

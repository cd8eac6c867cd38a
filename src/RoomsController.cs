/*
 * Holds several scene components for rooms. RoomsController keeps the map's LockRoom list, counts
 * unlocked rooms and refreshes lock states. It also opens and closes a single room entry window
 * with scale-and-move animations, switching the game mode to GameMenu and back. SearchRoomInfo
 * exposes a room id, and Trophy holds a trophy type. CriptEnter supplies the crypt room's entry
 * window data, plus the clock item id and counts that CriptPanel uses when opening the crypt.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("MysteryManor/Room Controller")]
public class RoomsController : MonoBehaviour
{
    public LockRoom[] lockRooms;
    /// <summary>
    /// Static, so the prefab loaded by the first Start is reused by later instances.
    /// </summary>
    public static GameObject enterWindowPrefab;
    public float enterWindowTransitionTime = 0.3f;
    /// <summary>
    /// Scale the entry window shrinks to while it slides out on exit.
    /// </summary>
    public Vector3 startEndEnterWindowScale = new Vector3(0.05f, 0.05f, 1f);
    
    
    private bool enterWindowOpened;
    private GameObject enterWindowInstance;
    
    private static RoomsController _inst;
    /// <summary>
    /// Finds the controller through GS.FindObj on first use and caches it; a destroyed cached
    /// object tests false in Unity, so it is searched for again.
    /// </summary>
    public static RoomsController Instance
    {
        get
        {
            if(!_inst)
                _inst = GS.FindObj<RoomsController>();
            return _inst;
        }
    }
    
    void Start()
    {
        if(!enterWindowPrefab)
        {
            enterWindowPrefab = PrefabsHolder.GetEntryRoomWindowPrefab();
        }
    }
    
    public void GameStarted()
    {
        for(int i = 0; i < lockRooms.Length; i++)
        {
            lockRooms[i].RegenerateRoomModeState();
        }
    }
    
    /// <summary>
    /// Counts entries of lockRooms whose currentState is Unlocked; e.g. 3 of 5 unlocked returns 3.
    /// </summary>
    public int NumberUnlockedRooms
    {
        get
        {
            var result = 0;
            
            for(int i = 0; i < lockRooms.Length; i++)
            {
                if(lockRooms[i].currentState == LockRoom.LockState.Unlocked)
                    result++;
            }
            return result;
        }
    }
    
    /// <summary>
    /// Both the flag and the instance must be clear, so only one window exists at a time. The
    /// window is set up and the mode switched to GameMenu before it animates. It scales to 0.5 on
    /// non-HD screens or 1 on HD, centered at x 0, y 0 with its z kept.
    /// </summary>
    public void OpenEnterWindow(EnterWindowInfo enterInfo, int windowMode)
    {
        if(!enterWindowOpened && !enterWindowInstance)
        {
            Utility.SetActiveDialog();
            enterWindowOpened = !false;
            enterWindowInstance = (GameObject)Instantiate(enterWindowPrefab);
            enterWindowInstance.GetComponent<EnterRoomWindow>().Setup(enterInfo, windowMode);
            Utility.sm(GameMode.GameMenu);
            if(enterWindowInstance)
            {
                if(!DeviceManager.isScreenHD())
                {
                    AnimationController.Instance.ScaleAndMoveTo(enterWindowInstance.transform, Vector3.one * 0.5f, new Vector3(0, 0, enterWindowInstance.transform.localPosition.z), enterWindowTransitionTime, null);
                }
                else
                {
                    AnimationController.Instance.ScaleAndMoveTo(enterWindowInstance.transform, Vector3.one, new Vector3(0, 0, enterWindowInstance.transform.localPosition.z), enterWindowTransitionTime, null);
                }
            }
        }
    }
    
    public void OpenEnterWindow(EnterWindowInfo enterInfo)
    {
        OpenEnterWindow(enterInfo, 0);
    }
    
    public void ExitEnterWindow()
    {
        ExitEnterWindow(null);
    }
    
    /// <summary>
    /// Does nothing, and skips the callback, when no window exists. In MainRoom or MainRoomHD the
    /// dialog texture is moved back to the main window instead of disabling the active dialog. The
    /// flag reset, mode restore, destroy and callback wait until the slide to x -600 finishes.
    /// </summary>
    public void ExitEnterWindow(Action actionWhenCompleted)
    {
        if(enterWindowInstance)
        {
            if(Application.loadedLevelName != "MainRoomHD" && Application.loadedLevelName != "MainRoom")
                Utility.DisableActiveDialog();
            else
                Utility.MoveActiveDialogTextureMainWindow();
            
            var targetTransform = enterWindowInstance.transform;
            AnimationController.Instance.ScaleAndMoveTo(targetTransform, startEndEnterWindowScale, 
                new Vector3(-600, 0, targetTransform.localPosition.z), enterWindowTransitionTime, () => 
            {
                enterWindowOpened = false;
                Utility.sm(GameMode.Common);
                Destroy(enterWindowInstance);
                enterWindowInstance = null;
                if(actionWhenCompleted != null)
                    actionWhenCompleted();
            });
        }
    }
    
    /// <summary>
    /// Works on every LockRoom found in the scene, not on the lockRooms field.
    /// </summary>
    public void UpdateRoomsStates()
    {
        // In tutorial mode only room "r1" is unlocked and all others are locked.
        if(TutorialController.IsTutorialMode)
        {
            LockRoom[] lockRooms = GS.FindObjs<LockRoom>();
            for(int i = 0; i < lockRooms.Length; i++)
            {
                if(lockRooms[i].id == "r1")
                {
                    lockRooms[i].Unlock();
                    continue;
                }
                lockRooms[i].Lock();
            }   
        }
        else
        {
            LockRoom[] lockRooms = GS.FindObjs<LockRoom>();
            for(int i = 0; i < lockRooms.Length; i++)
            {
                // With no player loaded, no room is changed. Otherwise a room unlocks only when
                // OldNewRoomCheck accepts its index and the player owns its id.
                if(GS.Player != null)
                {
                    if(Singleton<OldNewRoomCheck>.GetSingleton().RoomCheck(i) && PlayerRoomsAPI.containRoom(lockRooms[i].id))
                    {
                        lockRooms[i].Unlock();
                    }
                    else
                    {
                        lockRooms[i].Lock();
                    }
                }
            }
        }
    }
    
    public void RegenerateRoomModes()
    {
        for(int i = 0; i < lockRooms.Length; i++)
        {
            lockRooms[i].RegenerateRoomModeState();
        }
    }
}

public class SearchRoomInfo : Singleton<SearchRoomInfo>
{
    public string id;
    
    /// <summary>
    /// Same lazy find-and-cache pattern as RoomsController.Instance.
    /// </summary>
    private static SearchRoomInfo _inst;
    public static SearchRoomInfo Instance
    {
        get
        {
            if(!_inst)
                _inst = GS.FindObj<SearchRoomInfo>();
            return _inst;
        }
    }
    
    public string GetRoomId()
    {
        return id;
    }
}

public class Trophy : MonoBehaviour
{
    public TrophyType trophyType;
}

public class CriptEnter : Singleton<CriptEnter>
{
    public string roomId = "r9";
    
    private RoomModeState roomMode;
    private List<InventoryObjectInfo> droppedItems;
    
    /// <summary>
    /// Builds the entry window data from the player's room and its XML description, passing room
    /// experience divided by 100 (250 becomes 2.5). If Start ran before the user was initialized,
    /// the drop list is fetched here on first call.
    /// </summary>
    public EnterWindowInfo getRoomInfo()
    {
        RoomInfo currentRoom = PlayerRoomsAPI.getRoom(roomId);
        RoomXmlDescription xmlDesk = GS.resourceParser.GetRoomXmlDescription(roomId);
        if(droppedItems == null)
        {
            droppedItems = GamePlay.getDropObjectsForRoom(roomId, roomMode);
        }
        EnterWindowInfo enterInfo = new EnterWindowInfo(roomId, currentRoom.getRoomLevel(),
            LockRoom.LockState.Unlocked, currentRoom.getRoomExp()/100f, 0, GamePlay.getRewardRoomExp(roomId),
            GamePlay.getRewardRoomSilver(roomId), 
            xmlDesk.getDescriptionLoc(), xmlDesk.getNameLoc(), roomMode,
            droppedItems, xmlDesk);
        
        return enterInfo;
    }
    
    /// <summary>
    /// The room mode is picked at random once per instance, and the same mode is used for the drops
    /// and the entry info.
    /// </summary>
    void Start()
    {
        roomMode = GamePlay.getRandomRoomTimeMode();
        if(GS.userInitialized)
        {
            droppedItems = GamePlay.getDropObjectsForRoom(roomId, roomMode);
        }
    }
    
    /// <summary>
    /// Fixed count of clock items granted when the crypt is opened.
    /// </summary>
    public int getEnterClockCount()
    {
        return 10;
    }
    
    public int getBuyClockCount()
    {
        return 50;
    }
    
    public string getClockStuffId()
    {
        return "CR005";
    }
}

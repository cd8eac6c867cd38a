/*
 * Represents one room on the room-selection screen that the player taps to open an enter window.
 * Setup fills the name, description, rewards and energy cost from the parsed room XML and
 * GamePlay. Lock and Unlock switch the state together with the overlay sprites, and
 * RegenerateRoomModeState picks a day or night mode and then re-runs Setup. On a tap, Click
 * chooses between the unlocked, newly reachable, next-level and plain locked outcomes and stores
 * the findable objects in computedInventoryObjects. GetEnterInfo then packs everything into an
 * EnterWindowInfo, while in tutorial mode two room ids open fixed windows instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LockRoom : MonoBehaviour
{
    /// <summary>
    /// презназначено для передачи инф. в EnterWindow
    /// </summary>
    [HideInInspector]
    public int resultExpValue;
    /// <summary>
    /// презназначено для передачи инф. в EnterWindow
    /// </summary>
    [HideInInspector]
    public int resultMoneyValue;
    [HideInInspector]
    public int requiredEnergy;
    [HideInInspector]
    public string roomDescription = string.Empty;
    [HideInInspector]    
    public string roomName = string.Empty;
    /// <summary>
    /// Changed here only by Lock and Unlock; Click and GetEnterInfo branch on it, and a locked room
    /// gets no level or progress in its enter info.
    /// </summary>
    public LockState currentState;
    /// <summary>
    /// Day or night variant set by RegenerateRoomModeState; it filters which collection items a
    /// locked room lists and is passed to GamePlay when an unlocked room computes drops.
    /// </summary>
    public RoomModeState currentRoomModeState;
    public SpriteBase lockSprite;
    public SpriteBase dayTextMarkSprite;
    public SpriteBase dayFigureMarkSprite;
    public SpriteBase nightTextMarkSprite;
    /// <summary>
    /// Matched against XML descriptions and player rooms; most lookups trim it first, but
    /// GetGeneratedObjectsForThisRoomWhenYetLocked compares it as stored.
    /// </summary>
    public string id;
    public string levelName;
    bool initialized = false;
    /// <summary>
    /// Result of the latest tap's drop computation; GetEnterInfo copies this reference into
    /// YouCanFindObjects, so Click must fill it before calling GetEnterInfo.
    /// </summary>
    public List<InventoryObjectInfo> computedInventoryObjects;
    public enum LockState
    {
        Locked,
        Unlocked
    }

    void Start()
    {
        // Requires a TapReceiver on the same GameObject; every tap it receives is routed to Click.
        GetComponent<TapReceiver>().tapAction = Click;
    }

    public void Setup()
    {
        // Tests the static description list before using the parser instance; while it is null the
        // fields keep their previous values, which are empty strings and zeros on a fresh object.
        if (ResourceParser.RoomXmlDescriptinos != null)
        {
            RoomXmlDescription roomXmlD = GS.resourceParser.GetRoomXmlDescription(id);
            roomName = roomXmlD.getNameLoc();
            roomDescription = roomXmlD.getDescriptionLoc();
            resultMoneyValue = roomXmlD.ResultMoney;
            // Experience and energy come from GamePlay by id, while money is read directly from
            // the XML record.
            resultExpValue = GamePlay.getRewardRoomExp(this.id);
            requiredEnergy = GamePlay.getRequiredRoomEnergy(id);
        }
        else
        {
            Debug.LogWarning("LockRoom.Setup: ResourceParser.RoomXmlDescriptions yet null. Setup of LockRoom not completed");
        }
    }
    
    public void Lock()
    {
        currentState = LockState.Locked;
        // Passing false to Hide shows the room's own sprite and the lock sprite; Unlock passes
        // true for both.
        GetComponent<SpriteBase>().Hide(false);
        lockSprite.Hide(false);
    }
    
    public void Unlock()
    {
        currentState = LockState.Unlocked;
        GetComponent<SpriteBase>().Hide(true);
        lockSprite.Hide(true);
    }

    private bool ConditionsForRoom(Vector2 pos)
    {
        // A tap counts only in the common game mode, when the object picked at the tap position
        // has this room's name, no dialog, tools panel or modal dialog is open, and a player
        // exists.
        return Utility.gm == GameMode.Common 
            && Utility.MCObjName(pos) == this.name 
            && !Utility.ExistActiveDialog
            && !Utility.ToolsDialogVisible
            && !Utility.ExistModalDialog
            && GS.Player != null;
    }

    private void Click(Vector2 pos)
    {
        if (!TutorialController.IsTutorialMode)
        {
            if (!ConditionsForRoom(pos))
                return;

            Utility.CollectLootObjects();
            if (currentState == LockState.Unlocked)
            {
                // An unlocked room asks GamePlay for drops that depend on its current mode.
                computedInventoryObjects = GamePlay.getDropObjectsForRoom(this.id, this.currentRoomModeState);
                RoomsController.Instance.OpenEnterWindow(GetEnterInfo(), (int)EnterWindowInfo.RoomLockStatus.UNLOCKED);
            }
            else
            {
                RoomXmlDescription xmlD = GS.resourceParser.GetRoomXmlDescription(id.Trim());
                // A locked room whose minimum level the player already meets opens as
                // UNLOCKED_BY_NEW_MODEL, listing only its items of rank 1 or lower.
                if (GS.Player.GetLevel() >= xmlD.MinLevel)
                {
                    computedInventoryObjects = GetGeneratedObjectsForThisRoomWhenYetLocked();
                    RoomsController.Instance.OpenEnterWindow(GetEnterInfo(), (int)EnterWindowInfo.RoomLockStatus.UNLOCKED_BY_NEW_MODEL);
                }
                else
                {
                    // Example: player level 5 and rooms with MinLevel 3, 7 and 9; the MinLevel 7
                    // room is the nearest above, so tapping it shows LOCKED_FOR_LEVEL and tapping
                    // the MinLevel 9 room shows LOCKED. If no room lies above, the empty string
                    // never equals a non-empty id and LOCKED is used.
                    string upName = GetNearestUpRoomIdForPlayer();
                    print("nearest id room: " + upName);
                    computedInventoryObjects = GetGeneratedObjectsForThisRoomWhenYetLocked();
                    if (upName.Trim() == id.Trim())
                        RoomsController.Instance.OpenEnterWindow(GetEnterInfo(), (int)EnterWindowInfo.RoomLockStatus.LOCKED_FOR_LEVEL);
                    else RoomsController.Instance.OpenEnterWindow(GetEnterInfo(), (int)EnterWindowInfo.RoomLockStatus.LOCKED);
                }
            }
        }
        else
        {
            // Tutorial taps skip ConditionsForRoom. Only a tap on room r1 during
            // WAIT_CLICK_ON_LIVING_ROOM opens a window, built from rewards of 10, the day text
            // mode and the first collection item, with UNLOCKED status whatever currentState is.
            if (Singleton<TutorialController>.GetSingleton(false).GetStage() == TutorialStages.WAIT_CLICK_ON_LIVING_ROOM)
            {
                if (Utility.MCObjName(pos) == this.name && this.id == "r1")
                {
                    EnterWindowInfo tutorialEnterInfo = new EnterWindowInfo(); //готовим заглушку для старта с объяснением

                    tutorialEnterInfo.ResultExpValue = 10;
                    tutorialEnterInfo.ResultMoneyValue = 10;
                    tutorialEnterInfo.RoomDescription = this.roomDescription;
                    tutorialEnterInfo.RoomLockState = this.currentState;
                    tutorialEnterInfo.RoomName = this.roomName;
                    tutorialEnterInfo.RoomTimeMode = RoomModeState.DayText;
                    tutorialEnterInfo.YouCanFindObjects = new List<InventoryObjectInfo> { GS.resourceParser.CollectionsItems[0] };
                    tutorialEnterInfo.PlayerRequirementEnergyValue = this.requiredEnergy;
                    tutorialEnterInfo.RoomId = this.id.Trim();
                    tutorialEnterInfo.XmlDescription = GS.resourceParser.GetRoomXmlDescription(id.Trim()); 
                    
                    // Progress is room experience divided by 100, so 45 experience gives 0.45.
                    RoomInfo thisRoom = PlayerRoomsAPI.getRoom(id); 
                    tutorialEnterInfo.PlayerRoomLevel = thisRoom.getRoomLevel();                
                    tutorialEnterInfo.PlayerRoomProgress = thisRoom.getRoomExp() / 100f;                    

                    RoomsController.Instance.OpenEnterWindow(tutorialEnterInfo, (int)EnterWindowInfo.RoomLockStatus.UNLOCKED);
                }
            }

            // Same fixed window for room r2 at CLICK_ON_BUTLERS_ROOM, except that the name and
            // description come from localization keys instead of the fields filled by Setup.
            if (Singleton<TutorialController>.GetSingleton(false).GetStage() == TutorialStages.CLICK_ON_BUTLERS_ROOM)
            {
                if (Utility.MCObjName(pos) == this.name && this.id == "r2")
                {
                    EnterWindowInfo tutorialEnterInfo = new EnterWindowInfo(); //готовим заглушку для старта с объяснением

                    tutorialEnterInfo.ResultExpValue = 10;
                    tutorialEnterInfo.ResultMoneyValue = 10;
                    tutorialEnterInfo.RoomDescription = Localizator.getText("r2_description");
                    tutorialEnterInfo.RoomLockState = this.currentState;
                    tutorialEnterInfo.RoomName = Localizator.getText("static_butlers_room");
                    tutorialEnterInfo.RoomTimeMode = RoomModeState.DayText;
                    tutorialEnterInfo.YouCanFindObjects = new List<InventoryObjectInfo> { GS.resourceParser.CollectionsItems[0] };
                    tutorialEnterInfo.PlayerRequirementEnergyValue = this.requiredEnergy;
                    tutorialEnterInfo.RoomId = this.id.Trim();
                    tutorialEnterInfo.XmlDescription = GS.resourceParser.GetRoomXmlDescription(id.Trim());

                    RoomInfo thisRoom = PlayerRoomsAPI.getRoom(id);
                    tutorialEnterInfo.PlayerRoomLevel = thisRoom.getRoomLevel();
                    tutorialEnterInfo.PlayerRoomProgress = thisRoom.getRoomExp() / 100f;

                    RoomsController.Instance.OpenEnterWindow(tutorialEnterInfo, (int)EnterWindowInfo.RoomLockStatus.UNLOCKED);
                }
            }
        }
    }

    EnterWindowInfo GetEnterInfo()
    {
        EnterWindowInfo info = new EnterWindowInfo();        
        // Level and progress are looked up only for unlocked rooms; for a locked room they keep
        // EnterWindowInfo's defaults.
        if (currentState == LockState.Unlocked)
        {
            RoomInfo thisRoom = PlayerRoomsAPI.getRoom(id);
            info.PlayerRoomLevel = thisRoom.getRoomLevel();
            info.PlayerRoomProgress =  thisRoom.getRoomExp() / 100f;
        }

        info.ResultExpValue = resultExpValue;
        info.ResultMoneyValue = resultMoneyValue;
        info.RoomDescription = roomDescription;
        info.RoomLockState = currentState;
        info.RoomName = roomName;
        info.RoomTimeMode = currentRoomModeState;
        info.YouCanFindObjects = computedInventoryObjects;
        info.PlayerRequirementEnergyValue = requiredEnergy;
        info.RoomId = this.id.Trim();
        info.XmlDescription = GS.resourceParser.GetRoomXmlDescription(id.Trim());

        return info;
    }

    public void RegenerateRoomModeState()
    {
        if (!TutorialController.IsTutorialMode)
        {
            // The remainder 0, 1 or 2 picks the mode, and exactly one of the three mark sprites is
            // left active.
            int r = GS.rndGen.Next() % 3;
            switch (r)
            {
                case 0:
                    this.currentRoomModeState = RoomModeState.DayText;
                    this.dayTextMarkSprite.gameObject.SetActiveRecursively(true);
                    this.dayFigureMarkSprite.gameObject.SetActiveRecursively(false);
                    this.nightTextMarkSprite.gameObject.SetActiveRecursively(false);
                    break;

                case 1:
                    this.currentRoomModeState = RoomModeState.DayFigure;
                    this.dayTextMarkSprite.gameObject.SetActiveRecursively(false);
                    this.dayFigureMarkSprite.gameObject.SetActiveRecursively(true);
                    this.nightTextMarkSprite.gameObject.SetActiveRecursively(false);
                    break;

                case 2:
                    this.currentRoomModeState = RoomModeState.NightText;
                    this.dayTextMarkSprite.gameObject.SetActiveRecursively(false);
                    this.dayFigureMarkSprite.gameObject.SetActiveRecursively(false);
                    this.nightTextMarkSprite.gameObject.SetActiveRecursively(true);
                    break;
            }
            // Setup re-reads name, description, rewards and energy after the mode changes; the
            // tutorial branch below forces day text and does not call it.
            this.Setup();
        }
        else
        {
            this.currentRoomModeState = RoomModeState.DayText;
            this.dayTextMarkSprite.gameObject.SetActiveRecursively(true);
            this.dayFigureMarkSprite.gameObject.SetActiveRecursively(false);
            this.nightTextMarkSprite.gameObject.SetActiveRecursively(false);
        }
    }

    public List<InventoryObjectInfo> GetGeneratedObjectsForThisRoomWhenYetLocked()
    {
        List<InventoryObjectInfo> res = new List<InventoryObjectInfo>();
        // Keeps collection items whose mode is Any or the current mode, whose room id equals id as
        // stored, and whose rank is 1 or lower; for example, in NightText mode an item of this
        // room marked DayFigure is skipped even at rank 0.
        foreach (InventoryObjectInfo oInfo in GS.resourceParser.CollectionsItems)
        {
            if (oInfo.RoomMode == RoomModeState.Any || oInfo.RoomMode == this.currentRoomModeState)
            {
                if (oInfo.RoomId == this.id && oInfo.Rank <= 1)
                    res.Add(oInfo);
            }
        }

        return res;
    }

    public static Vector3 GetLockRoomPosition(string roomId)
    {
        // Returns the position of the first room whose trimmed id matches, or Vector3.zero when
        // none matches.
        LockRoom[] rooms = GS.FindObjs<LockRoom>();
        foreach (LockRoom room in rooms)
        {
            if (room.id.Trim() == roomId.Trim())
                return room.transform.position;            
        }

        return Vector3.zero;
    }

    public string GetNearestUpRoomIdForPlayer()
    {
        int lvl = GS.Player.GetLevel();
        // Only rooms whose MinLevel is strictly above the player's level count, so a room at
        // exactly that level is excluded.
        List<RoomXmlDescription> suitableRooms = ResourceParser.RoomXmlDescriptinos
            .Where(xmlD => xmlD.MinLevel > lvl).ToList();

        if (suitableRooms.Count == 0)
            return string.Empty;

        // OrderBy is a stable sort, so among rooms with equal MinLevel the one listed first wins.
        List<RoomXmlDescription> resSuitableRooms = suitableRooms
            .OrderBy(r => r.MinLevel).ToList();

        RoomXmlDescription nearestRoom = resSuitableRooms[0];

        return nearestRoom.Id.Trim();
    }
}

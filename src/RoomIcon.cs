/*
 * Shows one room slot: its picture, name, lock marker and a randomly chosen mode, and opens the
 * room's enter window when clicked. InitRoom loads the icon, sets the lock state from the player's
 * rooms, then picks the mode. Picking the mode calls Setup, which fills the name and reward values
 * from the room's XML description. A click collects pending loot and passes an EnterWindowInfo
 * with a lock status to RoomsController. The id "soon" marks a placeholder slot that shows a
 * coming-soon label and ignores clicks.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RoomIcon : MonoBehaviour
{
    public SpriteBase room;
    public string roomId;
    public SpriteText roomNameText;
    public SpriteText modText;
    /// <summary>
    /// Filled by Setup from the room's description and GamePlay, and copied into the enter window.
    /// </summary>
    [HideInInspector]
    public int resultExpValue;
    [HideInInspector]
    public int resultMoneyValue;
    [HideInInspector]
    public int requiredEnergy;
    public SpriteBase lockSprite;
    public SpriteBase dayTextMarkSprite;
    public SpriteBase dayFigureMarkSprite;
    public SpriteBase nightTextMarkSprite;
    [HideInInspector]
    public string roomDescription = string.Empty, roomName = string.Empty;
    /// <summary>
    /// Only Lock and Unlock change this, and it decides which branch a click takes.
    /// </summary>
    public LockState currentState = LockState.Locked;
    /// <summary>
    /// Set on each click just before GetEnterInfo, which hands it on as the objects the player can
    /// find.
    /// </summary>
    public List<InventoryObjectInfo> computedInventoryObjects;
    public RoomModeState currentRoomModeState;

    public enum LockState
    {
        Locked,
        Unlocked
    }

    /// <summary>
    /// Marker sprites are shown or hidden by moving them between these two positions, which differ
    /// only in z.
    /// </summary>
    Vector3 show = new Vector3(0, 25, -1.5f);
    Vector3 hide = new Vector3(0, 25, 1.5f);
    public UIButton iconButton;

    /// <summary>
    /// Called for every slot of a page, including the soon placeholders.
    /// </summary>
    public void InitRoom(string id)
    {
        roomId = id;
        CreateRoomIcon(roomId);
        lockRoomCheck();
        RegenerateRoomModeState();
    }

    private void OnEnable()
    {
        iconButton.SetValueChangedDelegate(OnIconButton);
    }

    private void OnIconButton(IUIObject btn)
    {
        if(!TutorialController.TutorialEnabled())
        {
            if (roomId != "soon")
            {
                Utility.CollectLootObjects();
                if (currentState == LockState.Unlocked)
                {
                    // An owned room gets drops for its current mode from GamePlay.
                    computedInventoryObjects = GamePlay.getDropObjectsForRoom(roomId, currentRoomModeState);
                    RoomsController.Instance.OpenEnterWindow(GetEnterInfo(), (int) EnterWindowInfo.RoomLockStatus.UNLOCKED);
                }
                else
                {
                    RoomXmlDescription xmlDesc = GS.resourceParser.GetRoomXmlDescription(roomId.Trim());
                    // Locked, but the player's level reaches the room's MinLevel: the room is
                    // shown as UNLOCKED_BY_NEW_MODEL with only the common-rank objects.
                    if (GS.Player.GetLevel() >= xmlDesc.MinLevel)
                    {
                        computedInventoryObjects = GetGeneratedObjectsForThisRoomWhenYetLocked();
                        RoomsController.Instance.OpenEnterWindow(GetEnterInfo(), (int) EnterWindowInfo.RoomLockStatus.UNLOCKED_BY_NEW_MODEL);
                    }
                    else
                    {
                        // The level-locked status goes only to the nearest room above the player's
                        // level; any other locked room gets LOCKED.
                        print("nearest id room: " + GetNearestUpRoomIdForPlayer());
                        string id = GetNearestUpRoomIdForPlayer();
                        computedInventoryObjects = GetGeneratedObjectsForThisRoomWhenYetLocked();
                        RoomsController.Instance.OpenEnterWindow(GetEnterInfo(), id.Trim() == roomId.Trim() ? (int)EnterWindowInfo.RoomLockStatus.LOCKED_FOR_LEVEL : (int)EnterWindowInfo.RoomLockStatus.LOCKED);
                    }
                }
            }
        } else
        {
            // r1 responds only at WAIT_CLICK_ON_LIVING_ROOM and r2 only at CLICK_ON_BUTLERS_ROOM,
            // both as unlocked; other clicks are ignored.
            if (Singleton<TutorialController>.GetSingleton().GetStage() == TutorialStages.WAIT_CLICK_ON_LIVING_ROOM &&
                roomId == "r1")
            {
                computedInventoryObjects = GamePlay.getDropObjectsForRoom(roomId, currentRoomModeState);
                RoomsController.Instance.OpenEnterWindow(GetEnterInfo(), (int)EnterWindowInfo.RoomLockStatus.UNLOCKED);
            }
            if (Singleton<TutorialController>.GetSingleton().GetStage() == TutorialStages.CLICK_ON_BUTLERS_ROOM && roomId == "r2")
            {
                computedInventoryObjects = GamePlay.getDropObjectsForRoom(roomId, currentRoomModeState);
                RoomsController.Instance.OpenEnterWindow(GetEnterInfo(), (int)EnterWindowInfo.RoomLockStatus.UNLOCKED);
            }
        }


    }

    /// <summary>
    /// Room level and progress are filled only for owned rooms; progress is exp divided by 100, so
    /// 45 exp gives 0.45.
    /// </summary>
    EnterWindowInfo GetEnterInfo()
    {
        EnterWindowInfo enterInfo = new EnterWindowInfo();
        if (currentState == LockState.Unlocked)
        {
            RoomInfo info = PlayerRoomsAPI.getRoom(roomId);
            enterInfo.PlayerRoomLevel = info.getRoomLevel();
            enterInfo.PlayerRoomProgress = info.getRoomExp()/100f;
        }

        enterInfo.ResultExpValue = resultExpValue;
        enterInfo.ResultMoneyValue = resultMoneyValue;
        enterInfo.RoomDescription = roomDescription;
        enterInfo.RLockState = currentState;
        enterInfo.RoomName = roomName;
        enterInfo.RoomTimeMode = currentRoomModeState;
        enterInfo.YouCanFindObjects = computedInventoryObjects;
        enterInfo.PlayerRequirementEnergyValue = requiredEnergy;
        enterInfo.RoomId = roomId.Trim();
        enterInfo.XmlDescription = GS.resourceParser.GetRoomXmlDescription(roomId.Trim());
        return enterInfo;
    }

    /// <summary>
    /// Returns the trimmed id of the room with the lowest MinLevel above the player's level, or an
    /// empty string. Example: at level 5 with rooms needing 3, 7 and 9, the room needing 7 wins.
    /// OrderBy is stable, so among equal levels the first in the list wins.
    /// </summary>
    public string GetNearestUpRoomIdForPlayer()
    {
        int lvl = GS.Player.GetLevel();

        List<RoomXmlDescription> xmlDescriptions =
            ResourceParser.RoomXmlDescriptinos.Where(xmlD => xmlD.MinLevel > lvl).ToList();

        if (xmlDescriptions.Count == 0)
            return string.Empty;
        List<RoomXmlDescription> xmlDesc = xmlDescriptions.OrderBy(r => r.MinLevel).ToList();
        RoomXmlDescription desc = xmlDesc[0];
        return desc.Id.Trim();
    }

    /// <summary>
    /// Gathers catalogue objects that belong to this room, fit its current mode or any mode, and
    /// have a rank value at most that of DropRanks.Common.
    /// </summary>
    public List<InventoryObjectInfo> GetGeneratedObjectsForThisRoomWhenYetLocked()
    {
        List<InventoryObjectInfo> rt = new List<InventoryObjectInfo>();
        foreach (InventoryObjectInfo roomObject in GS.resourceParser.CollectionsItems)
        {
            if (roomObject.RoomMode == RoomModeState.Any || roomObject.RoomMode == currentRoomModeState)
                if (roomObject.RoomId == roomId && roomObject.Rank <= (int)DropRanks.Common)
                    rt.Add(roomObject);
        }
        return rt;
    }
    
    public void CreateRoomIcon(string roomId)
    {
        // Material and texture come from the same resource path named after the room id, with UVs
        // covering the whole texture.
        Material roomIconMaterial = (Material)Resources.Load("Images/rooms/" + roomId, typeof(Material));
        Texture2D texture2D = (Texture2D) Resources.Load("Images/rooms/" + roomId,typeof(Texture2D));

        room.SetMaterial(roomIconMaterial);
        room.SetTexture(texture2D);
        room.SetUVs(new Rect(0, 0, 1f, 1f));
    }

    /// <summary>
    /// Outside the tutorial, the remainder of a random number divided by 5 picks the mode. 0 and 4
    /// give DayText, 1 and 3 give DayFigure, and 2 gives NightText, so night comes up in one case
    /// of five. The matching mark sprite is moved to show and the others to hide.
    /// </summary>
    public void RegenerateRoomModeState()
    {
        if (!TutorialController.IsTutorialMode)
        {
            int rnd = GS.rndGen.Next() % 5;
            switch (rnd)
            {
                case 0:
                    currentRoomModeState = RoomModeState.DayText;
                    dayTextMarkSprite.transform.localPosition = show;
                    dayFigureMarkSprite.transform.localPosition = hide;
                    nightTextMarkSprite.transform.localPosition = hide;
                    modText.text = Localizator.getText("static_text");
                    break;

                case 1:
                    currentRoomModeState = RoomModeState.DayFigure;
                    dayTextMarkSprite.transform.localPosition = hide;
                    dayFigureMarkSprite.transform.localPosition = show;
                    nightTextMarkSprite.transform.localPosition = hide;
                    modText.text = Localizator.getText("static_shadow");
                    break;

                case 2:
                    currentRoomModeState = RoomModeState.NightText;
                    dayTextMarkSprite.transform.localPosition = hide;
                    dayFigureMarkSprite.transform.localPosition = hide;
                    nightTextMarkSprite.transform.localPosition = show;
                    modText.text = Localizator.getText("static_night");
                    break;

                case 3:
                    currentRoomModeState = RoomModeState.DayFigure;
                    dayTextMarkSprite.transform.localPosition = hide;
                    dayFigureMarkSprite.transform.localPosition = show;
                    nightTextMarkSprite.transform.localPosition = hide;
                    modText.text = Localizator.getText("static_shadow");
                    break;

                case 4:
                    currentRoomModeState = RoomModeState.DayText;
                    dayTextMarkSprite.transform.localPosition = show;
                    dayFigureMarkSprite.transform.localPosition = hide;
                    nightTextMarkSprite.transform.localPosition = hide;
                    modText.text = Localizator.getText("static_text");
                    break;
            }
			// Both branches end in Setup, so names and rewards are filled whatever the mode.
			Setup();
        } else
        {
            // The tutorial fixes the mode to DayText with every mark hidden.
            currentRoomModeState = RoomModeState.DayText;
            dayTextMarkSprite.transform.localPosition = hide;
            dayFigureMarkSprite.transform.localPosition = hide;
            nightTextMarkSprite.transform.localPosition = hide;
            modText.text = Localizator.getText("static_night");
			Setup();
        }
    }

    public void Setup()
    {
        // Needs the room descriptions to be parsed; before that it only logs a warning and leaves
        // the fields as they were.
        if (ResourceParser.RoomXmlDescriptinos != null)
        {
            if (roomId != "soon")
            {
                RoomXmlDescription description = GS.resourceParser.GetRoomXmlDescription(roomId);
                roomName = description.getNameLoc();
                roomNameText.text = roomName;

                roomDescription = description.getDescriptionLoc();

                resultMoneyValue = description.ResultMoney;
                resultExpValue = GamePlay.getRewardRoomExp(roomId);
                requiredEnergy = GamePlay.getRequiredRoomEnergy(roomId);
            }
            else
            {
                // Placeholder slots show only the coming-soon label and keep their reward values.
                roomNameText.text = Localizator.getText("static_coming_soon");
            }

        }
        else
        {
            Debug.LogWarning(
                "LockRoom.Setup: ResourceParser.RoomXmlDescriptions yet null. Setup of LockRoom not completed");
        }
    }

    public void lockRoomCheck()
    {
        // Without a player the lock state stays as it was; otherwise ownership of the room decides
        // it.
        if (GS.Player != null)
            if (PlayerRoomsAPI.containRoom(roomId))
                Unlock();
            else
                Lock();

        // Shows the lock marker on r2 at CLICK_ON_CASTLE_1 and on r1 at CLICK_ON_CASTLE_2, only
        // visually: currentState is left unchanged.
        if (Singleton<TutorialController>.GetSingleton().GetStage() == TutorialStages.CLICK_ON_CASTLE_1 && roomId == "r2")
        {
            lockSprite.transform.localPosition = show;
        }

        if (Singleton<TutorialController>.GetSingleton().GetStage() == TutorialStages.CLICK_ON_CASTLE_2 && roomId == "r1")
        {
            lockSprite.transform.localPosition = show;
        }
    }

    /// <summary>
    /// Lock and Unlock keep currentState and the lock marker's position in step.
    /// </summary>
    public void Lock()
    {
        currentState = LockState.Locked;
        lockSprite.transform.localPosition = show;
    }

    public void Unlock()
    {
        currentState = LockState.Unlocked;
        lockSprite.transform.localPosition = hide;
    }
}

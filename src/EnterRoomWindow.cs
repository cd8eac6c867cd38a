/*
 * A Unity dialog that shows one room's entry details and lets the player enter it for energy or
 * unlock it for gold or silver. Setup must run first: it stores the EnterWindowInfo that every
 * click handler reads, turns the integer mode into EnterRoomWindowMode to pick which button does
 * what, wires the scroll buttons and spawns the room icon. The research handler and both main
 * purchase handlers save locally, close the window through RoomsController and call LoadRoom.
 * LoadRoom maps the trimmed room id to an SD/HD scene pair and loads it after a two-second
 * coroutine run on the GUIController singleton.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EnterRoomWindow : MonoBehaviour 
{
    /// <summary>
    /// Local offset for the gold purchase button created in DontHaveLevelAndBuying mode;
    /// OnDrawGizmos marks the same point in the editor so the button can be placed visually.
    /// </summary>
    public  Vector3             localPositionOfBuyButton = new Vector3(0, 0, -0.4f);

    public  SpriteText          playerRoomLevel;                // Текущий уровень
    public  UIProgressBar       playerRoomLevelProgressBar;
    public  SpriteText          requirementEnergyValue;         // Needing energy value
    public  SpriteText          resultMoneyValue;               // result money value
    public  SpriteText          resultExpValue;                 // result exp value
    public  SpriteText          roomDescription;
    public  SpriteText          roomName;
    public  SpriteText          roomTime;
    public  UIScrollList        youCanFindList;                 // Что можно найти
    public  UIScrollList        roomDescriptionScroll;
    public  UIButton            researchButton;
    public  UIButton            nextButton;
    public  UIButton            prevButton;
    public  UIButton            upButton;
    public  UIButton            downButton;

    // Information about current room
    private EnterWindowInfo     enterWindowInfo            = null;

    private int                 currentItem                = 0;
    /// <summary>
    /// Normalised scroll position of youCanFindList. The next and previous buttons move it by 0.2
    /// and clamp it to the range 0 to 1, so five next clicks from 0 reach 1.0.
    /// </summary>
    private float               scrollPos                  = 0;
    /// <summary>
    /// Scroll position of the description list. The up and down buttons change it by 0.2 and clamp
    /// it to 0 to 1, as with scrollPos.
    /// </summary>
    private float               roomDescriptionScrollPos   = 0;
    /// <summary>
    /// Cleared by Setup so that the next Update re-scrolls the found-items list once and then sets
    /// it back to true.
    /// </summary>
    private bool                flag                       = false;
    /// <summary>
    /// Blocks repeated gold purchases while one is in progress. Only the second callback of the
    /// not-enough-gold dialog clears it again, to allow a retry.
    /// </summary>
    private bool                buttonMoney2Clicked        = false;
    /// <summary>
    /// Blocks repeated silver purchases. Only the success paths set it, and this class never clears
    /// it, so each window instance allows one silver unlock.
    /// </summary>
    private bool                buttonMoney1Clicked        = false;

    /// <summary>
    /// Acts only during the two tutorial stages that point at a room. It removes any existing
    /// arrows and parents one vertical arrow to this window, at the position the tutorial
    /// controller supplies. Other stages leave the arrows as they are.
    /// </summary>
    private void setupTutorialMode()
    {
        if(TutorialController.TutorialEnabled())
        {
            if(Singleton<TutorialController>.GetSingleton(false).GetStage() == TutorialStages.WAIT_CLICK_ON_LIVING_ROOM)
            {
                Singleton<TutorialController>.GetSingleton(false).DestroyAllArrows();
                Singleton<TutorialController>.GetSingleton(false).CreateVertArrowAsChildrenOfObject(transform, Singleton<TutorialController>.GetSingleton(false).GetVertArrowPositionOnEnterWindow());
            } 
            if(Singleton<TutorialController>.GetSingleton(false).GetStage() == TutorialStages.CLICK_ON_BUTLERS_ROOM)
            {   
                Singleton<TutorialController>.GetSingleton(false).DestroyAllArrows();
                Singleton<TutorialController>.GetSingleton(false).CreateVertArrowAsChildrenOfObject(transform, Singleton<TutorialController>.GetSingleton(false).GetVertArrowPositionOnEnterWindow());
            }    
        }
    }

    /// <summary>
    /// Builds the silver-price message: the localised prefix, a space, the price, a space, then the
    /// localised silver word. For a price of 500 that is prefix + " 500 " + silver word. Used as
    /// the description in HaveLevelAndBuying.
    /// </summary>
    private string getNotEnoughSilverText(int price)
    {
        string notEnoughSilverText  = Localizator.getText("you_level_enough")+" ";
        string protectionText       = " "+Localizator.getText("c_silver_text");

        return notEnoughSilverText + price.ToString() + protectionText;
    }

    /// <summary>
    /// Same layout as the silver text but with different keys and the gold word. Used with
    /// Money2Price as the description in DontHaveLevelAndBuying.
    /// </summary>
    private string getNotEnoughGoldText(int price)
    {
        string notEnoughSilverText  = Localizator.getText("you_level_not_enough")+" ";
        string protectionText       = " "+Localizator.getText("c_gold_text");

        return notEnoughSilverText + price.ToString() + protectionText;
    }

    // Setup Window by EnterWindowInfo
    // windowModeInt - это state, в котором находится текущее состояние окна
    public void Setup(EnterWindowInfo enterInfo, int windowModeInt) 
    { 
        Utility.MoveActiveDialogTextureMainWindow();

        // Rearms the one-shot scroll reset in Update for this setup.
        flag = false;
        setupTutorialMode();
        // Must be stored before the handlers below are wired and before CreateRoomIcon runs,
        // because they all read enterWindowInfo rather than the parameter.
        enterWindowInfo = enterInfo;            

        // The int must equal an EnterRoomWindowMode value. Any other value falls to the default
        // case, and only the shared labels below are filled.
        EnterRoomWindowMode windowMode = (EnterRoomWindowMode)windowModeInt;

        switch (windowMode)
        {
            // Common mode to enter window
            case EnterRoomWindowMode.Common:
            {
                roomDescription.Text            = enterInfo.RoomDescription;
                playerRoomLevel.Text            = enterInfo.getRoomLevelLoc();
                playerRoomLevelProgressBar.Value = enterInfo.PlayerRoomProgress;
                // Only in this mode does the research button enter the room, spending energy
                // through ResearchButtonClick.
                researchButton.SetValueChangedDelegate(ResearchButtonClick);
            }
                break;
            // No purchase is offered in this mode. The description shows the required minimum
            // level, the level widgets are hidden and the research button is disabled.
            case EnterRoomWindowMode.DontHaveLevelAndNotBuying:
            {   
                string notEnoughLevelText       = Localizator.getText("to_open_this_room_you_need") + " ";
                string minPlayerLevelText       = " " + Localizator.getText("static_level_text");

                roomDescription.Text = notEnoughLevelText + enterInfo.XmlDescription.MinLevel + minPlayerLevelText;
                playerRoomLevel.gameObject.SetActiveRecursively(false);
                playerRoomLevelProgressBar.gameObject.SetActiveRecursively(false);
                researchButton.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
            }
                break;  
            case EnterRoomWindowMode.DontHaveLevelAndBuying:
            {   
                // Creates a separate gold purchase button from a prefab. It is parented to the
                // window at localPositionOfBuyButton with unit scale, so it moves and sizes with
                // the window.
                UIButton button = Utility.CreateObject("Dialogs/OpenButton").GetComponent<UIButton>();

                button.transform.parent         = transform;
                button.transform.localPosition  = localPositionOfBuyButton;
                button.transform.localScale     = Vector3.one;
                button.SetValueChangedDelegate(BuyButtonForMoney2WhenLevelNotEnough);
                roomDescription.Text            = getNotEnoughGoldText(enterInfo.XmlDescription.Money2Price);
                playerRoomLevel.gameObject.SetActiveRecursively(false);
                playerRoomLevelProgressBar.gameObject.SetActiveRecursively(false);
                researchButton.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
            }
                break;
            case EnterRoomWindowMode.HaveLevelAndBuying:
            {
                // The level is high enough here but the room is locked. The description shows the
                // silver price, and the research button is repurposed below to buy the room with
                // silver.
                roomDescription.Text            = getNotEnoughSilverText(enterInfo.XmlDescription.Price);
                playerRoomLevel.gameObject.SetActiveRecursively(false);
                playerRoomLevelProgressBar.gameObject.SetActiveRecursively(false);
                researchButton.SetValueChangedDelegate(BuyButtonForMoney1WhenLevelEnough);
            }
                break;
            default:
                break;
        }
            
        // Энергия, необходимая на данном уровне
        requirementEnergyValue.Text         = enterInfo.PlayerRequirementEnergyValue.ToString();
        // Монеты/серебро
        resultMoneyValue.Text               = enterInfo.ResultMoneyValue.ToString();
        // Опыт
        resultExpValue.Text                 = enterInfo.ResultExpValue.ToString();
        // Название комнаты
        roomName.Text                       = enterInfo.RoomName;
        
        // The room time label is set only when GS.resourceParser exists. Any RoomTimeMode other
        // than the three cases leaves the label's existing text.
        if(GS.resourceParser != null)
        {
            switch(enterInfo.RoomTimeMode)
            {
                case RoomModeState.DayText:
                    roomTime.Text = Localizator.getText("TextMode");
                    break;
                case RoomModeState.DayFigure:
                    roomTime.Text = Localizator.getText("FigureMode");
                    break;
                case RoomModeState.NightText:
                    roomTime.Text = Localizator.getText("NightMode");
                    break;
            }
        }

        // В данной комнате можно найти такие вещи
        if(enterInfo.YouCanFindObjects != null)
        {
            // Each findable object becomes a list item made from the prefab named by its PrefabId
            // under CollectionItems/EntryWindowItems. The InventoryObjectInfo is attached as the
            // item's Data.
            foreach(InventoryObjectInfo invObjInfo in enterInfo.YouCanFindObjects)
            {
                GameObject item                     = (GameObject)Resources.Load("CollectionItems/EntryWindowItems/" + invObjInfo.PrefabId, typeof(GameObject));
                IEZDragDrop iuiItem                 = youCanFindList.CreateItem(item);
                iuiItem.Data                        = invObjInfo;
                youCanFindList.transform.localScale = Vector3.one;
            }
        }
        // Scrolls to the start and relays out the list even when no items were added.
        youCanFindList.ScrollListTo(0);
        youCanFindList.RepositionItems();

        // The next and previous buttons are wired only when the list exists and has items. Each
        // click steps 0.2 and clamps, so at 0.0 a previous click stays at 0.0.
        if(youCanFindList && youCanFindList.Count > 0)
        {
            nextButton.SetValueChangedDelegate ((IUIObject nb) => { scrollPos += 0.2f; if(scrollPos > 1.0f) scrollPos = 1.0f; youCanFindList.ScrollListTo(scrollPos); youCanFindList.RepositionItems(); });
            prevButton.SetValueChangedDelegate ((IUIObject pv) => { scrollPos -= 0.2f; if(scrollPos < 0.0f) scrollPos = 0.0f; youCanFindList.ScrollListTo(scrollPos); youCanFindList.RepositionItems(); });
        }

        if(roomDescriptionScroll)
        {
            // Up moves toward 0 and down toward 1, each by 0.2, with the same clamping as the
            // found-items list.
            upButton.SetValueChangedDelegate ((IUIObject ub) => { roomDescriptionScrollPos -= 0.2f; if(roomDescriptionScrollPos < 0.0f) roomDescriptionScrollPos = 0.0f; roomDescriptionScroll.ScrollListTo(roomDescriptionScrollPos); roomDescriptionScroll.RepositionItems(); });
            downButton.SetValueChangedDelegate ((IUIObject db) => { roomDescriptionScrollPos += 0.2f; if(roomDescriptionScrollPos > 1.0f) roomDescriptionScrollPos = 1.0f; roomDescriptionScroll.ScrollListTo(roomDescriptionScrollPos); roomDescriptionScroll.RepositionItems(); });
        }

        // Runs last, after enterWindowInfo has been stored.
        CreateRoomIcon();
    }
    /// <summary>
    /// On the first frame after Setup, lowers scrollPos by 0.2 (not below 0), scrolls and
    /// repositions the list, then sets flag so this runs once per Setup. Setup does not reset
    /// scrollPos, so a window set up again starts from its earlier position minus 0.2.
    /// </summary>
    void Update()
    {
        if(flag == false)
        {
            scrollPos -= 0.2f;
            if(scrollPos < 0.0f) scrollPos = 0.0f;
            youCanFindList.ScrollListTo(scrollPos);
            youCanFindList.RepositionItems();
            flag = true;
        }
    }

    /// <summary>
    /// Нажатие на кнопку исследовать
    /// </summary>
    /// <param name="obj">Object.</param>
    public void ResearchButtonClick(IUIObject obj)
    {
        enterWindowInfo.IsMatch3 = false;
        
        if(TutorialController.TutorialEnabled() == true)
        {
            if(Singleton<TutorialController>.GetSingleton(false).GetStage() == TutorialStages.WAIT_CLICK_ON_LIVING_ROOM)
            {
                Singleton<TutorialController>.GetSingleton(false).DestroyAllArrows();

                Utility.DisableActiveDialog();

                GS.currentEnterWindowInfo = enterWindowInfo;                       
                LoadRoom();

                Utility.DisableActiveDialog();
                
                RoomsController.Instance.ExitEnterWindow();
            }

            if(Singleton<TutorialController>.GetSingleton(false).GetStage() == TutorialStages.CLICK_ON_BUTLERS_ROOM)
            {
                Singleton<TutorialController>.GetSingleton(false).DestroyAllArrows();
                
                Utility.DisableActiveDialog();

                GS.currentEnterWindowInfo = enterWindowInfo;                       
                LoadRoom();

                Utility.DisableActiveDialog();
                
                RoomsController.Instance.ExitEnterWindow();
            }
        }
        else
        {
            // Sent on every non-tutorial click, before the energy check, so failed attempts are
            // counted as well.
            Singleton<GS>.GetSingleton().SendStatisticInfo("search_room_" + enterWindowInfo.RoomId);

            // if player not null and enter info also not null
            if(GS.Player != null && enterWindowInfo != null)
            {
                // The check uses >=, so equal energy is enough. With energy 10 and a requirement
                // of 6, 6 is deducted and 4 is left.
                if(GS.Player.GetEnergy() >= enterWindowInfo.PlayerRequirementEnergyValue)
                {
                    Utility.DisableActiveDialog();
                    GS.currentEnterWindowInfo           = enterWindowInfo;
                    // The energy is deducted and saved locally before LoadRoom starts the scene
                    // load.
                    GS.Player.AddEnergy                 (-enterWindowInfo.PlayerRequirementEnergyValue);
                    LocalSaver.save                     ();                    
                    PlayerQuestAPI.setOpenRoomQuestsToComplete();
                    
                    LoadRoom();

                    Utility.DisableActiveDialog();
                    RoomsController.Instance.ExitEnterWindow();
                }
                else
                {
                    // Clears the global entry info so nothing points at a room that was not
                    // entered.
                    GS.currentEnterWindowInfo = null;

                    Action noFunc = () =>   {
                                                RoomsController.Instance.ExitEnterWindow(() => 
                                                { 
                                                    if(GS.Player.UserContainsConsumableItem() == true)
                                                        StoreInventoryController.Instance.ShowInventory();
                                                    else
                                                        StoreInventoryController.Instance.ShowStoreWithTab(StoreTabType.EnergyTab);
                                                });
                                            };

                    // Offers the inventory if the player holds consumables, otherwise the store's
                    // energy tab, then closes the enter window.
                    Action yesFunc = () =>  {
                                                // if user have consumable items
                                                if(GS.Player.UserContainsConsumableItem() == true)
                                                {
                                                    StoreInventoryController.Instance.ShowInventory();
                                                    Utility.SetActiveDialog();
                                                }
                                                else
                                                    StoreInventoryController.Instance.ShowStoreWithTab(StoreTabType.EnergyTab);

                                                RoomsController.Instance.ExitEnterWindow();
                                            };

                    // yesFunc is passed as the first dialog callback and null as the second.
                    Utility.ShowUniversalDialog(string.Empty, Localizator.getText("YouNeedEat"), Utility.CreateObject("Items/C00001"), yesFunc, null);
                }
            }
        }
    }

    /// <summary>
    /// Gold unlock, allowed only when no modal dialog is open and no gold purchase is in progress.
    /// On success it charges Money2Price, adds the room under its trimmed id, records it as last
    /// unlocked, completes open-room quests, saves, refreshes room states, and sends the statistic
    /// and loads the room only after the window has closed.
    /// </summary>
    public void BuyButtonForMoney2WhenLevelNotEnough(IUIObject btn)
    {
        if(Utility.ExistModalDialog == false && buttonMoney2Clicked == false)
        {
            buttonMoney2Clicked = true;

            // The check uses >=, so exact funds are enough. With 50 gold and a price of 50, 0 gold
            // is left.
            if(Game.getMonetaryManager().TotalGold >= enterWindowInfo.XmlDescription.Money2Price)
            {
                Game.getMonetaryManager().RemoveGold(enterWindowInfo.XmlDescription.Money2Price);
                
                PlayerRoomsAPI.addRoom(enterWindowInfo.RoomId.Trim());
                GameState.setLastUnlockedRoomId(enterWindowInfo.RoomId.Trim());
                PlayerQuestAPI.setOpenRoomQuestsToComplete();
                LocalSaver.save();
                
                RoomsController.Instance.UpdateRoomsStates();
                Utility.DisableActiveDialog();
                RoomsController.Instance.ExitEnterWindow(() =>
                                                         {
                                                             // Sent inside the close callback, so the unlock is
                                                             // reported only once the window has closed. It uses
                                                             // the untrimmed RoomId, while addRoom uses the
                                                             // trimmed one.
                                                             Singleton<GS>.GetSingleton().SendStatisticInfo("unlock_room_" + enterWindowInfo.RoomId);
                                                             LoadRoom();
                                                         });
            }
            else
            {
                // The first dialog callback closes the window and then opens the bank. The second
                // only clears the guard so the button can be pressed again.
                Action noFunc = () =>   {
                                            RoomsController.Instance.ExitEnterWindow(() => 
                                            {
                                                Singleton<BankController>.GetSingleton(false).ShowBank();
                                            });                                            
                                        };

                Action yesFunc = () =>  {
                                            buttonMoney2Clicked = false;
                                        };

                Utility.ShowUniversalDialog(Localizator.getText("NotEnoughMoneyTitle"), Localizator.getText("NotEnoughMoneyBody"), Utility.CreateObject("Items/GOLD4"), noFunc, yesFunc);
            }
        }
    }

    /// <summary>
    /// Silver unlock. The funds check comes before the guard is set, so a failed attempt leaves the
    /// button usable. The dialog's first callback opens the bank without closing this window, and
    /// its texts are fixed English strings rather than localised keys.
    /// </summary>
    public void BuyButtonForMoney1WhenLevelEnough(IUIObject btn)
    {    
        if(Utility.ExistModalDialog == false && buttonMoney1Clicked == false)
        {
            if(Game.getMonetaryManager().TotalSilver < enterWindowInfo.XmlDescription.Price)
            {
                Action noFunc = () =>   {
                                            Singleton<BankController>.GetSingleton(false).ShowBank();
                                        };

                Action yesFunc = null;

                Utility.ShowUniversalDialog("Not enough money", "You don't have money. Want you add money in bank?", Utility.CreateObject("Items/SILVERBIG"), noFunc, yesFunc);
            }
            else
            {
                buttonMoney1Clicked = true;

                Game.getMonetaryManager().RemoveSilver(enterWindowInfo.XmlDescription.Price);
                // Unlike the gold path, the statistic is sent right away, before the room is added
                // and saved.
                Singleton<GS>.GetSingleton().SendStatisticInfo("unlock_room_" + enterWindowInfo.RoomId);
                PlayerRoomsAPI.addRoom(enterWindowInfo.RoomId.Trim());
                GameState.setLastUnlockedRoomId(enterWindowInfo.RoomId.Trim());
                PlayerQuestAPI.setOpenRoomQuestsToComplete();
                LocalSaver.save();

                Utility.DisableActiveDialog();
                RoomsController.Instance.UpdateRoomsStates();
                // The room loads only when ExitEnterWindow runs its callback.
                RoomsController.Instance.ExitEnterWindow(() => { LoadRoom(); });
            }
        }
    }

    /// <summary>
    /// Unlocks the room for silver the way the success branch of BuyButtonForMoney1WhenLevelEnough
    /// does. It sends no statistic and passes an empty close callback, so the window closes but no
    /// room loads.
    /// </summary>
    public void BuyButtonForMoney1WhenLevelEnoughMatch(IUIObject btn)
    {    
        if(Utility.ExistModalDialog == false && buttonMoney1Clicked == false)
        {
            buttonMoney1Clicked = true;

            Game.getMonetaryManager().RemoveSilver(enterWindowInfo.XmlDescription.Price);
            PlayerRoomsAPI.addRoom(enterWindowInfo.RoomId.Trim());
            GameState.setLastUnlockedRoomId(enterWindowInfo.RoomId.Trim());
            PlayerQuestAPI.setOpenRoomQuestsToComplete();
            LocalSaver.save();
            
            RoomsController.Instance.UpdateRoomsStates();
            Utility.DisableActiveDialog();
            RoomsController.Instance.ExitEnterWindow(() => { });
        }
    }

    /// <summary>
    /// Editor-only gizmo: a green sphere of radius 5 at the world position of
    /// localPositionOfBuyButton.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;
        Gizmos.DrawSphere(transform.TransformPoint(localPositionOfBuyButton), 5);
    }

    /// <summary>
    /// Loads the first scene name on non-HD screens and the second on HD screens. The coroutine
    /// runs on the GUIController singleton, which survives scene loads through DontDestroyOnLoad,
    /// so it keeps running after this window closes.
    /// </summary>
    private void LoadRoomOnDevice(string iphoneLevel, string ipadLevel)
    {
        if(DeviceManager.isScreenHD() == false)
            Singleton<GUIController>.GetSingleton().StartCoroutine(loadLevelCor(iphoneLevel));
        else
            Singleton<GUIController>.GetSingleton().StartCoroutine(loadLevelCor(ipadLevel));
    }

    /// <summary>
    /// Releases current monsters if a generator exists, then publishes this window's info globally
    /// with IsMatch3 false. In the tutorial the scene is chosen by stage and RoomId is ignored.
    /// Otherwise the trimmed RoomId chooses it, so " r3 " loads Kitchen or KitchenHD.
    /// </summary>
    private void LoadRoom()
    {
        if(MonsterGenerator.Instance)
        {
            MonsterGenerator.Instance.ReleaseMonsters();
        }
        GS.currentEnterWindowInfo = enterWindowInfo;
        GS.currentEnterWindowInfo.IsMatch3 = false;
        // Tutorial stages other than the two room-click stages load nothing.
        if(TutorialController.TutorialEnabled() == true)
        {
            if(Singleton<TutorialController>.GetSingleton(false).GetStage() == TutorialStages.WAIT_CLICK_ON_LIVING_ROOM)
            {
                LoadRoomOnDevice("Livingroom", "NewLivingHD");
            }

            if(Singleton<TutorialController>.GetSingleton(false).GetStage() == TutorialStages.CLICK_ON_BUTLERS_ROOM)
            {
                LoadRoomOnDevice("Butler_room", "ButlerRoomHD");
            }
        }
        else
        {
            // Ids with no case here, such as r8, r9 or r19, load no scene.
            switch(enterWindowInfo.RoomId.Trim())
            {
                case "r1":              
                        LoadRoomOnDevice("Livingroom", "NewLivingHD");
                    break;
                case "r2":
                        LoadRoomOnDevice("Butler_room", "ButlerRoomHD");
                    break;
                case "r3":
                        LoadRoomOnDevice("Kitchen", "KitchenHD");
                    break;
                case "r4":
                        LoadRoomOnDevice("Laboratory", "LaboratoryHD");
                    break;
                case "r5":
                        LoadRoomOnDevice("Bathroom", "BathroomHD");
                    break;
                case "r6":                      
                        LoadRoomOnDevice("Library", "LibraryHD");     
                    break;   
                case "r7":
                        LoadRoomOnDevice("Hunter's room", "Hunter's roomHD");
                    break;                
                case "r10":         
                        LoadRoomOnDevice("Livingroom_OldGame", "LivingroomHD_OldGame");
                    break; 
                case "r11":                   
                        LoadRoomOnDevice("Butler's room_OldGame", "Butler's roomHD_OldGame");
                    break; 
                case "r12":                
                        LoadRoomOnDevice("Kitchen_OldGame", "KitchenHD_OldGame");
                    break; 
                case "r13":                     
                        LoadRoomOnDevice("Laboratory_OldGame", "LaboratoryHD_OldGame");
                    break; 
                case "r14":                    
                        LoadRoomOnDevice("Bathroom_OldGame", "BathroomHD_OldGame");
                    break; 
                case "r15":
                        LoadRoomOnDevice("Library_OldGame", "LibraryHD_OldGame");
                    break; 
                case "r16":
                        LoadRoomOnDevice("Hunter's room_OldGame", "Hunter's roomHD_OldGame");
                    break; 
                case "r17":
                        LoadRoomOnDevice("Armory", "ArmoryHD");
                    break; 
                case "r18":
                        LoadRoomOnDevice("Wine Cellar", "Wine CellarHD");
                    break; 
                case "r20":
                        LoadRoomOnDevice("Attic", "AtticHD");
                    break; 
            }
        }
    }

    /// <summary>
    /// Shows the waiting texture, waits two seconds of scaled game time, then loads the scene by
    /// name.
    /// </summary>
    private System.Collections.IEnumerator loadLevelCor(string level)
    {
        Utility.CreateWaitTexture();

        yield return new WaitForSeconds(2);
        Application.LoadLevel(level);        
    }

    /// <summary>
    /// Picks the icon prefab by trimmed RoomId, using the pattern RoomIcons/R&lt;n&gt;Icon_HD
    /// whatever the device. Unknown ids fall back to the R1 icon. The icon is parented to the
    /// window at local position (295, 288, 0.2) with unit scale. Nothing is created when
    /// enterWindowInfo is null.
    /// </summary>
    private void CreateRoomIcon()
    {
        Vector3 v = new Vector3(295, 288, 0.2f);
        if(enterWindowInfo != null)
        {   
            GameObject go = null;
            switch(enterWindowInfo.RoomId.Trim())
            {
                case "r1":              
                        go = Utility.CreateObject("RoomIcons/R1Icon_HD");           
                    break;
                case "r2":
                        go = Utility.CreateObject("RoomIcons/R2Icon_HD"); 
                    break;
                case "r3":
                        go = Utility.CreateObject("RoomIcons/R3Icon_HD"); 
                    break;
                case "r4":
                        go = Utility.CreateObject("RoomIcons/R4Icon_HD"); 
                    break;
                case "r5":
                        go = Utility.CreateObject("RoomIcons/R5Icon_HD"); 
                    break;
                case "r6":  
                        go = Utility.CreateObject("RoomIcons/R6Icon_HD"); 
                    break;   
                case "r7":
                        go = Utility.CreateObject("RoomIcons/R7Icon_HD"); 
                    break;                
                case "r10":        
                        go = Utility.CreateObject("RoomIcons/R10Icon_HD"); 
                    break; 
                case "r11":  
                        go = Utility.CreateObject("RoomIcons/R11Icon_HD"); 
                    break; 
                case "r12":  
                        go = Utility.CreateObject("RoomIcons/R12Icon_HD"); 
                    break; 
                case "r13": 
                        go = Utility.CreateObject("RoomIcons/R13Icon_HD"); 
                    break; 
                case "r14":    
                        go = Utility.CreateObject("RoomIcons/R14Icon_HD"); 
                    break; 
                case "r15":  
                        go = Utility.CreateObject("RoomIcons/R15Icon_HD"); 
                    break; 
                case "r16":
                        go = Utility.CreateObject("RoomIcons/R16Icon_HD"); 
                    break; 
                case "r17":
                        go = Utility.CreateObject("RoomIcons/R17Icon_HD"); 
                    break; 
                case "r18":
                        go = Utility.CreateObject("RoomIcons/R18Icon_HD"); 
                    break; 
                case "r20":
                        go = Utility.CreateObject("RoomIcons/R20Icon_HD"); 
                    break; 
                default:
                        go = Utility.CreateObject("RoomIcons/R1Icon_HD"); 
                    break;
            }

            // Parenting is skipped when creation yields no object.
            if(go)
            {
                go.transform.parent         = transform;
                go.transform.localScale     = Vector3.one;
                go.transform.localPosition  = v;   
            }
        }
    }
}

/*
 * Runs a first-play tutorial as a stage machine held in currentStage. SetStage stores a stage,
 * starts the coroutine mapped to it, and tells each TutorialStageChangedHandler found by
 * GS.FindObjs when the value really changed. Each stage coroutine waits briefly, clears arrows or
 * releases monsters, then shows a text window or an animated arrow at a position that depends on
 * screen resolution; window OK callbacks call SetStage for the next step. skipAction either calls
 * FinalAction at once or reloads the main room with ForceSkipTutorial set, for a later instance's
 * Awake to act on. A static flag keeps the first instance alive across scene loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialController : Singleton<TutorialController>
{
    /// <summary>
    /// Base wait before most stage coroutines act, 0.5 s. Click stages use TIME_DELAY - 0.2 = 0.3
    /// s, tutorial 5 uses ×4 = 2 s and tutorial 6 uses ×6 = 3 s.
    /// </summary>
    private const float TIME_DELAY = 0.5f;
    /// <summary>
    /// Static, so it outlives any instance: the first Awake sets it, and every later instance then
    /// takes the other branch in Awake.
    /// </summary>
    private static bool created = false;

    /// <summary>
    /// Used as assigned for the finger window on non-HD screens; on HD screens
    /// cor_SHOW_PINCH_TUTORIAL_WINDOW overwrites it with the HD prefab.
    /// </summary>
    public GameObject fingerWindowPrefab;
    /// <summary>
    /// Filled from PrefabsHolder only in the first instance's Awake and instantiated by
    /// CreateTutorialWindow.
    /// </summary>
    GameObject tutorialPanelPrefab;
    /// <summary>
    /// Starts as TUTORIAL_COMPLETED, so GetStage reports a finished tutorial until something calls
    /// SetStage with another stage.
    /// </summary>
    TutorialStages currentStage = TutorialStages.TUTORIAL_COMPLETED;

    bool started = false;

    /// <summary>
    /// The single text window on screen; CreateTutorialWindow replaces it, the OK callbacks and
    /// FinalAction destroy it.
    /// </summary>
    GameObject currentTutorialWindow = null;

    /// <summary>
    /// Set by skipAction just before it loads the main room so that, if a later instance's Awake
    /// runs in that scene, it completes the tutorial instead of destroying itself; FinalAction
    /// clears it again.
    /// </summary>
    public static bool ForceSkipTutorial;
    
    /// <summary>
    /// Becomes true once tutorial 12 is shown, and no code here clears it; while true, skipAction
    /// leaves the quest list untouched.
    /// </summary>
    private static bool isRewardQuest;

    /// <summary>
    /// Each position property returns one world position for HD screens and another for all other
    /// screens, recomputed on every read. This one places the tap arrow for both CLICK_ON_CASTLE
    /// stages.
    /// </summary>
    private Vector3 vClicCastlePosition
    {
        get
        {
            if (DeviceManager.isScreenHD())
            {
                return new Vector3(0, 256, -10);
            }

            return new Vector3(0, 128, -10);
        }
    }

    /// <summary>
    /// Arrow target on the map for WAIT_CLICK_ON_LIVING_ROOM.
    /// </summary>
    private Vector3 vLivingRoomMapPosition
    {
        get
        {
            if (DeviceManager.isScreenHD())
            {
                return new Vector3(-430, 350, -50);
            }

            return new Vector3(-340, 175, -50);
        }
    }
    
    /// <summary>
    /// Read only through GetVertArrowPositionOnEnterWindow; no arrow in this class is placed here.
    /// </summary>
    private Vector3 vVertArrowPositionOnEnterWindow
    {
        get
        {
            if (DeviceManager.isScreenHD())
            {
                return new Vector3(340, -400, -51);
            }

            return new Vector3(176, -155, -51);
        }
    }

    /// <summary>
    /// Spawn position of the pinch finger window; its z of -300 matches the depth
    /// CreateTutorialWindow uses for text windows.
    /// </summary>
    private Vector3 vTutorialFingerWindowPosition
    {
        get
        {
            if (DeviceManager.isScreenHD())
            {
                return new Vector3(-17, 0, -300);
            }

            return new Vector3(-70, 46, -300);
        }
    }
    
    /// <summary>
    /// Supplies only x and z for tutorial 4's look-here arrow; the y comes from the search list row
    /// at run time.
    /// </summary>
    private Vector3 vLookHereArrowSearchListPosition
    {
        get
        {
            if (DeviceManager.isScreenHD())
            {
                return new Vector3(515, 50, -51);
            }

            return new Vector3(245, 25, -51);
        }
    }

    /// <summary>
    /// Bear arrow in tutorial 4, the only one there put on the PinchCamera layer.
    /// </summary>
    private Vector3 vTapOnBearArrowPosition
    {
        get
        {
            if (DeviceManager.isScreenHD())
            {
                return new Vector3(-180, -150, -51);
            }

            return new Vector3(-120, -100, -51);
        }
    }

	/// <summary>
	/// Look-here arrow over the bottle in tutorial 5, placed on the PinchCamera layer.
	/// </summary>
	private Vector3 vLookHereBottlePosition
    {
        get
        {
            if (DeviceManager.isScreenHD())
            {
                return new Vector3(40, 550, -51);
            }

            return new Vector3(0, 275, -51);
        }
    }

    /// <summary>
    /// Tutorial 5's tap arrow on the default layer, shown together with the bottle arrow.
    /// </summary>
    private Vector3 vTapHereArrowToolPosition
    {
        get
        {
            if (DeviceManager.isScreenHD())
            {
                return new Vector3(-870, -370, -53);
            }

            return new Vector3(-500, -185, -53);
        }
    }

    /// <summary>
    /// Store arrow in tutorial 7, drawn with the RightLeftArrow prefab.
    /// </summary>
    private Vector3 vTapOnStoreArrowPosition
    {
        get
        {
            if (DeviceManager.isScreenHD())
            {
                return new Vector3(600, -400, -51);
            }

            return new Vector3(350, -220, -51);
        }
    }
    
    /// <summary>
    /// Shared by CLICK_ON_GLOVE and USE_ON_GLOVE, so both steps point at the same spot.
    /// </summary>
    private Vector3 vTapOnGloveArrowPosition
    {
        get
        {
            if (DeviceManager.isScreenHD())
            {
                return new Vector3(-420, 20, -51);
            }

            return new Vector3(-250, 10, -51);
        }
    }

    /// <summary>
    /// Arrow for CLICK_ON_INVENTORY.
    /// </summary>
    private Vector3 vTapOnInventoryArrowPosition
    {
        get
        {
            if (DeviceManager.isScreenHD())
            {
                return new Vector3(0, -425, -51);
            }

            return new Vector3(0, -250, -51);
        }
    }

    /// <summary>
    /// Arrow for CLOSE_INVENTORY.
    /// </summary>
    private Vector3 vCloseInventoryArrowPosition
    {
        get
        {
            if (DeviceManager.isScreenHD())
            {
                return new Vector3(730, 600, -51);
            }

            return new Vector3(440, 360, -51);
        }
    }
    /// <summary>
    /// Public so other classes can read it; tutorial 9 also uses it for the kill arrow.
    /// </summary>
    public Vector3 vKillMonsterArrowPosition
    {
        get
        {
            if (DeviceManager.isScreenHD())
            {
                return new Vector3(-20, -350, -51);
            }

            return new Vector3(-10, -175, -51);
        }
    }

    /// <summary>
    /// Public as well; tutorial 12's OK callback draws the bank arrow here with the DownUpArrow
    /// prefab.
    /// </summary>
    public Vector3 vClickOnBankArrowPosition
    {
        get
        {
            if (DeviceManager.isScreenHD())
            {
                return new Vector3(40, 530, -51);
            }

            return new Vector3(20, 240, -51);
        }
    }

    /// <summary>
    /// Quest icon arrow used by tutorial 11 and by cor_SHOW_QUEST_COMPLETED_ICONS.
    /// </summary>
    private Vector3 vTapHereArrowQuestIconPosition
    {
        get
        {
            if (DeviceManager.isScreenHD())
            {
                return new Vector3(-550, 220, -51);
            }

            return new Vector3(-340, 85, -51);
        }
    }

    /// <summary>
    /// Exposed only through GetVertArrowPositionOnQuestWindow.
    /// </summary>
    private Vector3 vTapHereArrowOnQuestWindowPosition
    {
        get
        {
            if (DeviceManager.isScreenHD())
            {
                return new Vector3(0, -475, -51);
            }
            else
            {
                return new Vector3(0, -180, -51);
            }           
        }
    }

    /// <summary>
    /// Arrow target on the map for CLICK_ON_BUTLERS_ROOM.
    /// </summary>
    private Vector3 vButlersRoomMapPosition
    {
        get
        {
            if (DeviceManager.isScreenHD())
            {
                return new Vector3(0, 350, -50);
            }

            return new Vector3(0, 175, -50);
        }
    }

    /// <summary>
    /// Exposed only through GetVertArrowPositionOnQuestCompletedWindow.
    /// </summary>
    private Vector3 vTapHereArrowPositionQuestCompletedWindow
    {
        get
        {
            if (DeviceManager.isScreenHD())
            {
                return new Vector3(-60, -270, -2);
            }

            return new Vector3(-30, -135, -2);
        }
    }

    /// <summary>
    /// Arrow drawn after tutorial 14's OK.
    /// </summary>
    private Vector3 vTapHereArrowPositionTreePortal
    {
        get
        {
            if (DeviceManager.isScreenHD())
            {
                return new Vector3(327, 341, -20);
            }

            return new Vector3(-297, -267, -20);
        }
    }

    /// <summary>
    /// Arrow for CLICK_ON_TREE.
    /// </summary>
    private Vector3 vTapHereArrowPositionEnergyTree
    {
        get
        {
            if (DeviceManager.isScreenHD())
            {
                return new Vector3(135, -57, -25);
            }

            return new Vector3(357, 53, -25);
        }
    }

    /// <summary>
    /// Arrow for CLICK_ON_UPGRADE_BUTTON.
    /// </summary>
    private Vector3 vTapHereArrowPositionUpgradeBtn
    {
        get
        {
            if (DeviceManager.isScreenHD())
            {
                return new Vector3(-373, -266, -60);
            }

            return new Vector3(-181, -133, -60);
        }
    }

    /// <summary>
    /// These getters let other classes put arrows on their own windows at the same
    /// resolution-dependent spots this class uses.
    /// </summary>
    public Vector3 GetVertArrowPositionOnEnterWindow()
    {
        return vVertArrowPositionOnEnterWindow;
    }

    public Vector3 GetVertArrowPositionOnQuestWindow()
    {
        return vTapHereArrowOnQuestWindowPosition;
    }

    public Vector3 GetVertArrowPositionOnQuestCompletedWindow()
    {
        return vTapHereArrowPositionQuestCompletedWindow;
    }

    /// <summary>
    /// Static shortcut that returns IsTutorialMode unchanged.
    /// </summary>
    public static bool TutorialEnabled()
    {
        return TutorialController.IsTutorialMode;
    }

    /// <summary>
    /// The first instance becomes the persistent controller; any later one either completes a
    /// forced skip or removes itself, so the stage lives in one place.
    /// </summary>
    void Awake()
    {
        if (!created)
        {
            created = true;
            // Keeps this object, its stage and its running coroutines across Application.LoadLevel
            // calls such as those in skipAction and cor_SHOW_TUTORIAL15_WINDOW.
            DontDestroyOnLoad(gameObject);

            if (!tutorialPanelPrefab)
            {
                tutorialPanelPrefab = PrefabsHolder.GetTutorialWindowPrefab();
            }
        }
        else
        {
            // Any instance created after the first lands here. With ForceSkipTutorial set, it
            // completes the tutorial on the instance the singleton lookup returns, switches to
            // GameMode.Common, and stays alive until the polling coroutine has closed a dialog.
            if (ForceSkipTutorial)
            {
                MonsterGenerator.Instance.onGenerate();
                Singleton<TutorialController>.GetSingleton().FinalAction();
                
                Utility.sm(GameMode.Common);               
                StartCoroutine(cor_disableActiveDialog());
            }
            else
            {
                // Without a pending skip the extra instance is removed at once, leaving the first
                // controller in charge.
                Destroy(gameObject);
            }
        }
    }

    /// <summary>
    /// Polls every 0.3 s by starting a fresh copy of itself until Utility reports an active dialog,
    /// then closes that dialog and destroys this object; if no dialog ever appears the polling
    /// continues and the object stays.
    /// </summary>
    IEnumerator cor_disableActiveDialog()
    {
        if (Utility.ExistActiveDialog)
        {
            Utility.DisableActiveDialog();
            Destroy(this.gameObject);

        }
        else
        {
            yield return new WaitForSeconds(0.3f);
            StartCoroutine(cor_disableActiveDialog());
        }
    }

    void OnLevelWasLoaded(int lvl)
    {
    }

    /// <summary>
    /// True while the stage is anything other than TUTORIAL_COMPLETED; it reads the stage through
    /// the singleton lookup, not through the instance it is called on.
    /// </summary>
    public static bool IsTutorialMode
    {
        get
        {
            return Singleton<TutorialController>.GetSingleton(false).GetStage() != TutorialStages.TUTORIAL_COMPLETED;
        }
    }

    /// <summary>
    /// Premium bonus granted at the end of FinalAction: nothing unless DeviceManager.isPrem(); HD
    /// screens then get 8000 silver and 25 gold, other screens 5000 silver and 17 gold.
    /// </summary>
    public void addPrem()
    {
        if (DeviceManager.isPrem())
        {
            if (DeviceManager.isScreenHD())
            {
                Game.getMonetaryManager().AddSilver(8000, false, false);
                Game.getMonetaryManager().AddGold(25, false);
            }

            else
            {
                Game.getMonetaryManager().AddSilver(5000, false, false);
                Game.getMonetaryManager().AddGold(17, false);
            }
        }
    }

    /// <summary>
    /// Passed as the skip callback to every tutorial window. Example: on an HD device in
    /// "MainRoomHD" it generates monsters and runs FinalAction at once; in any other scene it sets
    /// the skip flag and the completed stage and loads "MainRoomHD" or "MainRoom" by resolution.
    /// </summary>
    public void skipAction()
    {
        Game.getMonetaryManager().setFalseSilver(5500, false);


        // Before tutorial 12 the quest list is rebuilt to hold only "G00-4", the same quest
        // tutorial 11 sets up; from tutorial 12 on the quests are kept as they are.
        if (!TutorialController.isRewardQuest)
        {
            Debug.Log("RESET!");
            Utility.DisableActiveDialog();
            PlayerQuestAPI.resetQuests();        
            PlayerQuestAPI.addQuest("G00-4");
        }
        if (Application.loadedLevelName != "MainRoomHD")
        {
            // Flag and stage are set before the load, so an Awake running in the new scene already
            // sees ForceSkipTutorial and a completed stage.
            ForceSkipTutorial = true;
            this.SetStage(TutorialStages.TUTORIAL_COMPLETED);
            
            if (DeviceManager.isScreenHD())
            {
                Application.LoadLevel("MainRoomHD");
            }
            else
            {
                Application.LoadLevel("MainRoom");
            }
       }
       else
       {
            MonsterGenerator.Instance.onGenerate();
            this.FinalAction();
       }
    }

    
    /// <summary>
    /// Ends the tutorial, whether reached from skipAction, a later instance's Awake or tutorial
    /// 13's OK. Nothing guards it: each call grants the items, rooms, currency and energy again, so
    /// it has to run once per completion.
    /// </summary>
    public void FinalAction()
    {
        if (currentTutorialWindow)
        {
            Destroy(currentTutorialWindow);
        }
        
        // The stage moves to TUTORIAL_COMPLETED first, so handlers hear of completion before any
        // reward is granted or saved.
        this.SetStage(TutorialStages.TUTORIAL_COMPLETED);
        
        // FirstTime is 0 from here on; cor_SHOW_TUTORIAL15_WINDOW reads it to choose between
        // tutorials 12 and 13.
        GS.Player.FirstTime = 0;

        GS.Player.AddInventoryItem("T0001");
        GS.Player.AddInventoryItem("T0001");
        GS.Player.AddInventoryItem("T0001");
        GS.Player.AddInventoryItem("C00001");
        GS.Player.AddInventoryItem("C00001");
        
        PlayerRoomsAPI.addRoom("r1");

        PlayerRoomsAPI.addRoom("r2");

        Game.getMonetaryManager().AddGold(10, false);
        Game.getMonetaryManager().AddSilver(1000, false, false);
        GS.Player.AddEnergy(200);
        
        var guiController = GS.FindObj<GUIController>();
        guiController.SetToggles();

        // The local save and the database write both come after the grants above and so include
        // them; the premium bonus from addPrem is added later in this method.
        LocalSaver.save();

        // Player data goes to the database only when a DbHandler singleton exists.
        if (Singleton<DbHandler>.GetSingleton())
        {
            var dbHandler = Singleton<DbHandler>.GetSingleton();
            dbHandler.writePlayer(GS.Player.getPlayerData());
        }
        MonsterGenerator.Instance.onGenerate();
        MonsterGenerator.Instance.GenerateMonstres();
        print("work");

       
        
        // The stock view is shown only when a BankStockController exists; the if guards just the
        // next statement.
        if(BankStockController.GetSingleton() != null)
        Singleton<BankStockController>.GetSingleton().showStockView();
        
        // Cleared so that a later instance in a later scene load destroys itself instead of
        // completing the tutorial again.
        TutorialController.ForceSkipTutorial = false;
        
        this.addPrem();

        this.DestroyAllArrows();
    }

    /// <summary>
    /// Keeps at most one text window: any current one is destroyed before a new panel is built at z
    /// -300. SetupText receives okAction and, in every case, skipAction.
    /// </summary>
    void CreateTutorialWindow(string text, Action okAction, bool isSkip)
    {
        if (currentTutorialWindow)
        {
            Destroy(currentTutorialWindow);
        }

        currentTutorialWindow = Instantiate(tutorialPanelPrefab, new Vector3(0, 0, -300), Quaternion.identity) as GameObject;
        currentTutorialWindow.GetComponent<TutorialWindow>().SetupText(text, okAction, skipAction);
    }

    public TutorialStages GetStage()
    {
        return currentStage;
    }

    /// <summary>
    /// Assigns the stage, then starts the coroutine mapped to it. Stages missing from the switch,
    /// such as CLICK_ON_BEAR, CLICK_ON_TOOL, SEARCH_IN_LIVINGROOM, KILL_MONSTER and
    /// CLICK_ON_QUEST_ICON, only store the value. Setting the same stage twice restarts its
    /// coroutine but notifies no handler.
    /// </summary>
    public void SetStage(TutorialStages stage)
    {
        TutorialStages prevStage = currentStage;
        currentStage = stage;

        // StartCoroutine runs a coroutine up to its first yield before returning, so work placed
        // ahead of the wait, like the statistic calls in CLOSE_INVENTORY and CLICK_ON_CASTLE_2 or
        // DestroyAllArrows in tutorial 13, happens before the handlers below are told.
        switch (currentStage)
        {
            case TutorialStages.SHOW_TUTORIAL1_WINDOW:
                StartCoroutine(cor_SHOW_TUTORIAL1_WINDOW());
                break;
            
            case TutorialStages.SHOW_TUTORIAL2_WINDOW:
                StartCoroutine(cor_SHOW_TUTORIAL2_WINDOW());
                break;

            case TutorialStages.CLICK_ON_CASTLE_1:
                StartCoroutine(cor_CLICK_ON_CASTLE_1());
                break;

            case TutorialStages.WAIT_CLICK_ON_LIVING_ROOM:
                StartCoroutine(cor_WAIT_CLICK_ON_LIVING_ROOM());
                break;

            case TutorialStages.SHOW_PINCH_TUTORIAL_WINDOW:
                StartCoroutine(cor_SHOW_PINCH_TUTORIAL_WINDOW());
                break;

            case TutorialStages.SHOW_TUTORIAL4_WINDOW:
                StartCoroutine(cor_SHOW_TUTORIAL4_WINDOW());
                break;

            case TutorialStages.SHOW_TUTORIAL5_WINDOW:
                StartCoroutine(cor_SHOW_TUTORIAL5_WINDOW());
                break;

            case TutorialStages.SHOW_TUTORIAL6_WINDOW:
                StartCoroutine(cor_SHOW_TUTORIAL6_WINDOW());
                break;

            case TutorialStages.SHOW_TUTORIAL7_WINDOW:
                StartCoroutine(cor_SHOW_TUTORIAL7_WINDOW());
                break;

            case TutorialStages.CLICK_ON_GLOVE:
                StartCoroutine(cor_CLICK_ON_GLOVE());
                break;

            case TutorialStages.CLICK_ON_INVENTORY:
                StartCoroutine(cor_CLICK_ON_INVENTORY());
                break;

            case TutorialStages.USE_ON_GLOVE:
                StartCoroutine(cor_USE_ON_GLOVE());
                break;

            case TutorialStages.CLOSE_INVENTORY:
                StartCoroutine(cor_CLOSE_INVENTORY());
                break;

            case TutorialStages.SHOW_TUTORIAL8_WINDOW:
                StartCoroutine(cor_SHOW_TUTORIAL8_WINDOW());
                break;

            case TutorialStages.SHOW_TUTORIAL9_WINDOW:
                StartCoroutine(cor_SHOW_TUTORIAL9_WINDOW());
                break;

            case TutorialStages.CLICK_ON_CASTLE_2:
                StartCoroutine(cor_CLICK_ON_CASTLE_2());
                break;

            case TutorialStages.CLICK_ON_BUTLERS_ROOM:
                StartCoroutine(cor_CLICK_ON_BUTLERS_ROOM());
                break;

            case TutorialStages.SHOW_TUTORIAL10_WINDOW:
                StartCoroutine(cor_SHOW_TUTORIAL10_WINDOW());
                break;

            case TutorialStages.SHOW_TUTORIAL11_WINDOW:
                StartCoroutine(cor_SHOW_TUTORIAL11_WINDOW());
                break;

            case TutorialStages.SHOW_TUTORIAL12_WINDOW:
                StartCoroutine(cor_SHOW_TUTORIAL12_WINDOW());
                break;

            case TutorialStages.SHOW_TUTORIAL13_WINDOW:
                StartCoroutine(cor_SHOW_TUTORIAL13_WINDOW());
                break;

            case TutorialStages.SHOW_TUTORIAL14_WINDOW:
                StartCoroutine(cor_SHOW_TUTORIAL14_WINDOW());
                break;

            case TutorialStages.CLICK_ON_TREE:
                StartCoroutine(cor_CLICK_ON_TREE());
                break;

            case TutorialStages.CLICK_ON_UPGRADE_BUTTON:
                StartCoroutine(cor_CLICK_ON_UPGRADE_BUTTON());
                break;

            case TutorialStages.SHOW_TUTORIAL15_WINDOW:
                StartCoroutine(cor_SHOW_TUTORIAL15_WINDOW());
                break;
        }

        // Handlers are looked up on each change, so only objects present in the scene at that
        // moment receive the new stage.
        if (prevStage != currentStage)
        {
            foreach (TutorialStageChangedHandler handler in GS.FindObjs<TutorialStageChangedHandler>())
            {
                handler.OnTutorialStageChanged(currentStage);
            }
        }
    }

    /// <summary>
    /// Every arrow CreateArrow makes is started through one of these two components, so this finds
    /// them all. Unity's Destroy takes effect at the end of the frame, so the arrows still exist
    /// for the rest of this frame.
    /// </summary>
    public void DestroyAllArrows()
    {
        UpDownAnimatedArrow[] arrows = GS.FindObjs<UpDownAnimatedArrow>();
        LeftRightAnimatedArrow[] arrows1 = GS.FindObjs<LeftRightAnimatedArrow>();

        foreach (UpDownAnimatedArrow arrow in arrows)
        {
            Destroy(arrow.gameObject);
        }

        foreach (LeftRightAnimatedArrow arrow in arrows1)
        {
            Destroy(arrow.gameObject);
        }
    }

    /// <summary>
    /// Helper for other classes: spawns the prefab, starts its animation and halves it on non-HD
    /// screens; unlike CreateArrow it neither resets the pinch camera nor sets a layer.
    /// </summary>
    public GameObject CreateHorzArrow(Vector3 position)
    {
        GameObject obj = Utility.CreateObject("Tutorial/LeftRightArrow", position);
        obj.GetComponent<LeftRightAnimatedArrow>().StartMoving();

        if (!DeviceManager.isScreenHD())
        {
            obj.transform.localScale = Vector3.one / 2.0f;
        }

        return obj;
    }

    /// <summary>
    /// Same as CreateHorzArrow but with the up-down prefab and its component.
    /// </summary>
    public GameObject CreateVertArrow(Vector3 position)
    {
        GameObject obj = Utility.CreateObject("Tutorial/UpDownArrow", position);
        obj.GetComponent<UpDownAnimatedArrow>().StartMoving();
        
        if (!DeviceManager.isScreenHD())
        {
            obj.transform.localScale = Vector3.one / 2.0f;
        }

        return obj;
    }

    /// <summary>
    /// Places the arrow at the world origin.
    /// </summary>
    public GameObject CreateVertArrow()
    {
        return CreateVertArrow(Vector3.zero);
    }

    /// <summary>
    /// Resets the pinch camera first, so arrow positions, which are fixed numbers, line up with the
    /// scene at its default zoom. Each arrow type maps to one prefab, and every one is drawn at
    /// half scale on non-HD screens.
    /// </summary>
    void CreateArrow(TutorialArrowType pArrowType, Vector3 pArrowPosition, ObjectCameraType pCameraType)
    {
        if (PinchController.Instance)
        {
            PinchController.Instance.ResetPinchCamera();
        }
        
        GameObject tutorialArrow  = null;
        switch(pArrowType)
        {
            case TutorialArrowType.VerticalLookHere:
                tutorialArrow = Utility.CreateObject("Tutorial/LookHere", pArrowPosition);
                
                if (!DeviceManager.isScreenHD())
                {
                    tutorialArrow.transform.localScale = Vector3.one / 2.0f;
                }

                break;

		case TutorialArrowType.HorizontalLookHere:
			 tutorialArrow = Utility.CreateObject("Tutorial/LookHereHorizontal", pArrowPosition);
			
			if (!DeviceManager.isScreenHD())
			{
				tutorialArrow.transform.localScale = Vector3.one / 2.0f;
			}

			break;
           
            case TutorialArrowType.VerticalTapHere:
                tutorialArrow = Utility.CreateObject("Tutorial/UpDownArrow", pArrowPosition);
                
                if (!DeviceManager.isScreenHD())
                {
                    tutorialArrow.transform.localScale = Vector3.one / 2.0f;
                }

                break;
            
            case TutorialArrowType.VerticalTapHere1:
                tutorialArrow = Utility.CreateObject("Tutorial/DownUpArrow", pArrowPosition);
                
                if (!DeviceManager.isScreenHD())
                {
                    tutorialArrow.transform.localScale = Vector3.one / 2.0f;
                }
                break;

            case TutorialArrowType.HorizontalTapHere:
                tutorialArrow = Utility.CreateObject("Tutorial/LeftRightArrow", pArrowPosition);
                
                if (!DeviceManager.isScreenHD())
                {
                    tutorialArrow.transform.localScale = Vector3.one / 2.0f;
                }

                break;

            case TutorialArrowType.HorizontalTapHere1:
                tutorialArrow = Utility.CreateObject("Tutorial/RightLeftArrow", pArrowPosition);
                
                if (!DeviceManager.isScreenHD())
                {
                    tutorialArrow.transform.localScale = Vector3.one / 2.0f;
                }

                break;
        }

        if (tutorialArrow)
        {
            // The arrow goes onto the layer named for pCameraType; in this class PinchCamera is
            // used only for the bear and bottle arrows, Default for all the others.
            switch(pCameraType)
            {
                case ObjectCameraType.PinchCamera:
                    tutorialArrow.layer = LayerMask.NameToLayer("PinchCamera");
                    break;

                case ObjectCameraType.Default:
                    tutorialArrow.layer = LayerMask.NameToLayer("Default");
                    break;
            }
 
            // The three horizontal types animate through LeftRightAnimatedArrow and all others
            // through UpDownAnimatedArrow, so each prefab must carry the matching component or
            // GetComponent returns null here.
            if (pArrowType == TutorialArrowType.HorizontalLookHere || pArrowType == TutorialArrowType.HorizontalTapHere
                || pArrowType == TutorialArrowType.HorizontalTapHere1)
            {
                tutorialArrow.GetComponent<LeftRightAnimatedArrow>().StartMoving();
            }
            else
            {
                tutorialArrow.GetComponent<UpDownAnimatedArrow>().StartMoving();
            }
        }
    }

    public void CreateVertArrowAsChildrenOfObject(Transform parent, Vector3 pArrowPosition)
    {
        GameObject tutorialArrow  = Utility.CreateObject("Tutorial/UpDownArrow", pArrowPosition);
        tutorialArrow.transform.localPosition = pArrowPosition;

        if (!DeviceManager.isScreenHD())
        {
            tutorialArrow.transform.localScale = Vector3.one / 2.0f;
        }

        tutorialArrow.GetComponent<UpDownAnimatedArrow>().StartMoving();
    }

    /// <summary>
    /// Releases monsters and adds 200 energy each time this stage is set, then shows tutorial 1;
    /// its OK moves on to tutorial 2.
    /// </summary>
    IEnumerator cor_SHOW_TUTORIAL1_WINDOW()
    {
        yield return new WaitForSeconds(TIME_DELAY);
        
        if (MonsterGenerator.Instance)
        {
            MonsterGenerator.Instance.ReleaseMonsters();
        }
        GS.Player.AddEnergy(200);

        CreateTutorialWindow(
            Localizator.getText("Tutorial1"), delegate()
            {
                if (currentTutorialWindow)
                {
                    Destroy(currentTutorialWindow);
                }
            
                this.SetStage(TutorialStages.SHOW_TUTORIAL2_WINDOW);
            }, true);
    }

    IEnumerator cor_SHOW_TUTORIAL2_WINDOW()
    {
        yield return new WaitForSeconds(TIME_DELAY);
        
        // Monsters are released again, as in tutorial 1, before the window is built.
        if (MonsterGenerator.Instance)
        {
            MonsterGenerator.Instance.ReleaseMonsters();
        }
        
        CreateTutorialWindow(
            Localizator.getText("Tutorial2"), delegate()
            {
                if (currentTutorialWindow)
                {
                    Destroy(currentTutorialWindow);
                }

                this.SetStage(TutorialStages.CLICK_ON_CASTLE_1);
        }, true);
    }

    /// <summary>
    /// Arrow-only stages wait 0.3 s, clear old arrows and draw one tap arrow; none of them calls
    /// SetStage itself.
    /// </summary>
    IEnumerator cor_CLICK_ON_CASTLE_1()
    {
        yield return new WaitForSeconds(TIME_DELAY - 0.2f);
        DestroyAllArrows();
        
        CreateArrow(TutorialArrowType.VerticalTapHere, vClicCastlePosition, ObjectCameraType.Default);
    }

    IEnumerator cor_WAIT_CLICK_ON_LIVING_ROOM()
    {
        yield return new WaitForSeconds(TIME_DELAY - 0.2f);
        DestroyAllArrows();

        CreateArrow(TutorialArrowType.VerticalTapHere, vLivingRoomMapPosition, ObjectCameraType.Default);
    }
    
    /// <summary>
    /// Shows the finger window but keeps no reference and sets no stage, so nothing in this class
    /// removes that window or leaves this stage.
    /// </summary>
    IEnumerator cor_SHOW_PINCH_TUTORIAL_WINDOW()
    {
        yield return new WaitForSeconds(TIME_DELAY);

        
        // HD screens load "Tutorial/FingersWindow_HD" from Resources into fingerWindowPrefab,
        // replacing the assigned prefab for the rest of the run.
        if (DeviceManager.isScreenHD())
        {
            fingerWindowPrefab = (GameObject)Resources.Load("Tutorial/FingersWindow_HD", typeof(GameObject));
        }
        
        GameObject pinchTutorialWindow = Instantiate(fingerWindowPrefab, vTutorialFingerWindowPosition, Quaternion.identity) as GameObject;
    }

    IEnumerator cor_SHOW_TUTORIAL4_WINDOW()
    {
        yield return new WaitForSeconds(TIME_DELAY);

        CreateTutorialWindow(
            Localizator.getText("Tutorial4"), delegate()
            {
                if (currentTutorialWindow)
                {
                    Destroy(currentTutorialWindow);
                }

                
                // The arrow takes x and z from vLookHereArrowSearchListPosition and y from the
                // search list entry, so it follows that row; e.g. on HD with the entry at y 120
                // the arrow sits at (515, 120, -51).
                Vector3 veclook = Singleton<SearchList>.GetSingleton(false).GetPositionOfSearchTextWithText("00003047");
                Debug.Log(veclook);
		        Vector3 position = new Vector3(vLookHereArrowSearchListPosition.x, veclook.y, vLookHereArrowSearchListPosition.z);
                
                CreateArrow(TutorialArrowType.HorizontalLookHere, position, ObjectCameraType.Default);
                // Two arrows stay up together, the look-here one on Default and the bear one on
                // PinchCamera; CreateArrow resets the pinch camera before each.
                CreateArrow(TutorialArrowType.VerticalTapHere, vTapOnBearArrowPosition, ObjectCameraType.PinchCamera);

                this.SetStage(TutorialStages.CLICK_ON_BEAR);
                print("stage to click on bear setted");
            }, false);
    }

    IEnumerator cor_SHOW_TUTORIAL5_WINDOW()
    {
        // Waits 2 s (4 × 0.5) before tutorial 5's window appears.
        yield return new WaitForSeconds(TIME_DELAY * 4);

        CreateTutorialWindow(
            Localizator.getText("Tutorial5"), delegate()
            {
                if (currentTutorialWindow)
                {
                    Destroy(currentTutorialWindow);
                }

                // The camera is reset here and again inside each CreateArrow call below, so the
                // bottle arrow lines up with the default zoom.
                if (PinchController.Instance)
                {
                    PinchController.Instance.ResetPinchCamera();
                }

                CreateArrow(TutorialArrowType.VerticalLookHere, vLookHereBottlePosition, ObjectCameraType.PinchCamera);
                CreateArrow(TutorialArrowType.VerticalTapHere, vTapHereArrowToolPosition, ObjectCameraType.Default);

                this.SetStage(TutorialStages.CLICK_ON_TOOL);
            }, false);
    }

    IEnumerator cor_SHOW_TUTORIAL6_WINDOW()
    {
        // Waits 3 s (6 × 0.5); the OK callback sends statistic "6" and moves to
        // SEARCH_IN_LIVINGROOM, which has no coroutine.
        yield return new WaitForSeconds(TIME_DELAY * 6);

        CreateTutorialWindow(
            Localizator.getText("Tutorial6"), delegate()
            {
                if (currentTutorialWindow)
                {
                    Destroy(currentTutorialWindow);
                }
                Singleton<GS>.GetSingleton().SendStatisticTuturial("6");

                if (PinchController.Instance)
                {
                    PinchController.Instance.ResetPinchCamera();
                }
                
                this.SetStage(TutorialStages.SEARCH_IN_LIVINGROOM);
            }, false);
    }

    IEnumerator cor_SHOW_TUTORIAL7_WINDOW()
    {
        yield return new WaitForSeconds(TIME_DELAY);

        if (MonsterGenerator.Instance)
        {
            MonsterGenerator.Instance.ReleaseMonsters();
        } 

        CreateTutorialWindow(
            Localizator.getText("Tutorial7"), delegate()
            {
                if (currentTutorialWindow)
                {
                    Destroy(currentTutorialWindow);
                }

                // The store button is switched on only at this step; the OK callback draws the
                // store arrow but sets no stage.
                GUIController guiController = Singleton<GUIController>.GetSingleton(true);
                guiController.storeButton.gameObject.SetActiveRecursively(true);

                CreateArrow(TutorialArrowType.HorizontalTapHere1, vTapOnStoreArrowPosition, ObjectCameraType.Default);

            }, true);
    }

    IEnumerator cor_CLICK_ON_GLOVE()
    {
        yield return new WaitForSeconds(TIME_DELAY);
        
        DestroyAllArrows();
        
        // Removes every "B00001" by adding minus the current count, e.g. a count of 3 becomes 3 +
        // (-3) = 0, so the glove step starts with none.
        GS.Player.ModifyInventoryItemCount("B00001", -GS.Player.GetItemsCount("B00001"));
        
        CreateArrow(TutorialArrowType.VerticalTapHere, vTapOnGloveArrowPosition, ObjectCameraType.Default);
        // Called after the arrow is drawn with 6000 and true; skipAction calls the same method
        // with 5500 and false.
        Game.getMonetaryManager().setFalseSilver(6000, true);
        
    }

    IEnumerator cor_CLICK_ON_INVENTORY()
    {
        yield return new WaitForSeconds(TIME_DELAY);
        
        DestroyAllArrows();

        CreateArrow(TutorialArrowType.VerticalTapHere, vTapOnInventoryArrowPosition, ObjectCameraType.Default);
    }

    IEnumerator cor_USE_ON_GLOVE()
    {
        yield return new WaitForSeconds(TIME_DELAY);

        DestroyAllArrows();

        CreateArrow(TutorialArrowType.VerticalTapHere, vTapOnGloveArrowPosition, ObjectCameraType.Default);
    }

    IEnumerator cor_CLOSE_INVENTORY()
    {
        // Sent before the wait, so it fires synchronously inside SetStage.
        Singleton<GS>.GetSingleton().SendStatisticTuturial("11");
        yield return new WaitForSeconds(TIME_DELAY);

        DestroyAllArrows();

        CreateArrow(TutorialArrowType.VerticalTapHere, vCloseInventoryArrowPosition, ObjectCameraType.Default);
    }

    IEnumerator cor_SHOW_TUTORIAL8_WINDOW()
    {
        yield return new WaitForSeconds(TIME_DELAY);

        if (MonsterGenerator.Instance)
        {
            MonsterGenerator.Instance.ReleaseMonsters();
        }        
        // Old arrows go before tutorial 8 appears; its OK leads straight to tutorial 9.
        DestroyAllArrows();

        CreateTutorialWindow(
            Localizator.getText("Tutorial8"), delegate()
            {
                if (currentTutorialWindow)
                {
                    Destroy(currentTutorialWindow);
                }

                this.SetStage(TutorialStages.SHOW_TUTORIAL9_WINDOW);
            }, true);

    }

    IEnumerator cor_SHOW_TUTORIAL9_WINDOW()
    {
        yield return new WaitForSeconds(TIME_DELAY);

        if (MonsterGenerator.Instance)
        {
            MonsterGenerator.Instance.ReleaseMonsters();
        }

        DestroyAllArrows();

        CreateTutorialWindow(
            Localizator.getText("Tutorial9"), delegate()
            {
                if (currentTutorialWindow)
                {
                    Destroy(currentTutorialWindow);
                }

                // Tutorial monsters are generated and the NPC stops before the kill arrow is
                // drawn; KILL_MONSTER has no coroutine of its own.
                Singleton<TutorialMonsterGenerator>.GetSingleton().GenerateMonstres();
                Singleton<NPCCharacter>.GetSingleton().StopMoving();

                CreateArrow(TutorialArrowType.VerticalTapHere, vKillMonsterArrowPosition, ObjectCameraType.Default);
                SetStage(TutorialStages.KILL_MONSTER);
            }, true);
    }

    IEnumerator cor_SHOW_TUTORIAL10_WINDOW()
    {
        yield return new WaitForSeconds(TIME_DELAY);

        if (MonsterGenerator.Instance)
        {
            MonsterGenerator.Instance.ReleaseMonsters();
        }

        DestroyAllArrows();

        CreateTutorialWindow(
            Localizator.getText("Tutorial10"), delegate()
            {
                if (currentTutorialWindow)
                {
                    Destroy(currentTutorialWindow);
                }

                // Tutorial 10's OK only moves on to tutorial 11.
                SetStage(TutorialStages.SHOW_TUTORIAL11_WINDOW);
            }, true);

    }

    IEnumerator cor_SHOW_TUTORIAL11_WINDOW()
    {
        yield return new WaitForSeconds(TIME_DELAY);

        if (MonsterGenerator.Instance)
        {
            MonsterGenerator.Instance.ReleaseMonsters();
        }

        DestroyAllArrows();

        CreateTutorialWindow(
            Localizator.getText("Tutorial11"), delegate()
            {
                if (currentTutorialWindow)
                {
                    Destroy(currentTutorialWindow);
                }
                
                Singleton<GS>.GetSingleton().SendStatisticTuturial("17");
            
                // The quest list is reset to the single quest "G00-4" and the icons are refreshed
                // at index 0 before the arrow points at the quest icon.
                PlayerQuestAPI.resetQuests();

                PlayerQuestAPI.addQuest("G00-4");
                Singleton<QuestController>.GetSingleton(false).ForceUpdateIconsAndSetIndex(0);

                CreateArrow(TutorialArrowType.HorizontalTapHere, vTapHereArrowQuestIconPosition, ObjectCameraType.Default);
                SetStage(TutorialStages.CLICK_ON_QUEST_ICON);

            }, true);
    }

    /// <summary>
    /// Draws the quest-icon arrow after 0.5 s without clearing existing arrows first, unlike the
    /// stage coroutines.
    /// </summary>
    IEnumerator cor_SHOW_QUEST_COMPLETED_ICONS()
    {
        yield return new WaitForSeconds(TIME_DELAY);

        CreateArrow(TutorialArrowType.HorizontalTapHere, vTapHereArrowQuestIconPosition, ObjectCameraType.Default);
    }

    IEnumerator cor_CLICK_ON_CASTLE_2()
    {
        // Sent before the wait, so it fires synchronously inside SetStage.
        Singleton<GS>.GetSingleton().SendStatisticTuturial("18");
        yield return new WaitForSeconds(TIME_DELAY - 0.2f);

        DestroyAllArrows();

        CreateArrow(TutorialArrowType.VerticalTapHere, vClicCastlePosition, ObjectCameraType.Default);
    }

    IEnumerator cor_CLICK_ON_BUTLERS_ROOM()
    {
        yield return new WaitForSeconds(TIME_DELAY - 0.2f);
        DestroyAllArrows();
        
        CreateArrow(TutorialArrowType.VerticalTapHere, vButlersRoomMapPosition, ObjectCameraType.Default);
    }

    IEnumerator cor_SHOW_TUTORIAL12_WINDOW()
    {
        yield return new WaitForSeconds(TIME_DELAY);

        DestroyAllArrows();
        
        // From here on skipAction keeps the player's quests instead of resetting them.
        TutorialController.isRewardQuest = true;

        CreateTutorialWindow(
            Localizator.getText("Tutorial12"), delegate()
            {
                if (currentTutorialWindow)
                {
                    Destroy(currentTutorialWindow);
                }

                Singleton<GS>.GetSingleton().SendStatisticTuturial("19");

                // The bank arrow uses the DownUpArrow prefab; this OK callback sets no stage.
                CreateArrow(TutorialArrowType.VerticalTapHere1, vClickOnBankArrowPosition, ObjectCameraType.Default);
            }, true);
    }

    IEnumerator cor_SHOW_TUTORIAL13_WINDOW()
    {
        // Arrows are cleared before the wait, synchronously inside SetStage. The OK callback runs
        // FinalAction, which destroys this window itself.
        DestroyAllArrows();
        yield return new WaitForSeconds(TIME_DELAY);

        CreateTutorialWindow(
            Localizator.getText("Tutorial13"), delegate()
            {
                FinalAction();
            }, false);
    }

    IEnumerator cor_SHOW_TUTORIAL14_WINDOW()
    {
        yield return new WaitForSeconds(TIME_DELAY);

        DestroyAllArrows();

        CreateTutorialWindow(
            Localizator.getText("Tutorial14"), delegate()
            {
                if (currentTutorialWindow)
                {
                    Destroy(currentTutorialWindow);
                }

                // The tree portal arrow is drawn after OK; no stage is set here.
                CreateArrow(TutorialArrowType.VerticalTapHere1, vTapHereArrowPositionTreePortal, ObjectCameraType.Default);
            }, false);
    }

    IEnumerator cor_CLICK_ON_TREE()
    {
        yield return new WaitForSeconds(TIME_DELAY);

        DestroyAllArrows();

        CreateArrow(TutorialArrowType.VerticalTapHere1, vTapHereArrowPositionEnergyTree, ObjectCameraType.Default);
    }

    IEnumerator cor_CLICK_ON_UPGRADE_BUTTON()
    {
        yield return new WaitForSeconds(TIME_DELAY);

        DestroyAllArrows();

        CreateArrow(TutorialArrowType.VerticalTapHere1, vTapHereArrowPositionUpgradeBtn, ObjectCameraType.Default);
    }

    IEnumerator cor_SHOW_TUTORIAL15_WINDOW()
    {
        yield return new WaitForSeconds(TIME_DELAY);

        DestroyAllArrows();

        CreateTutorialWindow(
            Localizator.getText("Tutorial15"), delegate()
            {
                if (currentTutorialWindow)
                {
                    Destroy(currentTutorialWindow);
                }
                
                
                // LoadLevel finishes at the end of the frame; because this object is kept across
                // loads, the coroutine that SetStage starts next keeps running, and its 0.5 s wait
                // lets the window appear in the new scene.
                if (!DeviceManager.isScreenHD())
                {
                    Application.LoadLevel("MainRoom");
                }
                else
                {
                    Application.LoadLevel("MainRoomHD");
                }

                // FirstTime of 1 leads to tutorial 12 (bank arrow, reward flag); any other value
                // leads to tutorial 13, whose OK ends the tutorial through FinalAction.
                if (GS.Player.FirstTime == 1)
                {
                    this.SetStage(TutorialStages.SHOW_TUTORIAL12_WINDOW);
                                    
                }
                else
                {
                    this.SetStage(TutorialStages.SHOW_TUTORIAL13_WINDOW);
                }


            }, true);
    }
}

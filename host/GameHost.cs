// The start of the game on the engine stand-in. In Unity the player opened the first scene and each
// scene held the objects that the scripts look up; here GameHost makes those objects when a level
// loads (with the inspector fields their scripts read) and runs the frame loop.
using System;
using System.Linq;
using System.Threading;
using UnityEngine;

public static class GameHost
{
	/// <summary>The rooms of each map, as RoomsController's lockRooms hold them: the old time's rooms are
	/// the new time's ten ids on (OldNewRoomCheck keeps each pair in step by its place in the list).</summary>
	public const int ROOM_COUNT = 7;

	/// <summary>Starts the game in its first scene, PromoScene: the promo window's Play goes on to the
	/// splash screen, then the Loader, whose MainRoomLoader loads the main room.</summary>
	public static void Start()
	{
		EngineLoop.LevelBuilder = BuildLevel;
		Application.LoadLevel("PromoScene");
		EngineLoop.Frame();
	}

	/// <summary>Set by a line typed on the console, which stands in for a touch on the promo window's Play.</summary>
	static volatile bool sPlay;

	public static int Main(string[] args)
	{
		Console.CancelKeyPress += (sender, e) => { e.Cancel = true; Application.Quit(); };
		new Thread(() => { while (Console.ReadLine() != null) sPlay = true; }) { IsBackground = true }.Start();
		Start();
		while (!EngineLoop.QuitRequested)
		{
			EngineLoop.Frame();
			BannerWindow window = sPlay ? UnityEngine.Object.FindObjectOfType<BannerWindow>() : null;
			sPlay = false;
			if (window) window.playButton.Press();
			Thread.Sleep((int)(Time.FrameStep * 1000));
		}
		return 0;
	}

	static void BuildLevel(string level)
	{
		switch (level)
		{
			case "Loader":
				Make<MainRoomLoader>("MainRoomLoader").progressBar = Make<UIProgressBar>("ProgressBar");
				// The first of the ad controllers (the main room's later copies count its visits) and
				// the ad weights' download, which needs it.
				CommerceController ads = Make<CommerceController>("CommerceController");
				ads.CommonCommerce = new GameObject("CommonCommerce");
				ads.CommonCommerce.transform.parent = ads.transform;
				Make<ServerCommerce>("ServerCommerce");
				break;
			case "PromoScene":
				BuildPromoScene();
				break;
			case "Splash_Screen":
				// Its sprite shows after 3 s, and the Loader loads a second later.
				LoadNextLvl next = Make<LoadNextLvl>("LoadNextLvl");
				next.sprite = new GameObject("SplashSprite");
				next.sprite.SetActive(false);
				break;
			case "MainRoom":
			case "MainRoomHD":
			case "MainRoom_OldGame":
			case "MainRoomHD_OldGame":
				BuildMainRoom(level.EndsWith("_OldGame") ? 10 : 1);
				break;
			case "EnergyWood":
			case "EnergyWoodHD":
				BuildEnergyWood();
				break;
			default:
				if (RoomLevels.ContainsKey(level)) BuildSearchRoom(RoomLevels[level]);
				break;
		}
	}

	/// <summary>The search rooms' levels (SD and HD) and the room each one is, as EnterRoomWindow.LoadRoom loads them.</summary>
	static readonly System.Collections.Generic.Dictionary<string, string> RoomLevels = new System.Collections.Generic.Dictionary<string, string>
	{
		{ "Livingroom", "r1" }, { "NewLivingHD", "r1" }, { "Butler_room", "r2" }, { "ButlerRoomHD", "r2" },
		{ "Kitchen", "r3" }, { "KitchenHD", "r3" }, { "Laboratory", "r4" }, { "LaboratoryHD", "r4" },
		{ "Bathroom", "r5" }, { "BathroomHD", "r5" }, { "Library", "r6" }, { "LibraryHD", "r6" },
		{ "Hunter's room", "r7" }, { "Hunter's roomHD", "r7" }, { "Livingroom_OldGame", "r10" }, { "LivingroomHD_OldGame", "r10" },
		{ "Butler's room_OldGame", "r11" }, { "Butler's roomHD_OldGame", "r11" }, { "Kitchen_OldGame", "r12" }, { "KitchenHD_OldGame", "r12" },
		{ "Laboratory_OldGame", "r13" }, { "LaboratoryHD_OldGame", "r13" }, { "Bathroom_OldGame", "r14" }, { "BathroomHD_OldGame", "r14" },
		{ "Library_OldGame", "r15" }, { "LibraryHD_OldGame", "r15" }, { "Hunter's room_OldGame", "r16" }, { "Hunter's roomHD_OldGame", "r16" },
		{ "Armory", "r17" }, { "ArmoryHD", "r17" }, { "Wine Cellar", "r18" }, { "Wine CellarHD", "r18" }, { "Attic", "r20" }, { "AtticHD", "r20" },
		{ "SorceressRoom", "r8" }, { "SorceressRoomHD", "r8" }, { "Cript", "r9" }, { "CriptHD", "r9" }, { "NorthPole", "r19" }, { "NorthPoleHD", "r19" },
	};

	/// <summary>A search room, as its LevelController lists it: the cameras, the search objects (the tutorial's
	/// group and one group of every object in text/ObjectData/search_objects), the list of targets, the timer,
	/// the tools panel and the quit button.</summary>
	static void BuildSearchRoom(string roomId)
	{
		LevelController level = Make<LevelController>("LevelController");
		level.mainCamera = Make<Camera>("Main Camera");
		level.mainCamera.tag = "MainCamera";
		level.pinchCamera = Make<Camera>("PinchCamera");
		level.pinchCamera.tag = "PinchCamera";
		level.tapController = Make<TapController>("TapController");
		level.effectController = Make<EffectsController>("EffectsController");
		level.lastLevelWriter = Make<LastLevelWriter>("LastLevelWriter");
		level.pinchController = Make<PinchController>("PinchController");
		level.uiManager = Make<UIManager>("UIManager");
		level.setLastRoomAndMode = Make<SetLastRoomIdAndMode>("SetLastRoomIdAndMode");
		level.searchRoomInfo = Make<SearchRoomInfo>("SearchRoomInfo");
		level.searchRoomInfo.id = roomId;
		level.hierarchy = new GameObject("Hierarchy");
		R.LoadResources();
		string[] ids = R.SearchObjectInfoList.Select(info => info.ObjectId).ToArray();
		// The tutorial's group (activated only by SearchController.StartTutorial): the bear lrg1000007 (list id
		// 00003047) and lrg1000004, which its taps and magnifier find by name, and two more to find after them.
		SearchGroup tutorial = MakeSearchGroup("Group0", level.hierarchy, new[] { "lrg1000007", "lrg1000004", "key", "cup" },
			new[] { "00003047", "00003044", "key", "cup" });
		tutorial.gameObject.SetActive(false);
		SearchController search = Make<SearchController>("SearchController");
		search.gameObject.AddComponent<SearchTimerCompletedHandler>();
		search.searchGroups = new[] { tutorial, MakeSearchGroup("Group1", level.hierarchy, ids, ids) };
		level.searchList = Make<SpriteBase>("SearchList").gameObject.AddComponent<SearchList>();
		level.searchList.gameObject.AddComponent<StrikeLineCompletedHandler>();
		level.searchList.gameObject.AddComponent<FlyParticlesCompletedHandler>();
		level.searchList.gameObject.AddComponent<NumberFoundedItemsChangedHandler>();
		level.searchList.numberFoundedItemsText = Make<SpriteText>("NumberFounded");
		level.searchList.numberFoundedItemsProgress = Make<UIProgressBar>("NumberFoundedProgress");
		Make<SpriteText>("SearchRoomTimer").gameObject.AddComponent<SearchRoomTimer>();
		Make<UIButton>("QuitRoomButton").gameObject.AddComponent<QuitRoomButton>();
		level.toolsPanel = new GameObject("ToolsPanel");
		MakeTool<MagnifierToolObject>("T0001", level.toolsPanel);
		MakeTool<FlashToolObject>("T0002", level.toolsPanel);
		MakeTool<DynamiteToolObject>("T0003", level.toolsPanel);
		MakeTool<MarmotToolObject>("T0004", level.toolsPanel);
		MakeTool<SecretServantToolObject>("T0005", level.toolsPanel);
		BuildStoreInventory(Make<UIButton>("StoreButton"), Make<UIButton>("InventoryButton"));
	}

	/// <summary>A group of search objects with their names in the level and their ids in search_objects.</summary>
	static SearchGroup MakeSearchGroup(string name, GameObject hierarchy, string[] names, string[] ids)
	{
		SearchGroup group = Make<SearchGroup>(name);
		group.transform.parent = hierarchy.transform;
		for (int i = 0; i < ids.Length; i++)
		{
			SearchObject so = Make<SearchObject>(names[i]);
			so.id = ids[i];
			so.gameObject.AddComponent<SpriteBase>();
			so.transform.parent = group.transform;
		}
		return group;
	}

	/// <summary>A tool of the tools panel: its button, the count it shows and the handler that updates the count.</summary>
	static T MakeTool<T>(string toolId, GameObject panel) where T : BaseToolObject
	{
		T tool = Make<UIButton>(toolId).gameObject.AddComponent<T>();
		tool.transform.parent = panel.transform;
		tool.gameObject.AddComponent<PlayerToolsItemsCountChangedHandler>();
		tool.toolId = toolId;
		tool.toolCountText = Make<SpriteText>(toolId + "Count");
		return tool;
	}

	static void BuildMainRoom(int firstRoom)
	{
		Make<Camera>("Main Camera").tag = "MainCamera";
		GameObject gs = new GameObject("GS");
		gs.AddComponent<PlayerLevelChangedHandler>();
		gs.AddComponent<GS>();
		// The energy timer lives on with GS across levels.
		gs.AddComponent<PlayerReceivedHandler>();
		gs.AddComponent<EnergyTimer>();
		Make<LocalSaver>("LocalSaver");
		Make<DbHandler>("DbHandler");
		Make<StatisticController>("StatisticController");
		Make<SoomlaSocialController>("SoomlaSocialController");
		Make<SocialControllerActivator>("SocialButton");
		BuildHud();
		QuestController quests = Make<QuestController>("QuestController");
		quests.gameObject.AddComponent<QuestListChangedHandler>();
		quests.gameObject.AddComponent<CollectionChargedHandler>();
		quests.questIcon = (GameObject)Resources.Load("QuestIcon", typeof(GameObject));
		quests.nextButton = Make<UIButton>("NextQuest");
		quests.prevButton = Make<UIButton>("PrevQuest");
		quests.iconsPositions = new[] { new Vector3(-1680, 400, -20), new Vector3(-1680, 100, -20), new Vector3(-1680, -200, -20) };
		quests.redArrowDown = Make<PackedSprite>("RedArrowDown");
		quests.redArrowUp = Make<PackedSprite>("RedArrowUp");
		Make<AudioSource>("MusicController").gameObject.AddComponent<MusicController>();
		Make<TutorialController>("TutorialController");
		GUIController gui = Make<GUIController>("GUIController");
		gui.storeButton = Make<UIButton>("StoreButton");
		gui.inventoryButton = Make<UIButton>("InventoryButton");
		gui.collectionsButton = Make<UIButton>("CollectionsButton");
		foreach (UIButton button in new[] { gui.storeButton, gui.inventoryButton, gui.collectionsButton })
			button.gameObject.AddComponent<TranslateFromToCommand>();
		RoomsController rooms = Make<RoomsController>("RoomsController");
		rooms.lockRooms = new LockRoom[ROOM_COUNT];
		for (int i = 0; i < ROOM_COUNT; i++)
		{
			LockRoom room = Make<LockRoom>("r" + (firstRoom + i));
			room.id = room.name;
			room.gameObject.AddComponent<SpriteBase>();
			room.gameObject.AddComponent<TapReceiver>();
			room.lockSprite = Make<SpriteBase>(room.name + "Lock");
			room.dayTextMarkSprite = Make<SpriteBase>(room.name + "DayText");
			room.dayFigureMarkSprite = Make<SpriteBase>(room.name + "DayFigure");
			room.nightTextMarkSprite = Make<SpriteBase>(room.name + "NightText");
			rooms.lockRooms[i] = room;
		}
		// The castle: a tap opens the main window with the list of the rooms.
		Make<TapReceiver>("Castle").gameObject.AddComponent<CastleTap>();
		Make<OldNewRoomCheck>("OldNewRoomCheck");
		Make<RoomResultVerifier>("RoomResultVerifier");
		Make<MoveMap>("MoveMap");
		MonsterGenerator monsters = Make<MonsterGenerator>("MonsterGenerator");
		monsters.linePrefabs = new[] { (GameObject)Resources.Load("Lines/Line1", typeof(GameObject)) };
		monsters.IndexMonster = new[] { 50, 50 };
		Make<TutorialMonsterGenerator>("TutorialMonsterGenerator").linePrefabs = monsters.linePrefabs;
		Make<CriptEnter>("CriptEnter");
		Make<PortalRoomController>("PortalRoomController");
		BuildMapRooms();
		Make<ActiveBonusesController>("ActiveBonusesController");
		ReviewController review = Make<ReviewController>("ReviewController");
		review.gameObject.AddComponent<ReviewStatusReceivedHandler>();
		review.gameObject.AddComponent<PlayerLevelChangedHandler>();
		Make<BankStockController>("BankStockController");
		Make<TimeMachineController>("TimeMachineController");
		Make<BannerManager>("BannerManager").distanse = 100;
		Make<RemoteNotificationHandler>("RemoteNotificationHandler");
		Make<SettingsController>("SettingsController").settingsButton = Make<UIButton>("SettingsButton");
		Make<HelpController>("HelpController").helpButton = Make<UIButton>("HelpButton");
		Make<UIButton>("PauseButton").gameObject.AddComponent<PauseButton>();
		GameTimeMod timeMod = Make<GameTimeMod>("GameTimeMod");
		timeMod.TimeMachineButton = Make<UIButton>("TimeMachineButton");
		timeMod.AnimationButton = Make<UIButton>("TimeMachineAnimation");
		timeMod.Mode = Make<SpriteText>("TimeMachineMode");
		foreach (Component part in new Component[] { timeMod.TimeMachineButton, timeMod.AnimationButton, timeMod.Mode })
			part.transform.parent = timeMod.transform;
		Make<XCODE>("XCODE");
		BuildStore(gui);
		Make<EffectsController>("EffectsController");
		Make<AudioSource>("SoundController").gameObject.AddComponent<SoundController>();
		RouletteButton roulette = Make<UIButton>("RouletteButton").gameObject.AddComponent<RouletteButton>();
		roulette.gameObject.AddComponent<Rigidbody>();
		roulette.RolleteWindowHd = (GameObject)Resources.Load("RouletteWindowHD", typeof(GameObject));
		roulette.items = new System.Collections.Generic.List<string>();
	}

	/// <summary>The store and inventory panels behind the HUD's buttons, the bank, the action bank button,
	/// the sale window with the StoreKitHandler its deals buy through, and the eggs that buy chests.</summary>
	static void BuildStore(GUIController gui)
	{
		// The HUD's buttons and the panels they open live on with the GUIController across levels (a
		// main room loaded again drops its own copy of them with its second GUIController).
		foreach (UIButton button in new[] { gui.storeButton, gui.inventoryButton, gui.collectionsButton })
			button.transform.parent = gui.transform;
		BuildStoreInventory(gui.storeButton, gui.inventoryButton).transform.parent = gui.transform;
		Make<BankController>("BankController");
		// The bank's free-gold buttons reach the ad offerwalls through it.
		GameObject commerce = new GameObject("CommerceController");
		CommerceController ads = commerce.AddComponent<CommerceController>();
		ads.CommonCommerce = new GameObject("CommonCommerce");
		ads.CommonCommerce.transform.parent = commerce.transform;
		ActionBankButton actionBank = Make<ActionBankButton>("ActionBankButton");
		actionBank.startbutton = Make<UIButton>("ActionBankStartButton");
		actionBank.startbutton.transform.parent = actionBank.transform;
		actionBank.ActionWindow = (GameObject)Resources.Load("ActionBankWindowHD", typeof(GameObject));
		Make<SaleWindowController>("SaleWindowController").gameObject.AddComponent<PlayerLevelChangedHandler>();
		Make<StoreKitHandler>("StoreKitHandler");
		StockSearchItemsController eggs = Make<StockSearchItemsController>("StockSearchItemsController");
		eggs.stocObject = new GameObject("StockSearchItems");
		eggs.CountText = Make<SpriteText>("StockSearchItemCount");
		eggs.CountText.transform.parent = eggs.stocObject.transform;
		Make<TapReceiver>("StockSearchItemIcon").gameObject.AddComponent<StockSearchItemIconTap>();
	}

	/// <summary>The store and inventory panels, as the main room and the search rooms hold them.</summary>
	static StoreInventoryController BuildStoreInventory(UIButton storeButton, UIButton inventoryButton)
	{
		GameObject storeInventory = new GameObject("StoreInventoryController");
		StoreInventoryController panels = storeInventory.AddComponent<StoreInventoryController>();
		panels.storeButton = storeButton;
		panels.inventoryButton = inventoryButton;
		panels.store = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("StorePanelHD", typeof(GameObject)));
		panels.inventory = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("InventoryPanelHD", typeof(GameObject)));
		panels.store.transform.parent = storeInventory.transform;
		panels.inventory.transform.parent = storeInventory.transform;
		return panels;
	}

	/// <summary>The first scene of the Android build: the promo banners' window over their download, and the
	/// back key's controller (kept across levels).</summary>
	static void BuildPromoScene()
	{
		Make<Camera>("Main Camera").tag = "MainCamera";
		Make<SystemButtonController>("SystemButtonController");
		Make<PromoBannerController>("PromoBannerController");
		Make<Downloader>("Downloader");
		BannerWindow window = Make<BannerWindow>("BannerWindow");
		window.scroller = Make<UIScrollList>("BannerList");
		window.playButton = Make<UIButton>("PlayButton");
		window.mainText = Make<SpriteText>("MainText");
		window.upperText = Make<SpriteText>("UpperText");
		window.playText = Make<SpriteText>("PlayText");
	}

	/// <summary>The energy wood: its sixteen trees, each opening its window on a tap.</summary>
	static void BuildEnergyWood()
	{
		Make<Camera>("Main Camera").tag = "MainCamera";
		Make<EnergyWoodController>("EnergyWoodController");
		for (int i = 1; i <= 16; i++)
		{
			EnergyTree tree = Make<EnergyTree>("Tree" + i);
			tree.gameObject.AddComponent<TapReceiver>();
			tree.gameObject.AddComponent<ClickOnTree>();
		}
	}

	/// <summary>The crypt and the portal on the map (each a broken and an opened side that a tap opens), the
	/// snowball and the rooms' entry data, and the monster chest with its levels (name, monster, kills, rewards).</summary>
	static void BuildMapRooms()
	{
		GameObject cript = new GameObject("MapCript");
		cript.AddComponent<QuestStartedHandler>();
		cript.AddComponent<QuestCompletedHandler>();
		MapCript mapCript = cript.AddComponent<MapCript>();
		mapCript.brokenCript = MakeMapSide<MapCriptSide>("CriptBroken", cript).transform;
		mapCript.brokenCript.GetComponent<MapCriptSide>().criptState = MapCript.CriptState.brokened;
		mapCript.openedCript = MakeMapSide<MapCriptSide>("CriptOpened", cript).transform;
		mapCript.openedCript.GetComponent<MapCriptSide>().criptState = MapCript.CriptState.opened;
		GameObject portal = new GameObject("MapPortal");
		portal.AddComponent<QuestStartedHandler>();
		portal.AddComponent<QuestCompletedHandler>();
		MapPortal mapPortal = portal.AddComponent<MapPortal>();
		mapPortal.brokenPortal = MakeMapSide<MapPortalSide>("PortalBroken", portal).transform;
		mapPortal.brokenPortal.GetComponent<MapPortalSide>().portalState = MapPortal.PortalState.brokened;
		mapPortal.openedPortal = MakeMapSide<MapPortalSide>("PortalOpened", portal).transform;
		mapPortal.openedPortal.GetComponent<MapPortalSide>().portalState = MapPortal.PortalState.opened;
		Make<SnowballEnter>("SnowballEnter");
		SnowballController snowball = Make<SnowballController>("Snowball");
		snowball.gameObject.AddComponent<BoxCollider>();
		snowball.gameObject.AddComponent<TapReceiver>();
		Make<CoroutineController>("CoroutineController");

		ChestController chest = Make<ChestController>("MonsterChestController");
		chest.gameObject.AddComponent<TapReceiver>();
		chest.ParticaleChest = new GameObject("ChestParticles");
		chest.ParticaleChest.transform.parent = chest.transform;
		chest.chestNames = new[] { "monster_chest1_name", "monster_chest2_name", "monster_chest3_name" };
		chest.npcIds = new[] { "NPC01", "NPC02", "NPC01" };
		chest.amountsKillMob = new[] { 3, 3, 5 };
		chest.rewards = new[] { "T000102,S0000271001", "W000101,T000101", "T000103,S0000271002" };
	}

	static T MakeMapSide<T>(string name, GameObject parent) where T : Component
	{
		T side = Make<T>(name);
		side.gameObject.AddComponent<BoxCollider>();
		side.gameObject.AddComponent<TapReceiver>();
		side.transform.parent = parent.transform;
		return side;
	}

	/// <summary>The HUD: each player value has its handler and the view that shows it.</summary>
	static void BuildHud()
	{
		HUDv2 hud = Make<HUDv2>("HUD");
		hud.bankButton = Make<UIButton>("BankButton");
		hud.goldCountText = Make<PlayerGoldChangedHandler>("GoldCount");
		hud.goldCountText.gameObject.AddComponent<SpriteText>();
		hud.goldCountText.gameObject.AddComponent<TextNumberUpdater>();
		hud.playerAvatar = Make<PlayerAvatarChangedHandler>("Avatar");
		hud.playerAvatar.gameObject.AddComponent<Sprite>();
		hud.playerEnergyProgress = Make<PlayerEnergyChangedHandler>("EnergyProgress");
		hud.playerEnergyProgress.gameObject.AddComponent<UIProgressBar>();
		hud.playerEnergyText = Make<PlayerEnergyChangedHandler>("EnergyText");
		hud.playerEnergyText.gameObject.AddComponent<SpriteText>();
		hud.playerExpProgress = Make<PlayerExpChangedHandler>("ExpProgress");
		hud.playerExpProgress.gameObject.AddComponent<UIProgressBar>();
		hud.playerLevelText = Make<PlayerLevelChangedHandler>("LevelText");
		hud.playerLevelText.gameObject.AddComponent<SpriteText>();
		hud.playerNameText = Make<PlayerNameChangedHandler>("NameText");
		hud.playerNameText.gameObject.AddComponent<SpriteText>();
		hud.playerSilverCount = Make<PlayerSilverChangedHandler>("SilverCount");
		hud.playerSilverCount.gameObject.AddComponent<SpriteText>();
		hud.playerSilverCount.gameObject.AddComponent<TextNumberUpdater>();
		hud.mainHudBackground = new GameObject("HudBackground");
		// The views are the HUD's children, kept with it across level loads.
		foreach (Component view in new Component[] { hud.bankButton, hud.goldCountText, hud.playerAvatar, hud.playerEnergyProgress, hud.playerEnergyText,
			hud.playerExpProgress, hud.playerLevelText, hud.playerNameText, hud.playerSilverCount, hud.mainHudBackground.transform })
			view.transform.parent = hud.transform;
	}

	static T Make<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}
}

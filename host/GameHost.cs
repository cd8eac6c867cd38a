// The start of the game on the engine stand-in. In Unity the player opened the first scene and each
// scene held the objects that the scripts look up; here GameHost makes those objects when a level
// loads (with the inspector fields their scripts read) and runs the frame loop.
using System;
using System.Threading;
using UnityEngine;

public static class GameHost
{
	/// <summary>The rooms of the map, as RoomsController's lockRooms hold them.</summary>
	public const int ROOM_COUNT = 20;

	/// <summary>Starts the game as the Loader scene would: its MainRoomLoader loads the main room.</summary>
	public static void Start()
	{
		EngineLoop.LevelBuilder = BuildLevel;
		Application.LoadLevel("Loader");
		EngineLoop.Frame();
	}

	public static int Main(string[] args)
	{
		Console.CancelKeyPress += (sender, e) => { e.Cancel = true; Application.Quit(); };
		Start();
		while (!EngineLoop.QuitRequested)
		{
			EngineLoop.Frame();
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
				break;
			case "MainRoom":
			case "MainRoomHD":
			case "MainRoom_OldGame":
			case "MainRoomHD_OldGame":
				BuildMainRoom();
				break;
		}
	}

	static void BuildMainRoom()
	{
		Make<Camera>("Main Camera").tag = "MainCamera";
		GameObject gs = new GameObject("GS");
		gs.AddComponent<PlayerLevelChangedHandler>();
		gs.AddComponent<GS>();
		Make<LocalSaver>("LocalSaver");
		Make<DbHandler>("DbHandler");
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
			LockRoom room = Make<LockRoom>("r" + (i + 1));
			room.id = room.name;
			room.gameObject.AddComponent<SpriteBase>();
			room.gameObject.AddComponent<TapReceiver>();
			room.lockSprite = Make<SpriteBase>(room.name + "Lock");
			room.dayTextMarkSprite = Make<SpriteBase>(room.name + "DayText");
			room.dayFigureMarkSprite = Make<SpriteBase>(room.name + "DayFigure");
			room.nightTextMarkSprite = Make<SpriteBase>(room.name + "NightText");
			rooms.lockRooms[i] = room;
		}
		Make<OldNewRoomCheck>("OldNewRoomCheck");
		Make<MoveMap>("MoveMap");
		MonsterGenerator monsters = Make<MonsterGenerator>("MonsterGenerator");
		monsters.linePrefabs = new[] { (GameObject)Resources.Load("Lines/Line1", typeof(GameObject)) };
		monsters.IndexMonster = new[] { 50, 50 };
		Make<ActiveBonusesController>("ActiveBonusesController");
		ReviewController review = Make<ReviewController>("ReviewController");
		review.gameObject.AddComponent<ReviewStatusReceivedHandler>();
		review.gameObject.AddComponent<PlayerLevelChangedHandler>();
		Make<BankStockController>("BankStockController");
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
	}

	static T Make<T>(string name) where T : Component
	{
		return new GameObject(name).AddComponent<T>();
	}
}

/*
 * Plays the room flow through the game's own UI: tapping a locked room opens its enter window;
 * research unlocks or enters it; the search scene runs; the player quits or finishes; the result
 * panel is closed back in MainRoomHD. The helpers chain in that order: OpenRoomWindow, EnterRoom,
 * then QuitRoom, which ends in CloseResult. Each step waits with EngineLoop for scene loads and
 * windows. All tests share one game through the "Game" collection, so many tests set energy,
 * money, level or tool counts with Give before they act, and restore bonuses in finally blocks.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The rooms' jobs on the running game: unlock a room, enter it, the hidden-object search, the search
/// tools and the room result back in the main room.
/// </summary>
[Collection("Game")]
public class RoomJobsTests
{
	readonly GameFixture mGame;

	/// <summary>
	/// Runs before every test, since xUnit makes a new instance for each one.
	/// </summary>
	public RoomJobsTests(GameFixture game)
	{
		mGame = game;
		mGame.SkipTutorial();
	}

	/// <summary>Answers "no" to a dialog the game opened by itself (such as the review's "rate it").</summary>
	internal static void CloseDialogs()
	{
		// Presses "no" and waits five frames each time, until no UniversalDialog is left.
		while (Find<UniversalDialog>())
		{
			Find<UniversalDialog>().negativeButton.Press();
			EngineLoop.RunFrames(5);
		}
	}

	internal static EnterRoomWindow OpenRoomWindow(string roomId)
	{
		CloseDialogs();
		// Single requires exactly one locked room with this id.
		Tap(RoomsController.Instance.lockRooms.Single(r => r.id == roomId));
		Assert.True(EngineLoop.RunUntil(() => Find<EnterRoomWindow>(), 60));
		// Thirty more frames let the window finish opening before its buttons are used.
		EngineLoop.RunFrames(30);
		return Find<EnterRoomWindow>();
	}

	/// <summary>Enters an owned room as a player does and waits for the search to start.</summary>
	internal static void EnterRoom(string roomId)
	{
		// Fills energy so entering is never refused for too little energy.
		GS.Player.AddEnergy(GS.Player.GetMaxEnergy());
		OpenRoomWindow(roomId).researchButton.Press();
		// Waits for the search scene's controller to have targets, up to 600 steps.
		Assert.True(EngineLoop.RunUntil(() => Find<SearchController>() && Find<SearchController>().GetTotalNumberSearchObjects() > 0, 600));
		EngineLoop.RunFrames(30);
	}

	/// <summary>Waits for the main room and its result window, and closes the window with its OK button.</summary>
	static RoomResultsPanel CloseResult()
	{
		// The result panel is shown in MainRoomHD, so both are waited for.
		Assert.True(EngineLoop.RunUntil(() => Application.loadedLevelName == "MainRoomHD" && Find<RoomResultsPanel>(), 600));
		RoomResultsPanel panel = Find<RoomResultsPanel>();
		panel.okButton.Press();
		// Waits for the panel to close and any dialog it opened to go.
		Assert.True(EngineLoop.RunUntil(() => !Find<RoomResultsPanel>() && !Utility.ExistActiveDialog, 300));
		EngineLoop.RunFrames(30);
		// The panel is returned so callers can read its texts, as the time-out test does with
		// moneyText.
		return panel;
	}

	/// <summary>Leaves the room with its quit button and the dialog's "yes": the search fails.</summary>
	internal static void QuitRoom()
	{
		// The quit button asks for confirmation first; "yes" fails the search.
		Find<QuitRoomButton>().GetComponent<UIButton>().Press();
		Find<UniversalDialog>().positiveButton.Press();
		CloseResult();
	}

	/// <summary>Rooms from r3 on ask for level 3 or more.</summary>
	static void ReachLevel3()
	{
		// Only raises the level; a higher level is kept.
		if (GS.Player.GetLevel() < 3) GS.Player.SetLevel(3);
		EngineLoop.RunFrames(5);
		// Each level-up window is destroyed and the active dialog cleared, one frame apart, until
		// none remains.
		while (Find<LevelUpWindow>()) { Object.Destroy(Find<LevelUpWindow>().gameObject); Utility.DisableActiveDialog(); EngineLoop.RunFrames(1); }
	}

	static void Give(string itemId, int count)
	{
		// Subtracting the current count sets it to zero; then count items are added one by one.
		// For example, Give("T0001", 2) gives exactly two.
		GS.Player.ModifyInventoryItemCount(itemId, -GS.Player.GetItemsCount(itemId));
		for (int i = 0; i < count; i++) GS.Player.AddInventoryItem(itemId);
	}

	/// <summary>The bank the game offered is open; closes it with its close button.</summary>
	static void CloseBank()
	{
		// Polls until the bank opens, then until it has closed after the close button.
		Assert.True(EngineLoop.RunUntil(() => Find<BankPanel>(), 120));
		Find<BankPanel>().closeButton.Press();
		Assert.True(EngineLoop.RunUntil(() => !Find<BankPanel>(), 120));
	}

	[Fact]
	public void UnlockingARoomForSilverAddsItAndEntersIt()
	{
		ReachLevel3();
		PlayerMonetaryManager money = Game.getMonetaryManager();
		// Sets silver to exactly 999.
		money.RemoveSilver(money.TotalSilver);
		money.AddSilver(999, false, false);
		EnterRoomWindow window = OpenRoomWindow("r3");
		window.researchButton.Press();
		// Not enough silver: accepting the dialog leads to the bank.
		Find<UniversalDialog>().positiveButton.Press();
		CloseBank();
		Assert.False(PlayerRoomsAPI.containRoom("r3"));
		// Neither the room nor the silver changed.
		Assert.Equal(999, money.TotalSilver);

		// Adding one makes 1000; the purchase below then leaves zero, so r3 costs exactly 1000.
		money.AddSilver(1, false, false);
		window.researchButton.Press();
		Assert.True(PlayerRoomsAPI.containRoom("r3"));
		Assert.Equal(0, money.TotalSilver);
		// r3 loads the KitchenHD scene.
		Assert.True(EngineLoop.RunUntil(() => Application.loadedLevelName == "KitchenHD" && Find<SearchController>(), 600));
		EngineLoop.RunFrames(30);
		QuitRoom();
		// Back on the map, r3's lock room shows as unlocked.
		Assert.Equal(LockRoom.LockState.Unlocked, RoomsController.Instance.lockRooms.Single(r => r.id == "r3").currentState);
	}

	[Fact]
	public void UnlockingARoomForGoldBelowItsLevelAddsItAndEntersIt()
	{
		ReachLevel3();
		// The room is the one GetNearestUpRoomIdForPlayer returns, and its gold price comes from
		// its XML description.
		string roomId = RoomsController.Instance.lockRooms[0].GetNearestUpRoomIdForPlayer();
		int price = GS.resourceParser.GetRoomXmlDescription(roomId).Money2Price;
		PlayerMonetaryManager money = Game.getMonetaryManager();
		money.RemoveGold(money.TotalGold);
		// The gold unlock button is found by its instantiated name.
		OpenRoomWindow(roomId).transform.Find("OpenButton(Clone)").GetComponent<UIButton>().Press();
		Find<UniversalDialog>().positiveButton.Press();
		CloseBank();
		Assert.False(Utility.ExistActiveDialog);
		Assert.False(PlayerRoomsAPI.containRoom(roomId));

		// Exactly the price, so unlocking leaves zero gold.
		money.AddGold(price, false);
		OpenRoomWindow(roomId).transform.Find("OpenButton(Clone)").GetComponent<UIButton>().Press();
		Assert.True(PlayerRoomsAPI.containRoom(roomId));
		Assert.Equal(0, money.TotalGold);
		Assert.True(EngineLoop.RunUntil(() => Find<SearchController>(), 600));
		EngineLoop.RunFrames(30);
		QuitRoom();
	}

	[Fact]
	public void EnteringARoomSpendsItsEnergyAndLoadsItsLevel()
	{
		GS.Player.AddEnergy(GS.Player.GetMaxEnergy());
		int energy = GS.Player.GetEnergy();
		EnterRoomWindow window = OpenRoomWindow("r1");
		LockRoom room = RoomsController.Instance.lockRooms.Single(r => r.id == "r1");
		// The window lists each object the room can hold.
		Assert.Equal(room.computedInventoryObjects.Count, window.youCanFindList.Count);
		// Each object belongs to r1 or to "all".
		Assert.All(room.computedInventoryObjects, o => Assert.True(o.RoomId == "r1" || o.RoomId == "all"));
		window.researchButton.Press();
		// Research takes exactly the room's required energy.
		Assert.Equal(energy - GamePlay.getRequiredRoomEnergy("r1"), GS.Player.GetEnergy());
		// r1 loads the NewLivingHD scene.
		Assert.True(EngineLoop.RunUntil(() => Application.loadedLevelName == "NewLivingHD" && Find<SearchController>(), 600));
		Assert.Equal("r1", SearchRoomInfo.Instance.GetRoomId());
		EngineLoop.RunFrames(30);
		QuitRoom();
	}

	[Fact]
	public void TooLittleEnergyOpensTheEnergyStoreOrTheInventory()
	{
		// Every energy item is taken away; ToList copies the list first so Give can change the
		// inventory during the loop.
		foreach (InventoryItem item in GS.Player.GetEnergyItems().ToList()) Give(item.objectInfo.PrefabId, 0);
		GS.Player.AddEnergy(-GS.Player.GetEnergy());
		OpenRoomWindow("r1").researchButton.Press();
		Find<UniversalDialog>().positiveButton.Press();
		// With no energy and no energy items, the dialog leads to the store.
		Assert.Equal(StoreInventoryController.ActiveWindow.Store, StoreInventoryController.Instance.GetActiveWindow());
		Assert.True(EngineLoop.RunUntil(() => !Find<EnterRoomWindow>(), 120));
		Find<MStore>().closeButton.Press();
		EngineLoop.RunFrames(30);

		// With one energy item, the same dialog leads to the inventory instead.
		Give("C00001", 1);
		OpenRoomWindow("r1").researchButton.Press();
		Find<UniversalDialog>().positiveButton.Press();
		Assert.Equal(StoreInventoryController.ActiveWindow.Inventory, StoreInventoryController.Instance.GetActiveWindow());
		Assert.True(EngineLoop.RunUntil(() => !Find<EnterRoomWindow>(), 120));
		Find<MInventory>().closeButton.Press();
		EngineLoop.RunFrames(30);
		Assert.Equal("MainRoomHD", Application.loadedLevelName);
		// Refills energy so later tests can enter rooms.
		GS.Player.AddEnergy(GS.Player.GetMaxEnergy());
	}

	[Fact]
	public void FindingEveryTargetEndsTheSearchWithSuccess()
	{
		EnterRoom("r1");
		SearchController search = Find<SearchController>();
		int total = search.GetTotalNumberSearchObjects();
		// The number of targets comes from the entered room's level.
		Assert.Equal(U.GetNumberSearchObjectsForRoomLevel(GS.currentEnterWindowInfo.PlayerRoomLevel), total);
		// First seed from 0 to 99 whose System.Random first draw is at most 0.3; it is set on
		// Unity's Random before each tap.
		int seed = Enumerable.Range(0, 100).First(i => new System.Random(i).NextDouble() <= 0.3);
		int silver = Game.getMonetaryManager().TotalSilver;
		// Destroying the search ends the loop, since Unity's bool conversion of a destroyed object
		// is false.
		while (search && search.GetNumberFoundedObjects() < total)
		{
			Random.seed = seed;
			Tap(search.FindActiveSearchObject());
			int found = search.GetNumberFoundedObjects();
			// Waits until the tap is counted or the search scene has gone.
			Assert.True(EngineLoop.RunUntil(() => !search || search.GetNumberFoundedObjects() > found, 300));
		}
		// At least 20 silver for each target found.
		Assert.True(Game.getMonetaryManager().TotalSilver >= silver + 20 * total);
		Assert.Equal(RoomResultState.Success, GS.currentRoomResult.resultState);
		Assert.Equal(total, GS.currentRoomResult.itemsFounded);
		// The clock sprite under the dark hint object is looked up by its path.
		Assert.True(GameObject.Find("DarkTextureHint(Clone)/ClockSprite(Clone)"));
		CloseResult();
	}

	[Fact]
	public void RunningOutOfTimeFailsTheSearchAndAnOpenWindowStopsTheTimer()
	{
		EnterRoom("r1");
		SearchRoomTimer timer = Find<SearchRoomTimer>();
		// A window on U's stack pauses the search timer.
		U.AddToStack(new GameObject("Window"));
		float left = timer.Timer;
		EngineLoop.RunSeconds(5);
		// Five seconds with the window open leave the timer unchanged.
		Assert.Equal(left, timer.Timer);
		U.RemoveFromStack();
		// One second past the time left is enough for the timer to run out.
		EngineLoop.RunSeconds(timer.Timer + 1);
		Assert.True(EngineLoop.RunUntil(() => GS.currentRoomResult != null, 200));
		Assert.Equal(RoomResultState.Fail, GS.currentRoomResult.resultState);
		// A failed search pays no money.
		Assert.Equal("0", CloseResult().moneyText.Text);
	}

	[Fact]
	public void QuitRoomButtonAsksAndFailsTheSearch()
	{
		EnterRoom("r1");
		Find<QuitRoomButton>().GetComponent<UIButton>().Press();
		// The quit dialog pauses the timer, and "no" resumes it.
		Assert.False(Find<SearchRoomTimer>().TimerEnabled());
		Find<UniversalDialog>().negativeButton.Press();
		Assert.True(Find<SearchRoomTimer>().TimerEnabled());
		EngineLoop.RunFrames(10);
		Find<QuitRoomButton>().GetComponent<UIButton>().Press();
		Find<UniversalDialog>().positiveButton.Press();
		// "Yes" fails the search at once.
		Assert.Equal(RoomResultState.Fail, GS.currentRoomResult.resultState);
		CloseResult();
	}

	[Fact]
	public void EachSearchToolSpendsOneItemAndDoesItsWork()
	{
		LockRoom room = RoomsController.Instance.lockRooms.Single(r => r.id == "r1");
		while (room.currentRoomModeState != RoomModeState.NightText) room.RegenerateRoomModeState();
		// Two of each tool, so each use below must leave exactly one.
		foreach (string tool in new[] { "T0001", "T0002", "T0003", "T0004" }) Give(tool, 2);
		// a Hunter room: twelve objects to find, five of them current targets
		RoomInfo info = PlayerRoomsAPI.getRoom("r1");
		// The room's level is saved and set to Hunter only while entering, then restored.
		RoomLevel level = info.getRoomLevel();
		info.setRoomLevel(RoomLevel.Hunter);
		EnterRoom("r1");
		info.setRoomLevel(level);
		SearchController search = Find<SearchController>();
		Find<MagnifierToolObject>().GetComponent<UIButton>().Press();
		// The magnifier adds its particle effect.
		Assert.True(Find<MagnifierParticlesEffect>());
		Find<FlashToolObject>().GetComponent<UIButton>().Press();
		Assert.True(Find<SearchRoomTimer>().mProjectorEffectEnabled);
		Find<MarmotToolObject>().GetComponent<UIButton>().Press();
		// The marmot pauses the timer.
		Assert.Equal(SearchRoomTimer.TimerEffect.PauseTimer, Find<SearchRoomTimer>().CurrentEffect);
		Find<DynamiteToolObject>().GetComponent<UIButton>().Press();
		foreach (string tool in new[] { "T0001", "T0002", "T0003", "T0004" }) Assert.Equal(1, GS.Player.GetItemsCount(tool));
		// the five blasts all hit current targets; the other seven are tapped
		EngineLoop.RunSeconds(5);
		// The dynamite's five blasts have landed after five seconds.
		Assert.Equal(5, search.GetNumberFoundedObjects());
		// The remaining seven are tapped until all twelve are found or the scene ends.
		while (search && search.GetNumberFoundedObjects() < 12)
		{
			int found = search.GetNumberFoundedObjects();
			Tap(search.FindActiveSearchObject());
			Assert.True(EngineLoop.RunUntil(() => !search || search.GetNumberFoundedObjects() > found, 300));
		}
		Assert.True(EngineLoop.RunUntil(() => GS.currentRoomResult != null, 600));
		Assert.Equal(RoomResultState.Success, GS.currentRoomResult.resultState);
		CloseResult();
	}

	[Fact]
	public void TheFlashSpendsNothingWhileTheBonusThatBlocksItIsActive()
	{
		LockRoom room = RoomsController.Instance.lockRooms.Single(r => r.id == "r1");
		while (room.currentRoomModeState != RoomModeState.NightText) room.RegenerateRoomModeState();
		// Two flashes, so any use would show as one.
		Give("T0002", 2);
		// B00003 is the bonus that blocks the flash; the finally block removes it.
		PlayerBonusAPI.addBonus("B00003");
		try
		{
			EnterRoom("r1");
			Find<FlashToolObject>().GetComponent<UIButton>().Press();
			// The flash is still 2 while the bonus is active.
			Assert.Equal(2, GS.Player.GetItemsCount("T0002"));
			QuitRoom();
		}
		finally
		{
			PlayerBonusAPI.removeBonus("B00003");
		}
	}

	[Fact]
	public void ASearchToolWithNoneLeftOpensTheToolStoreOrTheBank()
	{
		// With no T0001 or T0003, those tools go to the store or the bank.
		Give("T0001", 0);
		Give("T0003", 0);
		// 1000 silver, so the magnifier opens the tool store instead of the bank.
		Game.getMonetaryManager().AddSilver(1000, false, false);
		EnterRoom("r1");
		Find<MagnifierToolObject>().GetComponent<UIButton>().Press();
		Assert.True(EngineLoop.RunUntil(() => Find<StoreSearchToolPanel>(), 60));
		Find<StoreSearchToolPanel>().closeButton.Press();
		// Waits until the store has closed and the window stack is empty.
		Assert.True(EngineLoop.RunUntil(() => !Find<StoreSearchToolPanel>() && U.WindowStackIsEmpty, 120));

		// With zero gold, the dynamite leads to the bank instead.
		Game.getMonetaryManager().RemoveGold(Game.getMonetaryManager().TotalGold);
		Find<DynamiteToolObject>().GetComponent<UIButton>().Press();
		CloseBank();
		// No tool was used, so nothing was found.
		Assert.Equal(0, Find<SearchController>().GetNumberFoundedObjects());
		QuitRoom();
	}

	[Fact]
	public void TheRoomResultGivesProgressDropsExpAndSilverAndReturnsToTheMap()
	{
		// One servant tool; tapping it spends it and ends the search.
		Give("T0005", 1);
		EnterRoom("r2");
		int roomExp = PlayerRoomsAPI.getRoomExp("r2"), exp = GS.Player.GetExp(), silver = Game.getMonetaryManager().TotalSilver;
		// Total of collection items held before the result.
		int collected = GS.Player.InventoryItems.Where(i => i.objectInfo.ObjectType == InventoryObjectType.CollectionsItem).Sum(i => i.Count);
		Tap(Find<SecretServantToolObject>());
		Assert.Equal(0, GS.Player.GetItemsCount("T0005"));
		Assert.True(EngineLoop.RunUntil(() => Application.loadedLevelName == "MainRoomHD" && Find<RoomResultsPanel>(), 600));
		RoomResultsPanel panel = Find<RoomResultsPanel>();
		// Room experience rises by 25, modulo 100: for example, 90 becomes 15.
		Assert.Equal((roomExp + 25) % 100, PlayerRoomsAPI.getRoomExp("r2"));
		int drops = panel.foundedItemsList.Count;
		panel.okButton.Press();
		// Closing the panel adds each listed drop to the collection items.
		Assert.Equal(collected + drops, GS.Player.InventoryItems.Where(i => i.objectInfo.ObjectType == InventoryObjectType.CollectionsItem).Sum(i => i.Count));
		// Experience rose, or a level-up reset it, leaving the level above 1.
		Assert.True(GS.Player.GetExp() > exp || GS.Player.GetLevel() > 1);
		// Silver rose by at least the room's ResultMoney.
		Assert.True(Game.getMonetaryManager().TotalSilver >= silver + GS.resourceParser.GetRoomXmlDescription("r2").ResultMoney);
		Assert.True(EngineLoop.RunUntil(() => !Find<RoomResultsPanel>(), 300));
		// The room result is cleared once the player is back on the map.
		Assert.Null(GS.currentRoomResult);
		Assert.Equal("MainRoomHD", Application.loadedLevelName);
	}
}

/*
 * Drives the shared running game as a player would and checks the results: the daily bonus and
 * silver wheels, monster kills, the progress chest, and entering the crypt, portal and snowball
 * rooms. Every test acts on one game held by GameFixture, so money, quests, stuff, kill counts and
 * PlayerPrefs carry over from test to test. For that reason each test calls Begin first and sets
 * the amounts it relies on. The constructor records how many engine exceptions already exist, and
 * AssertNoNewExceptions looks only at later ones whose text names these jobs' code. The helpers
 * tap, spin, kill and leave rooms by pressing the game's own buttons and running frames until the
 * expected window shows up.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;
using static Framework.PlayerQuests;

/// <summary>The daily bonus, roulettes, monsters, progress chest, crypt, portal and snowball rooms.</summary>
[Collection("Game")]
public class BonusMonsterJobsTests
{
	/// <summary>
	/// One day in seconds, subtracted from Utility.GetCurrentEpoch() to place the last access that
	/// many days back.
	/// </summary>
	const long DAY = 24 * 60 * 60;
	readonly GameFixture mGame;
	/// <summary>
	/// xUnit builds a new instance for every test, so this holds the exception count at the start
	/// of that test.
	/// </summary>
	readonly int mExceptions;

	public BonusMonsterJobsTests(GameFixture game) { mGame = game; mExceptions = EngineLoop.Exceptions.Count; }

	static PlayerMonetaryManager Money { get { return Game.getMonetaryManager(); } }

	/// <summary>
	/// Substrings looked for in an exception's text; only exceptions that contain one of them fail
	/// these tests.
	/// </summary>
	static readonly string[] Mine = { "Roulette", "DailyBonus", "InfoLot", "Monster", "NPC", "Chest", "Cript", "Portal", "Snow", "StuffView" };

	/// <summary>No exception in these jobs' code (other jobs run in the shared game meanwhile).</summary>
	void AssertNoNewExceptions()
	{
		// Skip drops the exceptions raised before this test began; Mine.Any with Contains as a
		// method group matches any of the substrings.
		Assert.DoesNotContain(EngineLoop.Exceptions.Skip(mExceptions), e => Mine.Any(e.ToString().Contains));
	}

	void Begin()
	{
		// SkipTutorial returns at once when the tutorial is already over, so calling it again in
		// each test is harmless.
		mGame.SkipTutorial();
		DismissDialogs();
	}

	/// <summary>Answers "no" to messages put up meanwhile (rating request, level up), as a player does.</summary>
	static void DismissDialogs()
	{
		// Presses the negative button when it is shown and the positive one otherwise, which
		// closes the dialog either way.
		foreach (UniversalDialog dialog in Object.FindObjectsOfType<UniversalDialog>())
			(dialog.negativeButton.gameObject.activeSelf ? dialog.negativeButton : dialog.positiveButton).Press();
		foreach (LevelUpWindow window in Object.FindObjectsOfType<LevelUpWindow>()) window.btnClose.Press();
		// Gives the closed windows a second of frames to go away.
		EngineLoop.RunSeconds(1);
	}

	static void SetMoney(int silver, int gold)
	{
		// Removing the whole balance before adding sets an exact amount: SetMoney(0, 1) leaves 0
		// silver and 1 gold, whatever was there before.
		Money.RemoveSilver(Money.TotalSilver); Money.AddSilver(silver, false, false);
		Money.RemoveGold(Money.TotalGold); Money.AddGold(gold, false);
	}

	/// <summary>
	/// Passes the difference to addItem, which is negative when the player already owns more than
	/// count; having 3 and asking for 0 passes -3.
	/// </summary>
	static void SetStuff(string id, int count) { PlayerStuffAPI.addItem(id, count - PlayerStuffAPI.getItemCount(id)); }

	/// <summary>A tap on the object (its name is what the tap hits), and the frames its window needs.</summary>
	static void Tap(Component target)
	{
		// The call has to be qualified, because an unqualified Tap would resolve to this method
		// and call itself.
		Play.Tap(target);
		EngineLoop.RunSeconds(1);
	}

	static void AssertBankOpenedAndClose()
	{
		// The bank must already be showing when this is called; it is then hidden and the helper
		// waits, up to the limit, for it to disappear.
		Assert.True(BankController.GetSingleton().IsVisible);
		EngineLoop.RunSeconds(1);
		BankController.GetSingleton().HideBank();
		Assert.True(EngineLoop.RunUntil(() => !BankController.GetSingleton().IsVisible, 100));
	}

	/// <summary>A returning player's start as their data arrives: the daily bonus step runs for the day gap.</summary>
	static void StartReturningPlayer(long lastAccess)
	{
		// LastAccess is set before playerDataInit so that the daily bonus step sees the gap in
		// days.
		GS.Player.LastAccess = lastAccess;
		GS.GetSingleton().playerDataInit(GS.Player, null);
		EngineLoop.RunSeconds(3);
	}

	/// <summary>The lot under the wheel's stop angle, as both wheels count it (45 degrees a lot, from 1).</summary>
	static int StopLot(GameObject circle) { return (int)(circle.transform.localEulerAngles.z / 45f) + 1; }

	/// <summary>
	/// Gives the money in the same form as the reward name, so a reward "Gold5" matches only when
	/// the player holds exactly 5 gold.
	/// </summary>
	static string MoneyAs(string reward) { return reward.StartsWith("Gold") ? "Gold" + Money.TotalGold : "Silver" + Money.TotalSilver; }

	static void Spin(UIButton start, GameObject circle)
	{
		start.Press();
		// First waits for the wheel to start turning, then for the start button to come back,
		// which marks the stop.
		Assert.True(EngineLoop.RunUntil(() => circle.rigidbody.angularVelocity != Vector3.zero, 10));
		Assert.True(EngineLoop.RunUntil(() => start.gameObject.activeSelf, 3000));
		EngineLoop.RunFrames(2);
		// A win may bring up a dialog; it is confirmed so the next action reaches the wheel.
		if (Find<UniversalDialog>()) Find<UniversalDialog>().positiveButton.Press();
		EngineLoop.RunFrames(2);
	}

	[Fact]
	public void DailyBonusNextDayAdvancesTheStreakAndGivesAFreeSpinThenOneGoldASpin()
	{
		Begin();
		int days = GS.Player.NumberDays;
		StartReturningPlayer(Utility.GetCurrentEpoch() - DAY);
		// The streak runs from 1 to 5 and wraps: 2 becomes 3, and 5 becomes 1.
		Assert.Equal(days % 5 + 1, GS.Player.NumberDays);
		RouletteDay wheel = Find<RouletteDay>();
		// With no money at all the first spin still turns, so it is free; GoldIcon then shows that
		// the next spin costs gold.
		SetMoney(0, 0);
		Spin(wheel.startbutton, wheel.circle);
		string won = wheel.RewardsList[StopLot(wheel.circle)];
		Assert.Equal(won, MoneyAs(won));
		Assert.True(wheel.GoldIcon.activeSelf);

		// One gold pays for the second spin, leaving 0, so after it the gold total equals only
		// what the wheel paid out.
		SetMoney(0, 1);
		Spin(wheel.startbutton, wheel.circle);
		won = wheel.RewardsList[StopLot(wheel.circle)];
		Assert.Equal(won, MoneyAs(won));

		// Counts the get_gifts requests the server has logged; closing the wheel has to add at
		// least one more.
		int gifts = mGame.Server.Requests.Count(r => r.Contains("action=get_gifts"));
		wheel.closeButton.Press();
		EngineLoop.RunFrames(30);
		Assert.True(mGame.Server.Requests.Count(r => r.Contains("action=get_gifts")) > gifts);
		AssertNoNewExceptions();
	}

	[Fact]
	public void DailyBonusStreakRestartsAfterAMissedDayNoGoldOpensTheBankSameDayGivesNone()
	{
		Begin();
		// A streak of 4 followed by a three-day gap falls back to 1 instead of going on to 5.
		GS.Player.NumberDays = 4;
		StartReturningPlayer(Utility.GetCurrentEpoch() - 3 * DAY);
		Assert.Equal(1, GS.Player.NumberDays);
		RouletteDay wheel = Find<RouletteDay>();
		Spin(wheel.startbutton, wheel.circle);
		// After the free spin, a press with no gold leaves the wheel still and brings up the bank.
		SetMoney(0, 0);
		wheel.startbutton.Press();
		EngineLoop.RunFrames(2);
		Assert.Equal(Vector3.zero, wheel.circle.rigidbody.angularVelocity);
		AssertBankOpenedAndClose();
		wheel.closeButton.Press();
		EngineLoop.RunFrames(5);

		// A last access of now means no day gap: the streak stays at 1 and no wheel appears.
		StartReturningPlayer(Utility.GetCurrentEpoch());
		Assert.Equal(1, GS.Player.NumberDays);
		Assert.False(Find<RouletteDay>());
	}

	[Fact]
	public void SilverRouletteTakesTheBetAndAddsTheWinAndTooLittleSilverOpensTheBank()
	{
		Begin();
		Find<RouletteButton>().GetComponent<UIButton>().Press();
		EngineLoop.RunFrames(2);
		RouletteController wheel = Find<RouletteController>();
		// With 9000 silver the middle bet reports need_more and the start leaves silver untouched,
		// so that bet costs more than 9000.
		SetMoney(9000, 0);
		wheel.MidleSilverB.Press();
		Assert.Equal(Localizator.getText("need_more"), wheel.lotWinText.Text);
		wheel.startbutton.Press();
		EngineLoop.RunFrames(2);
		Assert.Equal(9000, Money.TotalSilver);
		AssertBankOpenedAndClose();

		// 10000 silver is enough for the bet, as the spin that follows shows.
		Money.AddSilver(1000, false, false);
		Spin(wheel.startbutton, wheel.circle);
		string won = wheel.rewardsLot[StopLot(wheel.circle)].GetComponent<InfoLot>().midlereward[0];
		Assert.Equal(won, MoneyAs(won));
		Assert.StartsWith(Localizator.getText("won_lot"), wheel.lotWinText.Text);
		wheel.closeButton.Press();
		EngineLoop.RunFrames(2);
		Assert.False(Find<RouletteController>());
		AssertNoNewExceptions();
	}

	/// <summary>Taps a monster of that kind, spawning the map's monsters again until one is there.</summary>
	static MonsterWindow TapMonster(string npcId)
	{
		DismissDialogs();
		NPCCharacter npc;
		// New monsters are generated until one with the wanted prefab id is on the map.
		while (!(npc = Object.FindObjectsOfType<NPCCharacter>().FirstOrDefault(n => n.Info.PrefabId == npcId)))
		{
			MonsterGenerator.Instance.GenerateMonstres();
			EngineLoop.RunFrames(2);
		}
		Tap(npc.view.transform);
		return Find<MonsterWindow>();
	}

	static void KillWithOwnedWeapon(string npcId)
	{
		// Adds one of the monster's kill weapon so the window offers a plain kill rather than a
		// purchase.
		GS.Player.AddInventoryWeaponsItem(GS.resourceParser.GetNPC(npcId).npcKillWeaponId, 1);
		MonsterWindow window = TapMonster(npcId);
		Assert.Equal(Localizator.getText("kill_text"), window.killButton.Text);
		window.killButton.Press();
		EngineLoop.RunSeconds(3);
		// Picks up the kill's dropped loot so nothing is left lying around before the next action.
		Utility.CollectLootObjects();
		EngineLoop.RunSeconds(3);
	}

	[Fact]
	public void MonstersOfAStartedMobQuestComeFirstAndKillsWithOwnedWeaponsCompleteIt()
	{
		Begin();
		// The quest is added only when it is missing, because earlier tests in the shared game may
		// already hold it.
		if (!PlayerQuestAPI.hasQuest("G0200")) PlayerQuestAPI.addQuest("G0200");
		PlayerQuestAPI.setQuestStarted("G0200");
		MonsterGenerator.Instance.GenerateMonstres();
		EngineLoop.RunFrames(2);
		Assert.True(Object.FindObjectsOfType<NPCCharacter>().Count(n => n.Info.PrefabId == "NPC01") >= 5);

		int weapons = GS.Player.GetItemsCount("W0001"), kills = PlayerMobsAPI.getNumberOfKilledMobs("NPC01"), silver = Money.TotalSilver;
		KillWithOwnedWeapon("NPC01");
		Assert.Equal(kills + 1, PlayerMobsAPI.getNumberOfKilledMobs("NPC01"));
		Assert.Equal(weapons, GS.Player.GetItemsCount("W0001"));
		// Each kill pays 50 silver, and the weapon count stays the same, so an owned weapon is not
		// used up.
		Assert.Equal(silver + 50, Money.TotalSilver);
		Assert.Equal(9, Object.FindObjectsOfType<NPCCharacter>().Length);

		// Keeps killing until the kill count reaches a multiple of three (from 4 that means kills
		// 5 and 6); the quest has to stay Started until then and be Completed after.
		while (PlayerMobsAPI.getNumberOfKilledMobs("NPC01") % 3 != 0)
		{
			Assert.Equal(PlayerQuestState.Started, PlayerQuestAPI.getQuestState("G0200"));
			KillWithOwnedWeapon("NPC01");
		}
		Assert.Equal(PlayerQuestState.Completed, PlayerQuestAPI.getQuestState("G0200"));
		AssertNoNewExceptions();
	}

	[Fact]
	public void MonsterWithoutTheWeaponIsKilledWithABoughtOneAndTooLittleMoneyOpensTheBank()
	{
		Begin();
		// Takes away every W0001 so the window offers to buy and kill.
		GS.Player.ModifyInventoryItemCount("W0001", -GS.Player.GetItemsCount("W0001"));
		SetMoney(600, 0);
		int kills = PlayerMobsAPI.getNumberOfKilledMobs("NPC01");
		MonsterWindow window = TapMonster("NPC01");
		Assert.Equal(Localizator.getText("buy_and_kill_text"), window.killButton.Text);
		Assert.Equal("500", window.price.Text);
		window.killButton.Press();
		EngineLoop.RunSeconds(2);
		// 600 silver less the 500 price plus the 50 kill reward leaves 150.
		Assert.Equal(600 - 500 + 50, Money.TotalSilver);
		Assert.Equal(kills + 1, PlayerMobsAPI.getNumberOfKilledMobs("NPC01"));

		// 150 silver is below the 500 price, so the second kill brings up the money dialog and no
		// purchase takes place.
		TapMonster("NPC01").killButton.Press();
		EngineLoop.RunFrames(2);
		Assert.Equal(Localizator.getText("you_dont_have_enough_money_text"), Find<UniversalDialog>().dialogMessageText.Text);
		Find<UniversalDialog>().positiveButton.Press();
		EngineLoop.RunFrames(2);
		Assert.False(Find<MonsterWindow>());
		Assert.Equal(150, Money.TotalSilver);
		AssertBankOpenedAndClose();
		AssertNoNewExceptions();
	}

	[Fact]
	public void BuyAndKillWithTooLittleMoneyCountsNoKillForTheProgressChest()
	{
		Begin();
		// The chest's current monster; its kill weapon is removed so that killing requires a
		// purchase.
		string npcId = GameObject.Find("MonsterChestController").GetComponent<ChestController>().inpcId;
		string weapon = GS.resourceParser.GetNPC(npcId).npcKillWeaponId;
		GS.Player.ModifyInventoryItemCount(weapon, -GS.Player.GetItemsCount(weapon));
		SetMoney(0, 0);
		// A purchase that fails must not add to the chest's kill count.
		int kills = GS.GetSingleton().CurentKillMob();
		TapMonster(npcId).killButton.Press();
		EngineLoop.RunFrames(2);
		Assert.Equal(kills, GS.GetSingleton().CurentKillMob());
		Find<UniversalDialog>().positiveButton.Press();
		EngineLoop.RunFrames(2);
		AssertBankOpenedAndClose();
		AssertNoNewExceptions();
	}

	[Fact]
	public void ProgressChestLightsAfterItsKillsGivesItsRewardsAndTheNextLevelStartsAtZero()
	{
		Begin();
		ChestController chest = GameObject.Find("MonsterChestController").GetComponent<ChestController>();
		// Expects the chest at level 1, which holds only while no earlier test has opened it.
		Assert.Equal(1, PlayerPrefs.GetInt("CHEST_LVL"));
		// The kill counter is reset and LoadChest reads it again, so the chest starts empty.
		PlayerPrefs.SetInt("KILL_MOB", 0);
		chest.LoadChest();
		for (int i = 0; i < 3; i++)
		{
			Assert.False(chest.ParticaleChest.activeSelf);
			KillWithOwnedWeapon("NPC01");
		}
		// After three NPC01 kills and one NPC02 kill the count is 3, so only kills of the chest's
		// monster count toward it.
		KillWithOwnedWeapon("NPC02");
		Assert.Equal(3, GS.GetSingleton().CurentKillMob());
		Assert.True(chest.ParticaleChest.activeSelf);

		// A kill's loot may complete a collection, whose message is closed first.
		DismissDialogs();
		int tools = GS.Player.GetItemsCount("T0001"), stuff = PlayerStuffAPI.getItemCount("S00002710");
		Tap(chest);
		// Opening the lit chest gives two T0001 and one S00002710.
		Assert.Equal(tools + 2, GS.Player.GetItemsCount("T0001"));
		Assert.Equal(stuff + 1, PlayerStuffAPI.getItemCount("S00002710"));
		Find<ProgresChestWindow>().okButton.Press();
		EngineLoop.RunFrames(2);
		Assert.False(Find<ProgresChestWindow>());
		Assert.Equal(2, PlayerPrefs.GetInt("CHEST_LVL"));
		Assert.Equal("NPC02", chest.inpcId);
		Assert.False(chest.ParticaleChest.activeSelf);

		// At level 2 a tap shows an empty bar and, as the later checks confirm, gives nothing.
		Tap(chest);
		Assert.Equal(0f, Find<ProgresChestWindow>().statusbar.Value);
		Find<ProgresChestWindow>().closeSmallButton.Press();
		EngineLoop.RunFrames(2);
		Assert.Equal(tools + 2, GS.Player.GetItemsCount("T0001"));
		Assert.Equal(2, PlayerPrefs.GetInt("CHEST_LVL"));
		AssertNoNewExceptions();
	}

	/// <summary>Quits the room the entry loaded; back on the map, closes the result and takes the completed quests' rewards.</summary>
	static void LeaveRoom(string roomId, string level, bool questCompleted)
	{
		// The room has to match the one the entry chose; the room's scene and its SearchController
		// must both load before quitting.
		Assert.Equal(roomId, GS.currentEnterWindowInfo.RoomId);
		Assert.True(EngineLoop.RunUntil(() => Application.loadedLevelName == level && Find<SearchController>(), 600));
		EngineLoop.RunFrames(30);
		Find<QuitRoomButton>().GetComponent<UIButton>().Press();
		Find<UniversalDialog>().positiveButton.Press();
		Assert.True(EngineLoop.RunUntil(() => Application.loadedLevelName == "MainRoomHD" && Find<RoomResultsPanel>(), 600));
		Find<RoomResultsPanel>().okButton.Press();
		Assert.True(EngineLoop.RunUntil(() => !Find<RoomResultsPanel>(), 300));
		// The completion panel has to appear when questCompleted is true; when it is false this
		// check always passes.
		Assert.True(EngineLoop.RunUntil(() => Find<QuestCompletedPanel>(), 300) || !questCompleted);
		// Collects every completion panel in turn until none shows up within the limit.
		while (EngineLoop.RunUntil(() => Find<QuestCompletedPanel>(), 300))
		{
			Find<QuestCompletedPanel>().getRewardButton.Press();
			EngineLoop.RunSeconds(1);
		}
		DismissDialogs();
		Assert.True(EngineLoop.RunUntil(() => !Utility.ExistActiveDialog, 300));
	}

	[Fact]
	public void CryptStartedByItsQuestOpensWithStuffBoughtForGoldAndIsEnteredWithClocks()
	{
		Begin();
		// Removing the quest and adding it again restarts it from its beginning.
		if (PlayerQuestAPI.hasQuest("G0500")) PlayerQuestAPI.removeQuest("G0500");
		PlayerQuestAPI.addQuest("G0500");
		MapCript map = MapCript.GetSingleton();
		Assert.True(map.brokenCript.gameObject.activeSelf);
		string[] stuff = { "CR001", "CR002", "CR003", "CR004" };
		foreach (string id in stuff) SetStuff(id, 0);
		SetStuff("CR005", 0);

		Tap(map.brokenCript);
		CriptPanel panel = Find<CriptPanel>();
		// 7 gold is too little: the bank opens and the 7 stays. 8 gold buys all the missing stuff
		// and leaves 0.
		for (int gold = 7; gold <= 8; gold++)
		{
			SetMoney(0, gold);
			panel.buyAllButton.Press();
			EngineLoop.RunSeconds(1);
			Find<ActionDialog>().okButton.Press();
			EngineLoop.RunSeconds(1);
			if (gold == 7) AssertBankOpenedAndClose();
			Assert.Equal(gold == 7 ? 7 : 0, Money.TotalGold);
		}
		Assert.True(panel.openCriptButton.controlIsEnabled);
		panel.openCriptButton.Press();
		EngineLoop.RunSeconds(2);
		Assert.All(stuff, id => Assert.Equal(0, PlayerStuffAPI.getItemCount(id)));
		// Opening the crypt uses up its four items and gives 10 CR005.
		Assert.Equal(10, PlayerStuffAPI.getItemCount("CR005"));
		Assert.True(map.openedCript.gameObject.activeSelf);
		Assert.Equal(PlayerQuestState.Completed, PlayerQuestAPI.getQuestState("G0500"));
		Find<OpenPortalCongratulationsDialog>().closeButton.Press();
		EngineLoop.RunSeconds(1);

		Tap(map.openedCript);
		Assert.Equal("10/10", Find<EnterCriptPanel>().reqCountText.Text);
		// A tap on the clock tells where clocks are found.
		Physics.nextHit = Find<EnterCriptPanel>().ClockCollider.transform;
		Find<EnterCriptPanel>().GetComponent<TapReceiver>().Click(Vector2.zero);
		Physics.nextHit = null;
		EngineLoop.RunFrames(2);
		Assert.Equal(Localizator.getText("static_where_find_clock"), Find<MsgBox>().msgText.Text);
		Find<MsgBox>().okButton.Press();
		Find<EnterCriptPanel>().searchButton.Press();
		// Entering the crypt spends all 10 clocks.
		Assert.Equal(0, PlayerStuffAPI.getItemCount("CR005"));
		LeaveRoom("r9", "CriptHD", true);
		AssertNoNewExceptions();
	}

	[Fact]
	public void PortalOpensWithOwnedStuffAndIsEnteredWithBoughtRubies()
	{
		Begin();
		if (PlayerQuestAPI.hasQuest("G0300")) PlayerQuestAPI.removeQuest("G0300");
		PlayerQuestAPI.addQuest("G0300");
		MapPortal map = MapPortal.GetSingleton();
		Assert.True(map.brokenPortal.gameObject.activeSelf);
		string[] stuff = { "S00002710", "S00002711", "S00002712", "S00002713" };
		// Gives exactly the counts needed to open the portal, which opening then uses up.
		foreach (string id in stuff) SetStuff(id, GamePlay.getNeededStuffCountToOpenPortal(id));
		SetStuff("S00002714", 0);

		Tap(map.brokenPortal);
		Find<PortalPanel>().openPortalButton.Press();
		EngineLoop.RunSeconds(2);
		Assert.All(stuff, id => Assert.Equal(0, PlayerStuffAPI.getItemCount(id)));
		// Opening gives 10 S00002714, which are set to 0 again below before entering.
		Assert.Equal(10, PlayerStuffAPI.getItemCount("S00002714"));
		Assert.True(map.openedPortal.gameObject.activeSelf);
		Assert.Equal(PlayerQuestState.Completed, PlayerQuestAPI.getQuestState("G0300"));
		Find<OpenPortalCongratulationsDialog>().closeButton.Press();
		EngineLoop.RunSeconds(1);

		SetStuff("S00002714", 0);
		SetMoney(0, 40);
		Tap(map.openedPortal);
		Assert.Equal("0/10", Find<EnterPortalRoomPanel>().reqCountText.Text);
		Find<EnterPortalRoomPanel>().searchButton.Press();
		Find<UniversalDialog>().positiveButton.Press();
		Assert.Equal(0, Money.TotalGold);
		// 40 gold buys 50 rubies, and entering takes 10, leaving 40.
		Assert.Equal(50 - 10, PlayerStuffAPI.getItemCount("S00002714"));
		LeaveRoom("r8", "SorceressRoomHD", true);
		AssertNoNewExceptions();
	}

	[Fact]
	public void SnowballRoomIsEnteredWithTenSnowballs()
	{
		Begin();
		// Ten snowballs are exactly what entering asks for, as the 10/10 shows, and entering uses
		// them all.
		SetStuff("NY001", 10);
		Tap(GameObject.Find("Snowball").GetComponent<SnowballController>());
		Assert.Equal("10/10", Find<EnterSnowboll>().reqCountText.Text);
		Find<EnterSnowboll>().searchButton.Press();
		Assert.Equal(0, PlayerStuffAPI.getItemCount("NY001"));
		// No quest is completed by this room, so no completion panel is required.
		LeaveRoom("r19", "NorthPoleHD", false);
		AssertNoNewExceptions();
	}
}

/*
 * Drives the running game through its quest strip, quest panels, collections panel and charger
 * stores, and checks quest states, money, items and saved prefs. All tests share one game through
 * the "Game" collection fixture, so quest states, inventory and money carry over from test to
 * test. Tests that change shared flags or add quests put them back in finally blocks or at the
 * end. EngineLoop advances frames or seconds so animations, waits and generation timers run.
 * IconOf, Start and Clear are the shared steps: find a quest's icon, give a quest afresh and
 * started, and empty an inventory item.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;
using static Framework.PlayerQuests;

/// <summary>Quests, collections and chargers.</summary>
[Collection("Game")]
public class QuestJobsTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so this setup runs before every test.
	/// </summary>
	public QuestJobsTests(GameFixture game)
	{
		game.SkipTutorial();
		// Windows the start may open (the review request) are answered "no".
		for (UniversalDialog d; (d = Object.FindObjectOfType<UniversalDialog>()); EngineLoop.RunFrames(2)) d.negativeButton.Press();
	}

	/// <summary>
	/// Fetches the manager on each read, so totals are always the live values.
	/// </summary>
	static PlayerMonetaryManager Money { get { return Game.getMonetaryManager(); } }

	/// <summary>Scrolls the quest strip from its start with the next button until the quest's icon
	/// shows. Icons fly in and out for a second (one flying out is destroyed), then take taps.</summary>
	static QuestIcon IconOf(string questId)
	{
		QuestController quests = Singleton<QuestController>.GetSingleton();
		// Resets the strip to its first index, so the search below always starts from the same
		// place.
		quests.ForceUpdateIconsAndSetIndex(0);
		// Waits 1.2 s, a little more than the one-second fly-in, so the icons present are settled.
		EngineLoop.RunSeconds(1.2f);
		// Presses next at most ten times. If the icon never shows, First on the return line throws
		// and the test fails there.
		for (int i = 0; i < 10 && !Object.FindObjectsOfType<QuestIcon>().Any(q => q.IsQuest(questId)); i++) quests.nextButton.Press();
		// Waits for the last scroll's fly-in and fly-out to end, so the returned icon is not one
		// about to be destroyed.
		EngineLoop.RunSeconds(1.2f);
		return Object.FindObjectsOfType<QuestIcon>().First(i => i.IsQuest(questId));
	}

	/// <summary>Gives the quest afresh (as generation adds it) and starts it (as its icon does).</summary>
	static void Start(string questId)
	{
		// Removing first means addQuest always gives a fresh record, even if the quest was
		// completed or rewarded before.
		if (PlayerQuestAPI.hasQuest(questId)) PlayerQuestAPI.removeQuest(questId);
		PlayerQuestAPI.addQuest(questId);
		PlayerQuestAPI.setQuestStarted(questId);
	}

	/// <summary>
	/// Number of generic quests currently active; the generation test compares it with GamePlay's
	/// limit.
	/// </summary>
	static int ActiveGenericCount() { return GS.Player.getPlayerQuestsObject().getActiveGenericQuestCount(); }

	/// <summary>
	/// The four items of collection COLL01; holding all four plus the chargers lets it be charged.
	/// </summary>
	static readonly string[] COLL01 = { "CL00001", "CL00002", "CL00003", "CL00004" };

	/// <summary>
	/// Takes items away one at a time until the count is zero; if none are held, nothing changes.
	/// </summary>
	static void Clear(string id) { while (GS.Player.GetItemsCount(id) > 0) GS.Player.ModifyInventoryItemCount(id, -1); }

	[Fact]
	public void QuestStartedFromItsIconIsFinishedForGoldAndRewarded()
	{
		// Makes the quest available, so tapping its icon starts it.
		PlayerQuestAPI.setQuestAvailable("G00-4");
		// Twenty gold covers the fifteen the finish costs, whatever the balance was before.
		Money.AddGold(20, false);
		// Snapshots are taken after the gold is added, so the checks below are relative to them.
		int gold = Money.TotalGold, silver = Money.TotalSilver, exp = GS.Player.GetExp();

		Tap(IconOf("G00-4"));
		Assert.Equal(PlayerQuestState.Started, PlayerQuestAPI.getQuestState("G00-4"));
		QuestInfoPanel info = Object.FindObjectOfType<QuestInfoPanel>();
		// Finishing for gold asks for confirmation in a UniversalDialog, which the next line
		// accepts.
		info.toFinishButton.Press();
		Object.FindObjectOfType<UniversalDialog>().positiveButton.Press();
		EngineLoop.RunFrames(5);
		// Unity's bool conversion of a destroyed object is false, so this checks that the info
		// panel closed.
		Assert.False(info);
		// For example, 35 gold before finishing leaves 20.
		Assert.Equal(gold - 15, Money.TotalGold);
		Assert.True(PlayerQuestAPI.questIsCompleted("G00-4"));

		// The completed panel opens some frames later; RunUntil polls for it within the given
		// limit.
		Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<QuestCompletedPanel>(), 100));
		QuestCompletedPanel reward = Object.FindObjectOfType<QuestCompletedPanel>();
		reward.getRewardButton.Press();
		EngineLoop.RunSeconds(1);
		Assert.False(reward);
		// The reward for this quest is 100 silver; experience only has to rise.
		Assert.Equal(silver + 100, Money.TotalSilver);
		Assert.True(GS.Player.GetExp() > exp);
		// The saved quest list in PlayerPrefs must record the quest as both completed and
		// rewarded.
		Assert.Contains("id=\"G00-4\" state=\"Completed\" rewarded=\"True\"", PlayerPrefs.GetString("MC_PLAYER_QUESTS_KEY"));
	}

	[Fact]
	public void QuestRewardedAfterItsIconWasScrolledAwayLeavesTheStripWhole()
	{
		// Counts exceptions the engine logged before the test, so the end can assert that none
		// were added.
		int exceptions = EngineLoop.Exceptions.Count;
		PlayerQuestAPI.setQuestAvailable("G00-4");
		// Four more started quests give the strip enough icons that G00-4's icon can scroll out of
		// view.
		foreach (string id in new[] { "G0100", "G0200", "G0300", "G0400" }) Start(id);
		QuestController quests = Singleton<QuestController>.GetSingleton();
		Tap(IconOf("G00-4"));
		// Tapping the icon opened the info panel; OK closes it without finishing the quest.
		Object.FindObjectOfType<QuestInfoPanel>().okButton.Press();
		EngineLoop.RunFrames(5);

		// The strip is scrolled on until the quest's icon has left it; then the quest is done and rewarded.
		for (int i = 0; i < 3 && Object.FindObjectsOfType<QuestIcon>().Any(q => q.IsQuest("G00-4")); i++)
		{
			// Each press is followed by a 1.2 s wait, so the icon that flies out is destroyed
			// before the next check.
			quests.nextButton.Press();
			EngineLoop.RunSeconds(1.2f);
		}
		Assert.DoesNotContain(Object.FindObjectsOfType<QuestIcon>(), q => q.IsQuest("G00-4"));
		// The quest moves to completed and then to rewarded while it has no icon on screen.
		PlayerQuestAPI.setQuestCompleteButNotRewarded("G00-4");
		PlayerQuestAPI.setQuestRewarded("G00-4");
		EngineLoop.RunFrames(2);
		// These state changes must not throw even though there is no icon to update.
		Assert.Equal(exceptions, EngineLoop.Exceptions.Count);
		// The first quest is given back unrewarded, for the tests that start from it.
		PlayerQuestAPI.removeQuest("G00-4");
		// addQuest leaves the quest in its starting state rather than available or started.
		PlayerQuestAPI.addQuest("G00-4");
	}

	[Fact]
	public void AQuestOfThePastAddedOnThePresentMapAddsNoIconAndIsMadeAvailable()
	{
		// Exception count before the test, compared at the end.
		int exceptions = EngineLoop.Exceptions.Count;
		// Removed first, so the addQuest below is a first add.
		if (PlayerQuestAPI.hasQuest("G0600")) PlayerQuestAPI.removeQuest("G0600");
		// The strip shows its last quest alone, so a new icon would have room.
		Singleton<QuestController>.GetSingleton().ForceUpdateIconsAndSetIndex(99);
		// Lets the strip finish re-laying out its icons before the quest is added.
		EngineLoop.RunSeconds(1.2f);

		PlayerQuestAPI.addQuest("G0600");
		EngineLoop.RunSeconds(1.2f);
		// Ids of every quest icon currently in the scene.
		string[] shown = Object.FindObjectsOfType<QuestIcon>().Select(i => i.GetQuest().getId()).ToArray();
		Assert.DoesNotContain("G0600", shown);
		// Comparing the list with its Distinct form as sequences fails if any quest shows two
		// icons.
		Assert.Equal(shown.Distinct(), shown);
		// Instead of getting an icon, the added quest is set to Available.
		Assert.Equal(PlayerQuestState.Available, PlayerQuestAPI.getQuestState("G0600"));
		Assert.Equal(exceptions, EngineLoop.Exceptions.Count);
		// Removes the quest so later tests do not see it.
		PlayerQuestAPI.removeQuest("G0600");
	}

	/// <summary>Opens a charger's store from its view and buys one charger twice; then the buy button is off.</summary>
	static void BuyTwo(UIButton chargersButton, System.Func<ChargersStore, Component> side)
	{
		// Pressing a charger view's button opens the ChargersStore.
		chargersButton.Press();
		ChargersStore store = Object.FindObjectOfType<ChargersStore>();
		// Single requires exactly one button under the chosen side's component; zero or several
		// fail the test.
		UIButton buy = side(store).GetComponentsInChildren<UIButton>().Single();
		// Two presses buy two chargers, and after the second the button must be disabled.
		buy.Press();
		buy.Press();
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, buy.controlState);
		// OK closes the store; the wait lets it disappear before the caller continues.
		store.okButton.Press();
		EngineLoop.RunFrames(3);
	}

	[Fact]
	public void FourthItemOffersTheCollectionWhichIsChargedWithBoughtChargers()
	{
		// Empties all four collection items and both chargers, so the counts below start from
		// zero.
		foreach (string id in COLL01) Clear(id);
		PlayerStuffAPI.removeItem("CHi001", PlayerStuffAPI.getItemCount("CHi001"));
		PlayerStuffAPI.removeItem("CHi002", PlayerStuffAPI.getItemCount("CHi002"));
		// 2000 silver covers the four chargers bought below at 300 each, which is 1200.
		Money.AddSilver(2000, false, false);
		// Three of the four items are held, so the drop of the fourth completes the set.
		for (int i = 0; i < 3; i++) GS.Player.AddInventoryItem(COLL01[i]);
		// GetCollection can return null when the collection was never charged; that counts as
		// zero.
		int charged = GS.Player.GetCollection("COLL01")?.Count ?? 0;
		// G0400 is started here and must reach completed-but-not-rewarded when the collection is
		// charged.
		Start("G0400");
		// Clearing the last charged id lets the later check prove that this charge set it.
		GameState.setLastChargedCollectionId(string.Empty);

		// The fourth item drops as a monster's reward does, and after its wait offers the collection.
		EffectsController.GetSingleton().EmitObject("CL00004", Vector3.zero);
		// The offer dialog appears only after the emitted item's wait, so the test polls for up to
		// 600 steps.
		Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<UniversalDialog>(), 600));
		Assert.Equal(1, GS.Player.GetItemsCount("CL00004"));
		// Accepting the offer opens the CollectionsPanel on the page holding COLL01.
		Object.FindObjectOfType<UniversalDialog>().positiveButton.Press();
		EngineLoop.RunFrames(5);
		CollectionsPanel panel = Object.FindObjectOfType<CollectionsPanel>();
		Assert.Equal(0, panel.currentPage);
		// With no chargers held, charging is disabled even though all four items are there.
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, panel.chargeButtons[0].controlState);

		// Two of each charger, bought one at a time in the store each charger view opens.
		int silver = Money.TotalSilver;
		// Each view opens the store; the selector picks the A or B side, whose single button is
		// pressed twice.
		BuyTwo(panel.chargersAViews[0].ChargersButton, store => store.chargerA.GetComponent<ChargersStoreA>());
		BuyTwo(panel.chargersBViews[0].ChargersButton, store => store.chargerB.GetComponent<ChargersStoreB>());
		// Four chargers at 300 silver each: for example, 2000 becomes 800.
		Assert.Equal(silver - 4 * 300, Money.TotalSilver);
		Assert.Equal("2/2", panel.chargersAViews[0].countText.Text);
		// Two of each charger plus all four items enable the charge button.
		Assert.Equal(UIButton.CONTROL_STATE.NORMAL, panel.chargeButtons[0].controlState);

		// New silver snapshot, so the reward check below ignores the store purchases.
		silver = Money.TotalSilver;
		panel.chargeButtons[0].Press();
		// Charging adds one to the collection's count and takes all four items.
		Assert.Equal(charged + 1, GS.Player.GetCollection("COLL01").Count);
		Assert.All(COLL01, id => Assert.Equal(0, GS.Player.GetItemsCount(id)));
		// CHi001 was emptied at the start, so zero here means the chargers bought for this
		// collection were spent.
		Assert.Equal(0, PlayerStuffAPI.getItemCount("CHi001"));
		Assert.Equal("COLL01", GameState.getLastChargedCollectionId());
		// Charging moved G0400 to completed-but-not-rewarded; setting it rewarded lets its payout
		// run.
		Assert.True(PlayerQuestAPI.isQuestCompletedButNotRewarded("G0400"));
		PlayerQuestAPI.setQuestRewarded("G0400");
		// Eight seconds lets the reward silver arrive before it is counted.
		EngineLoop.RunSeconds(8);
		// Silver must rise by exactly 7 * 50 = 350 over the snapshot taken before charging.
		Assert.Equal(silver + 7 * 50, Money.TotalSilver);
		// The charged collection is written to the saved collections string.
		Assert.Contains("COLL01", PlayerPrefs.GetString("MC_PLAYER_COLLECTIONS"));
		panel.infoButtons[0].Press();
		CollectionInfoWindow info = Object.FindObjectOfType<CollectionInfoWindow>();
		// The info window's reward text ends with the collection's localized effect text.
		Assert.EndsWith(Localizator.getText("COLL01_effect"), info.rewardText.Text);
		info.closeButton.Press();
		panel.closeButton.Press();
		EngineLoop.RunFrames(5);
		// After both windows are closed, no dialog may stay active.
		Assert.False(Utility.ExistActiveDialog);
	}

	[Fact]
	public void QuestsAreGeneratedEveryTenSecondsFromTheirStartConditionsWithinTheGenericLimit()
	{
		// Removing these quests lets generation add them again from their start conditions.
		foreach (string id in new[] { "G0100", "G0200", "G0300" }) if (PlayerQuestAPI.hasQuest(id)) PlayerQuestAPI.removeQuest(id);
		if (!PlayerQuestAPI.hasQuest("G00-4")) PlayerQuestAPI.addQuest("G00-4");
		// G00-4 is available but not completed, so the quests that depend on it must not be
		// generated.
		PlayerQuestAPI.setQuestAvailable("G00-4");
		// 10.5 s is just over the ten-second period, so one generation pass runs.
		EngineLoop.RunSeconds(10.5f);
		Assert.False(PlayerQuestAPI.hasQuest("G0100"));

		// Completing G00-4 meets the start condition of the next quests.
		PlayerQuestAPI.setQuestCompleted("G00-4");
		EngineLoop.RunSeconds(10.5f);
		Assert.True(PlayerQuestAPI.hasQuest("G0100") && PlayerQuestAPI.hasQuest("G0200"));
		Assert.Equal(PlayerQuestState.Available, PlayerQuestAPI.getQuestState("G0100"));
		// G0300 is not added: two new quests fill the generic limit, as the next assert shows.
		Assert.False(PlayerQuestAPI.hasQuest("G0300"));
		Assert.Equal(GamePlay.getMaxNumberGenericQuests(), ActiveGenericCount());
		// A forced extra generation pass must not go past the limit.
		PlayerQuestAPI.generateNewQuests();
		Assert.Equal(GamePlay.getMaxNumberGenericQuests(), ActiveGenericCount());
	}

	[Fact]
	public void EachTriggerCompletesOnlyStartedQuestsOfItsKindWhoseConditionsHoldAndRewardsArePaid()
	{
		// The portal and crypt flags and the room info are saved so the finally block can restore
		// them for later tests.
		bool portal = GameState.getPortalOpened(), crypt = GameState.getCriptOpened();
		EnterWindowInfo room = GS.currentEnterWindowInfo;
		// These five quests, one for each trigger checked, are given afresh and started below.
		string[] ids = { "G0100", "G0200", "G0300", "G0500", "G00-4" };
		try
		{
			foreach (string id in ids) Start(id);
			// Both flags start closed, so the portal and crypt triggers have nothing to complete
			// until the flags are set.
			GameState.setPortalOpened(false);
			GameState.setCriptOpened(false);

			// Mob: the third kill after the quest started completes it; no other kind moves.
			GS.Player.getKilledMobsObject().killMob("NPC01");
			// Second kill; with both triggers run while their flags are false, every quest must
			// still be started.
			GS.Player.getKilledMobsObject().killMob("NPC01");
			PlayerQuestAPI.setOpenPortalQuestsToComplete();
			PlayerQuestAPI.setOpenCriptQuestsToComplete();
			Assert.All(ids, id => Assert.Equal(PlayerQuestState.Started, PlayerQuestAPI.getQuestState(id)));
			// The third kill completes the mob quest G0200.
			GS.Player.getKilledMobsObject().killMob("NPC01");
			Assert.True(PlayerQuestAPI.questIsCompleted("G0200"));

			GameState.setPortalOpened(true);
			PlayerQuestAPI.setOpenPortalQuestsToComplete();
			Assert.True(PlayerQuestAPI.questIsCompleted("G0300"));
			// The portal trigger does not complete the crypt quest, even though both are started.
			Assert.False(PlayerQuestAPI.questIsCompleted("G0500"));
			GameState.setCriptOpened(true);
			PlayerQuestAPI.setOpenCriptQuestsToComplete();
			Assert.True(PlayerQuestAPI.questIsCompleted("G0500"));

			// Setting r3 as the last unlocked room meets the room quest's condition when its
			// trigger runs.
			GameState.setLastUnlockedRoomId("r3");
			PlayerQuestAPI.setOpenRoomQuestsToComplete();
			Assert.True(PlayerQuestAPI.questIsCompleted("G0100"));

			// Search: a room left as the quest asks emits its icon, which completes the quest.
			GS.currentEnterWindowInfo = new EnterWindowInfo { RoomId = "r2" };
			// The last room id must match the search quest's condition for emission to complete
			// it.
			GameState.setLastRoomId("r2");
			PlayerQuestAPI.emitQuestObjects(Vector3.zero);
			Assert.True(PlayerQuestAPI.questIsCompleted("G00-4"));
			// Collects the loot that the emission dropped, so none stays in the scene.
			Utility.CollectLootObjects();

			// Generic: its roll (below 100 %) may fail; the quest stays started and rolls again.
			Assert.True(EngineLoop.RunUntil(() => ActiveGenericCount() > 0, 2000));
			// Takes the first generic quest that is not yet completed.
			PlayerQuestInfo generic = GS.Player.getPlayerQuestsObject().getGenericQuests().First(q => q.getState() != PlayerQuestState.Completed);
			PlayerQuestAPI.setQuestStarted(generic.getId());
			// The cast expects the first complete condition to be a LastRoomIdCondition and throws
			// otherwise; its room id becomes the last room, so the condition holds.
			GameState.setLastRoomId(((Framework.LastRoomIdCondition)generic.getQuestData().getCompleteConditions()[0]).getRoomId());
			// Up to fifty rolls; the assert below fails only if every roll fails.
			for (int i = 0; i < 50 && !PlayerQuestAPI.questIsCompleted(generic.getId()); i++) PlayerQuestAPI.setGenericQuestsToComplete();
			Assert.True(PlayerQuestAPI.questIsCompleted(generic.getId()));
			PlayerQuestAPI.setQuestRewarded(generic.getId());

			// The room quest pays a tool, the portal quest a stuff item (the others are set aside).
			foreach (string id in new[] { "G0200", "G0500", "G00-4" }) PlayerQuestAPI.setQuestRewarded(id);
			// Item counts before the rewards; each is expected to rise by one.
			int tools = GS.Player.GetItemsCount("T0001"), stones = PlayerStuffAPI.getItemCount("CR001");
			// A reward icon is tapped; the next completed quest's panel then opens by itself.
			Tap(IconOf("G0100"));
			// G0100 and G0300 are the two quests left unrewarded, so two reward panels open in
			// turn.
			for (int i = 0; i < 2; i++)
			{
				Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<QuestCompletedPanel>(), 100));
				Object.FindObjectOfType<QuestCompletedPanel>().getRewardButton.Press();
				// Three seconds lets each reward be paid and the panel close before the next poll.
				EngineLoop.RunSeconds(3);
			}
			Assert.Equal(tools + 1, GS.Player.GetItemsCount("T0001"));
			Assert.Equal(stones + 1, PlayerStuffAPI.getItemCount("CR001"));
		}
		finally
		{
			// Runs whatever point the test reached, so none of the five stays waiting for a
			// reward.
			foreach (string id in ids) PlayerQuestAPI.setQuestRewarded(id);
			GameState.setPortalOpened(portal);
			GameState.setCriptOpened(crypt);
			// Restores the room info replaced for the search trigger.
			GS.currentEnterWindowInfo = room;
		}
	}

	[Fact]
	public void AQuestWhoseProbabilityRollFailsStaysStarted()
	{
		// Builds a quest definition with prob="0" and a condition on the last unlocked room being
		// r1.
		var xml = new System.Xml.XmlDocument();
		xml.LoadXml("<quest id=\"T_NEVER\" type=\"open_room\" icon_path=\"QuestIcons/qi_open_room\" prob=\"0\" quest_owner=\"Emma\">"
			+ "<complete_conditions><condition type=\"last_unlocked_room\" room_id=\"r1\"/></complete_conditions></quest>");
		// Registers the definition so PlayerQuestAPI can add and start it by id.
		GS.resourceParser.addQuest(Framework.Quest.getFromXmlNode(xml.DocumentElement));
		Start("T_NEVER");
		// The complete condition already holds, so only the roll can keep the quest from
		// completing.
		Assert.True(PlayerQuestAPI.getQuest("T_NEVER").verifyToComplete());
		PlayerQuestAPI.setOpenRoomQuestsToComplete();
		// With a probability of 0 the roll never succeeds, and the quest stays started.
		Assert.Equal(PlayerQuestState.Started, PlayerQuestAPI.getQuestState("T_NEVER"));
		PlayerQuestAPI.removeQuest("T_NEVER");
		// Removes both the player's quest and the definition, so the test id is gone afterwards.
		GS.resourceParser.removeQuest("T_NEVER");
	}

	[Fact]
	public void FinishingForGoldNeedsFifteenGoldAndPortalQuestsCannotBeBoughtOut()
	{
		// G0300 is started for the check, near the end, that its info panel offers no finish
		// button.
		Start("G0300");
		int gold = Money.TotalGold;
		// Brings gold below the fifteen needed: for example, 40 becomes 10; balances under 15 are
		// left as they are.
		if (gold >= 15) Money.RemoveGold(gold - 10);
		gold = Money.TotalGold;
		Start("G0100");
		try
		{
			// This opens G0100's info panel, where finishing for gold is offered.
			Tap(IconOf("G0100"));
			QuestInfoPanel info = Object.FindObjectOfType<QuestInfoPanel>();
			info.toFinishButton.Press();
			Object.FindObjectOfType<UniversalDialog>().positiveButton.Press();
			EngineLoop.RunFrames(2);
			UniversalDialog notEnough = Object.FindObjectOfType<UniversalDialog>();
			// The second dialog is the not-enough-gold message instead of a finish.
			Assert.Equal(Localizator.getText("NotEnoughGoldText"), notEnough.dialogMessageText.Text);
			notEnough.negativeButton.Press();
			EngineLoop.RunFrames(3);
			// Gold and the quest's state are unchanged after the refusal.
			Assert.Equal(gold, Money.TotalGold);
			Assert.Equal(PlayerQuestState.Started, PlayerQuestAPI.getQuestState("G0100"));
			info.okButton.Press();
			EngineLoop.RunFrames(3);
			Assert.False(info);

			Tap(IconOf("G0300"));
			info = Object.FindObjectOfType<QuestInfoPanel>();
			// G0300's panel hides the finish-for-gold button entirely.
			Assert.False(info.toFinishButton.gameObject.activeSelf);
			info.okButton.Press();
			EngineLoop.RunFrames(3);
		}
		finally
		{
			// Both quests are removed even if an assert failed.
			PlayerQuestAPI.removeQuest("G0100");
			PlayerQuestAPI.removeQuest("G0300");
		}
	}

	[Fact]
	public void ChargingNeedsAllFourItemsAndTheChargersAndAChargerCostsItsPrice()
	{
		// The four items of COLL02; its slot is the second one on the panel's first page.
		string[] items = { "CL00005", "CL00006", "CL00007", "CL00008" };
		foreach (string id in items) Clear(id);
		// Only three of the four are given.
		for (int i = 0; i < 3; i++) GS.Player.AddInventoryItem(items[i]);
		foreach (string id in new[] { "CHi003", "CHi004" })
		{
			PlayerStuffAPI.removeItem(id, PlayerStuffAPI.getItemCount(id));
			// Exactly two of each charger, enough for one charge.
			PlayerStuffAPI.addItem(id, 2);
		}
		// A null collection, never charged, counts as zero.
		int charged = GS.Player.GetCollection("COLL02")?.Count ?? 0;
		CollectionsPanelController.Instance.Show(null);
		EngineLoop.RunFrames(3);
		CollectionsPanel panel = Object.FindObjectOfType<CollectionsPanel>();
		// Page 0 shows COLL02 at index 1 of the slot arrays used below.
		panel.LoadPage(0);
		try
		{
			// Three items of four: no charge.
			Assert.Equal(UIButton.CONTROL_STATE.DISABLED, panel.chargeButtons[1].controlState);
			// Pressing the disabled button must not charge.
			panel.chargeButtons[1].Press();
			Assert.Equal(charged, GS.Player.GetCollection("COLL02")?.Count ?? 0);
			GS.Player.AddInventoryItem(items[3]);
			// The panel is reloaded so its buttons reflect the new inventory.
			panel.LoadCurrent();
			Assert.Equal(UIButton.CONTROL_STATE.NORMAL, panel.chargeButtons[1].controlState);

			// One charger short: no charge, and its store asks the price of one.
			PlayerStuffAPI.removeItem("CHi004", 1);
			// The panel is reloaded after a charger is removed.
			panel.LoadCurrent();
			Assert.Equal(UIButton.CONTROL_STATE.DISABLED, panel.chargeButtons[1].controlState);
			// The B view shows one of the two needed.
			Assert.Equal("1/2", panel.chargersBViews[1].countText.Text);
			Money.RemoveSilver(Money.TotalSilver);
			// 299 silver is one short of the charger's 300.
			Money.AddSilver(299, false, false);
			panel.chargersBViews[1].ChargersButton.Press();
			ChargersStore store = Object.FindObjectOfType<ChargersStore>();
			UIButton buy = store.chargerB.GetComponent<ChargersStoreB>().GetComponentsInChildren<UIButton>().Single();
			Assert.Equal("300", buy.Text);
			// Without enough silver, the press buys nothing, takes no silver and opens the bank.
			buy.Press();
			Assert.Equal(1, PlayerStuffAPI.getItemCount("CHi004"));
			Assert.Equal(299, Money.TotalSilver);
			// The bank becomes visible some frames later, so the test polls for it before hiding
			// it.
			Assert.True(EngineLoop.RunUntil(() => Singleton<BankController>.GetSingleton().IsVisible, 100));
			Singleton<BankController>.GetSingleton().HideBank();
			store.closeButton.Press();
			EngineLoop.RunFrames(3);
		}
		finally
		{
			// The panel is hidden even if an assert failed, so later tests start from the map.
			CollectionsPanelController.Instance.Hide();
			EngineLoop.RunFrames(5);
		}
	}
}

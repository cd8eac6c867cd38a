/*
 * Checks the player's progress end to end. It saves to PlayerPrefs and reads back every part of
 * the player, and repairs a saved level its exp does not reach. It covers the gains and effects of
 * exp and level up, the energy cap and regeneration in play, in the background and across a new
 * start, and the loading bar's fill. Facts that change the fixture's player undo the change in a
 * finally block and save again, so the shared prefs file stays fit for the facts after them. One
 * fact instead runs a fresh host on an edited copy of the prefs file and deletes the copy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Framework;
using UnityEngine;
using Xunit;

/// <summary>Saving and restoring the player's progress, level up, energy.</summary>
[Collection("Game")]
public class ProgressJobsTests
{
	readonly GameFixture mGame;

	public ProgressJobsTests(GameFixture game) { mGame = game; }

	[Fact]
	public void SaveAndReadBackRestoresEveryPartOfThePlayer()
	{
		mGame.SkipTutorial();
		int errors = EngineLoop.Exceptions.Count;
		UserInfo player = GS.Player;
		PlayerMonetaryManager money = Game.getMonetaryManager();
		// The game state is kept so the last room id and the rest can be put back after the check.
		GameStateData oldState = GameState.getSerializationData();
		player.AddExp(1, true);
		money.AddSilver(123, false, false);
		// Silver and gold are each added once with the flag false and once true, so all four split
		// amounts compared below are changed.
		money.AddSilver(7, true, false);
		money.AddGold(3, false);
		money.AddGold(2, true);
		player.AddEnergy(-1);
		PlayerRoomsAPI.setRoomExp("r1", PlayerRoomsAPI.getRoomExp("r1") + 5);
		PlayerRoomsAPI.setMinTime("r1", RoomModeState.DayText, 77);
		PlayerAPI.addToolInventoryItem("T0001", 1);
		// A generic quest is added when there is none, so the save carries one and its prob.
		if (player.getPlayerQuestsObject().getGenericQuests().Count == 0)
			player.getPlayerQuestsObject().addGenericQuest();
		PlayerBonusAPI.addBonus("B00003");
		foreach (InventoryObjectInfo item in GS.resourceParser.GetCollectionItems("COLL01"))
			player.AddInventoryItem(item.PrefabId);
		player.AddCollection("COLL01");
		player.getStuffItemManager().addItem("CHi001", 1);
		player.getChestItemManager().addItem("chest_1", 1);
		PlayerMobsAPI.killMob("NPC01");
		// Copies of the lists are extended, so the originals can be set back in the finally.
		List<string> wishes = player.WishList, friends = player.FriendsList;
		player.SetWishList(new List<string>(wishes) { "C00001" });
		player.SetFriendList(new List<string>(friends) { "SAVETEST" });
		GameState.setLastRoomId("r2");
		try
		{
			LocalSaver.save();
			// r2 is saved but r1 is set in memory. The last check must see r2 after readPlayer,
			// which comes from the save.
			GameState.setLastRoomId("r1");
			UserInfo read = LocalSaver.GetSingleton().readPlayer();

			Assert.Equal(player.GetLevel(), read.GetLevel());
			Assert.Equal(player.GetExp(), read.GetExp());
			PlayerMonetaryManager readMoney = read.getMonetaryManager();
			Assert.Equal(new[] { money.getFalseSilver(), money.getRealSilver(), money.getFalseGold(), money.getRealGold() },
				new[] { readMoney.getFalseSilver(), readMoney.getRealSilver(), readMoney.getFalseGold(), readMoney.getRealGold() });
			Assert.Equal(player.GetEnergy(), read.GetEnergy());
			Func<UserInfo, string[]> rooms = u => u.getRoomManager().getRooms().Select(r => r.getRoomId() + " " + r.getRoomExp() + " " + r.getRoomLevel()
				+ " " + r.getMinDayTime() + " " + r.getMinNightTime() + " " + r.getMinShadowTime()).ToArray();
			// 77 is r1's day minimum set above. The entry must start with r1's exp and level, then
			// 77.
			Assert.Contains("r1 " + PlayerRoomsAPI.getRoomExp("r1") + " " + PlayerRoomsAPI.getRoomLevel("r1") + " 77", string.Join("|", rooms(read)));
			Assert.Equal(rooms(player), rooms(read));
			// Only items with a count above zero are compared.
			Func<UserInfo, string[]> items = u => u.InventoryItems.Where(i => i.Count > 0).Select(i => i.objectInfo.PrefabId + " " + i.Count).ToArray();
			Assert.Equal(items(player), items(read));
			// Quests are sorted first, so the check does not depend on their order.
			Func<UserInfo, string[]> quests = u => u.getPlayerQuestsObject().getQuests().Select(q => q.getId() + " " + q.getState() + " " + q.isRewarded()).OrderBy(s => s).ToArray();
			Assert.NotEmpty(read.getPlayerQuestsObject().getGenericQuests());
			Assert.Equal(quests(player), quests(read));
			Func<UserInfo, float[]> probs = u => u.getPlayerQuestsObject().getGenericQuests().Select(q => q.getQuestData().getProb()).ToArray();
			// No generic quest may have prob 1, and the probs must come back in the same order.
			Assert.DoesNotContain(1f, probs(player));
			Assert.Equal(probs(player), probs(read));
			Assert.Equal(new[] { "B00003" }, read.getActiveBonusesObject().getBonuses().Select(b => b.bonusId).Where(id => id == "B00003"));
			Assert.Equal(player.getActiveBonusesObject().getBonuses().Select(b => b.bonusId), read.getActiveBonusesObject().getBonuses().Select(b => b.bonusId));
			Assert.Equal(player.userCollections.Select(c => c.Id + " " + c.Count), read.userCollections.Select(c => c.Id + " " + c.Count));
			Assert.Equal(player.getStuffItemManager().getItems().Select(s => s.getId() + " " + s.getCount()), read.getStuffItemManager().getItems().Select(s => s.getId() + " " + s.getCount()));
			Assert.Equal(player.getChestItemManager().getItems().Select(s => s.getId() + " " + s.getCount()), read.getChestItemManager().getItems().Select(s => s.getId() + " " + s.getCount()));
			Assert.Equal(player.getKilledMobsObject().getKilledMobs().Select(m => m.MonsterId + " " + m.Count), read.getKilledMobsObject().getKilledMobs().Select(m => m.MonsterId + " " + m.Count));
			Assert.Equal(player.WishList, read.WishList);
			Assert.Equal("SAVETEST", read.FriendsList.Last());
			Assert.Equal(player.FriendsList, read.FriendsList);
			Assert.Equal("r2", GameState.getLastRoomId());
		}
		finally
		{
			PlayerBonusAPI.removeBonus("B00003");
			player.SetWishList(wishes);
			player.SetFriendList(friends);
			GameState.setGameState(oldState);
			// The restored player is saved so the prefs file holds it again.
			LocalSaver.save();
		}
		Assert.Equal(errors, EngineLoop.Exceptions.Count);
	}

	[Fact]
	public void RestoreMendsALevelAboveItsExpAndDropsUnknownItems()
	{
		mGame.SkipTutorial();
		PlayerPrefs.SetInt("MC_PLAYER_LEVEL", 4);
		PlayerPrefs.SetInt("MC_PLAYER_EXP", 200);
		// Level 4, 200 exp and an inventory holding an unknown id are written straight into the
		// prefs.
		PlayerPrefs.SetString("MC_PLAYER_INVENTORY", "<inventory><item id=\"NO_SUCH_ITEM\" count=\"3\"/><item id=\"T0001\" count=\"2\"/></inventory>");
		try
		{
			UserInfo read = LocalSaver.GetSingleton().readPlayer();
			// 200 exp lies between level 3 (150) and level 4 (300)
			Assert.Equal(3, read.GetLevel());
			// Only T0001 with its count of 2 survives the read.
			Assert.Equal(new[] { "T0001 2" }, read.InventoryItems.Select(i => i.objectInfo.PrefabId + " " + i.Count));
		}
		finally
		{
			// Saving the fixture's player writes the edited keys over again.
			LocalSaver.save();
		}
	}

	[Fact]
	public void ExpPastTheNextLevelLevelsUpWithGoldFullEnergyASaveAndTheLevelUpWindow()
	{
		mGame.SkipTutorial();
		int errors = EngineLoop.Exceptions.Count;
		UserInfo player = GS.Player;
		int level = player.GetLevel(), gold = Game.getMonetaryManager().TotalGold, maxEnergy = player.GetMaxEnergy();
		// Energy is lowered by five so the level-up's refill can be seen.
		player.AddEnergy(-5);
		// The exp still missing for the next level. For example, a table value of 300 against 250
		// exp gives 50.
		int need = GS.resourceParser.GetExpForLevel(level + 1) - player.GetExp();

		LevelUpWindow[] shown = UnityEngine.Object.FindObjectsOfType<LevelUpWindow>();
		// a room result or a quest reward gives exp with the flying exp object
		Singleton<EffectsController>.GetSingleton().EmitExp(Vector3.zero, need, 0.5f);
		// The level must rise as soon as EmitExp returns, before any frame runs.
		Assert.Equal(level + 1, player.GetLevel());
		// Level up adds 6 to the maximum energy and fills energy up to it.
		Assert.Equal(maxEnergy + 6, player.GetMaxEnergy());
		Assert.Equal(maxEnergy + 6, player.GetEnergy());
		Assert.Equal(gold + GS.resourceParser.NumberGoldForLevel, Game.getMonetaryManager().TotalGold);
		Assert.Equal(level + 1, PlayerPrefs.GetInt("MC_PLAYER_LEVEL", 0));
		Assert.Equal(player.GetEnergy(), PlayerPrefs.GetInt("MC_PLAYER_ENERGY", 0));
		HUDv2 hud = Singleton<HUDv2>.GetSingleton();
		Assert.Equal((level + 1).ToString(), hud.playerLevelText.GetComponent<SpriteText>().Text);
		Assert.Equal((maxEnergy + 6) + "/" + (maxEnergy + 6), hud.playerEnergyText.GetComponent<SpriteText>().Text);

		// Windows that were already open are left out, so exactly one new window must have been
		// shown.
		LevelUpWindow window = Assert.Single(UnityEngine.Object.FindObjectsOfType<LevelUpWindow>().Except(shown));
		Assert.Equal(Localizator.getText("static_you_have_reached_level") + " " + (level + 1) + "!", window.congratulationText.Text);
		Assert.Equal(GS.resourceParser.NumberGoldForLevel.ToString(), window.numberAddedGoldText.Text);
		window.btnClose.Press();
		EngineLoop.RunSeconds(1.5f);
		Assert.False(window);
		// from level 3 closing asks for the player's mail; levels 3 to 5 show the sale window once
		foreach (UniversalDialog dialog in UnityEngine.Object.FindObjectsOfType<UniversalDialog>())
			dialog.negativeButton.Press();
		EngineLoop.RunSeconds(6);
		foreach (SaleWindow sale in UnityEngine.Object.FindObjectsOfType<SaleWindow>())
			sale.closeButton.Press();
		// The frames let the pressed windows go before the check that no exp object is left.
		EngineLoop.RunFrames(5);
		Assert.Null(UnityEngine.Object.FindObjectOfType<ExpObjectUniversal>());
		Assert.Equal(errors, EngineLoop.Exceptions.Count);
	}

	[Fact]
	public void ExpBonusesAddTheirShareAndTheLevelStopsAtTheTopOfTheTable()
	{
		// a profile that is not the player's: its level changes reach no handler
		UserInfo profile = new UserInfo();
		profile.SetLevel(1);
		PlayerBonusAPI.addBonus("B00001");
		PlayerBonusAPI.addBonus("B00002");
		try
		{
			// 10% and 20% of 40, the sum cut toward zero
			profile.AddExp(40, true);
			// 40 + 4 + 8 = 52 exp, enough for level 2.
			Assert.Equal(52, profile.GetExp());
			Assert.Equal(2, profile.GetLevel());
		}
		finally
		{
			PlayerBonusAPI.removeBonus("B00001");
			PlayerBonusAPI.removeBonus("B00002");
		}
		// With the bonuses removed, 1000000 exp is added plainly, giving 1000052. The level stops
		// at 30.
		profile.AddExp(1000000, true);
		Assert.Equal(30, profile.GetLevel());
		Assert.Equal(1000052, profile.GetExp());
		// a negative gain takes exp down to 0 and leaves the level
		profile.AddExp(-2000000, true);
		Assert.Equal(0, profile.GetExp());
		Assert.Equal(30, profile.GetLevel());
	}

	[Fact]
	public void EnergyStopsAtTheCapAndRegeneratesWhilePlayingAndForTheTimeAway()
	{
		mGame.SkipTutorial();
		int errors = EngineLoop.Exceptions.Count;
		UserInfo player = GS.Player;
		HUDv2 hud = Singleton<HUDv2>.GetSingleton();
		int max = player.GetMaxEnergy();
		player.AddEnergy(max + 100);
		// Energy above the maximum is cut to it, and the HUD shows max/max with a full bar.
		Assert.Equal(max, player.GetEnergy());
		Assert.Equal(max + "/" + max, hud.playerEnergyText.GetComponent<SpriteText>().Text);
		Assert.Equal(1f, hud.playerEnergyProgress.GetComponent<UIProgressBar>().Value);

		player.AddEnergy(-20);
		// the timer's countdown runs out: one energy, then one more per three minutes
		EnergyTimer.Instance.SetCurrentTimer(0);
		EngineLoop.RunSeconds(1.5f);
		// Twenty below the maximum plus the one energy from the timer that ran out gives max - 19.
		Assert.Equal(max - 19, player.GetEnergy());
		EngineLoop.RunSeconds(181);
		// 181 seconds bring one more energy: three minutes and a second.
		Assert.Equal(max - 18, player.GetEnergy());
		Assert.Equal((max - 18) + "/" + max, hud.playerEnergyText.GetComponent<SpriteText>().Text);
		// 18 missing energies at 300 seconds each: 5400 seconds.
		Assert.Equal(18 * 5 * 60, PlayerPrefs.GetInt("LN_ENERGYINTERVAL", 0));

		// the device reports 15 minutes in the background: one energy per 3 minutes
		Singleton<XCODE>.GetSingleton().onEnergyInterval("900");
		EngineLoop.RunFrames(2);
		// 900 seconds at 180 seconds per energy give 5, so max - 18 + 5 = max - 13.
		Assert.Equal(max - 13, player.GetEnergy());

		Assert.Equal(errors, EngineLoop.Exceptions.Count);
	}

	[Fact]
	public void AStartAfterHalfAnHourAwayGivesTheEnergyOfThatTime()
	{
		mGame.SkipTutorial();
		LocalSaver.save();
		string prefs = Path.Combine(Path.GetTempPath(), "energy-start-" + Path.GetRandomFileName());
		XDocument saved = XDocument.Load(mGame.PrefsFile);
		XElement Pref(XDocument doc, string key) => doc.Root.Elements().Single(e => (string)e.Attribute("key") == key);
		Pref(saved, "MC_PLAYER_ENERGY").Value = "0";
		// Energy 0 and a last access 1979 seconds ago are written into a copy of the prefs for the
		// new host.
		Pref(saved, "MC_PLAYER_LAST_ACCESS_KEY").Value = (Utility.GetCurrentEpoch() - 1979).ToString();
		int max = int.Parse(Pref(saved, "PLAYER_MAX_ENERGY").Value);
		saved.Save(prefs);

		mGame.RunHost(prefs);
		XDocument after = XDocument.Load(prefs);
		File.Delete(prefs);
		// 1979 s at 180 s an energy: 10, and the 11th a second later, when the three minutes it began are out
		Assert.Equal((max - 11) * 5 * 60, int.Parse(Pref(after, "LN_ENERGYINTERVAL").Value));
	}

	[Fact]
	public void TheLoadingScreenFillsTheSecondHalfOfItsBar()
	{
		LoadingScreenController.Show();
		try
		{
			UIProgressBar bar = UnityEngine.Object.FindObjectOfType<LoadingScreen>().progressBar;
			Assert.Equal(0.5f, bar.Value);
			LoadingScreenController.SetProgress(20);
			// Progress p fills 0.5 + p / 200 of the bar: 20 gives 0.6, and 100 gives 1.
			Assert.Equal(0.6f, bar.Value, 3);
			LoadingScreenController.SetProgress(100);
			Assert.Equal(1f, bar.Value);
		}
		finally
		{
			LoadingScreenController.Hide();
		}
	}
}

/*
 * Drives the running game through its UI with xUnit facts that share the "Game" collection's
 * fixture, and so share one game, its prefs file and its fake server. The static helpers reload a
 * level and wait for a main room with a player and no loading screen, clear level-up windows, wait
 * for a tutorial window by its localized text, and tap through a room search to its results panel.
 * Every fact except the tutorial one calls the fixture's SkipTutorial first. The tutorial fact
 * instead points PlayerPrefs at a new, empty file for a first start, then puts the fixture's file
 * back in a finally block. Other facts undo their changes the same way, or by reloading a scene,
 * so that the facts after them start from the same game.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;
using Object = UnityEngine.Object;

[Collection("Game")]
public class MiscJobsTests
{
	/// <summary>
	/// The shared fixture: its prefs file path, its SkipTutorial, RunHost, and the fake server
	/// whose request log, review statuses, banner count and ad weights the facts read or set.
	/// </summary>
	readonly GameFixture mGame;

	public MiscJobsTests(GameFixture game) { mGame = game; }

	/// <summary>
	/// The main room's scene name for this screen, the HD scene on an HD screen. The time-machine
	/// fact appends "_OldGame" to it for the past.
	/// </summary>
	static string Present { get { return DeviceManager.isScreenHD() ? "MainRoomHD" : "MainRoom"; } }

	static void ReloadMainRoom(string level)
	{
		Application.LoadLevel(level);
		// Two waits. The first checks that the requested level itself loaded. The second waits for
		// a scene named MainRoom…, a player and no loading screen. Passing "Loader" therefore only
		// succeeds if the Loader goes on to the main room, which the language fact relies on.
		Assert.True(EngineLoop.RunUntil(() => Application.loadedLevelName == level, 60)
			&& EngineLoop.RunUntil(() => Application.loadedLevelName.StartsWith("MainRoom") && GS.Player != null && !LoadingScreenController.LoadingScreenExist(), 600));
		// Ten more frames let the room's objects start before a fact looks for them.
		EngineLoop.RunFrames(10);
	}

	static void DestroyLevelUpWindows()
	{
		foreach (LevelUpWindow shown in Object.FindObjectsOfType<LevelUpWindow>()) Object.Destroy(shown.gameObject);
		// Unity's Object.Destroy takes effect at the end of the frame. One frame is run so the
		// windows are gone before the caller's next search.
		EngineLoop.RunFrames(1);
	}

	static TutorialWindow Window(string text)
	{
		// The match is on the localized text of the key, so the wait ends only on that step's
		// window. The extra frame lets the window finish starting before its button is pressed.
		TutorialWindow window = WaitFor<TutorialWindow>(w => w.tutorialText.Text == Localizator.getText(text));
		EngineLoop.RunFrames(1);
		return window;
	}

	/// <summary>Taps every object of the search in turn, then closes the main room's results.</summary>
	static void FindAllAndCloseTheResults()
	{
		SearchController search = Object.FindObjectOfType<SearchController>();
		// A destroyed controller compares false through Unity's bool conversion. So the loop also
		// ends when the search goes away, not only when no active object is left.
		while (search && search.FindActiveSearchObject())
		{
			int found = search.GetNumberFoundedObjects();
			Tap(search.FindActiveSearchObject());
			// After each tap, the wait needs either one more found object or a controller that no
			// longer exists.
			Assert.True(EngineLoop.RunUntil(() => !search || search.GetNumberFoundedObjects() > found, 300));
		}
		WaitFor<RoomResultsPanel>().okButton.Press();
	}

	[Fact]
	public void TutorialPlayedStageByStageFromAFirstStartEndsWithTheFinalRewards()
	{
		// a first start of its own, as on a new phone with no saved game
		ReloadMainRoom(Present);
		// A new prefs file with a random name under the temp directory. Nothing was ever saved to
		// it, so the game sees no earlier player.
		string phone = Path.Combine(Path.GetTempPath(), "tutorial-" + Path.GetRandomFileName());
		Environment.SetEnvironmentVariable("PLAYER_PREFS_FILE", phone);
		PlayerPrefs.Reload();
		// Exceptions the engine loop records during the tutorial are compared with this count at
		// the end.
		int errors = EngineLoop.Exceptions.Count;
		try
		{
			PlayTheTutorial();
		}
		finally
		{
			// the fixture's phone again, whose saved player GS reads as a later start does
			Environment.SetEnvironmentVariable("PLAYER_PREFS_FILE", mGame.PrefsFile);
			PlayerPrefs.Reload();
			File.Delete(phone);
			// Once the fixture's prefs are back, its saved player is read and loaded again. Three
			// seconds let the game settle on that player before the next fact.
			Singleton<GS>.GetSingleton().playerDataInit(Singleton<LocalSaver>.GetSingleton().readPlayer(), null);
			EngineLoop.RunSeconds(3);
		}
		Assert.Equal(errors, EngineLoop.Exceptions.Count);
	}

	static void PlayTheTutorial()
	{
		// GS's step of a start without a local save: the server's player for the phone's new id
		UserInfo player = GS.Player;
		Singleton<DbHandler>.GetSingleton().readPlayer(LocalSaver.GetPlayerId());
		// the new player's tutorial starts two seconds after it arrives, its window half a second later
		Assert.True(EngineLoop.RunUntil(() => GS.Player != player, 600));
		// Three seconds cover the two-second delay before the tutorial starts and the half second
		// before its window.
		EngineLoop.RunSeconds(3);
		Window("Tutorial1").okButton.Press();
		Window("Tutorial2").okButton.Press();
		Tap(Object.FindObjectOfType<CastleTap>());
		WaitFor<RoomIcon>(i => i.roomId == "r1").iconButton.Press();
		// Thirty frames give the room's enter window time to open before the wait for it.
		EngineLoop.RunFrames(30);
		WaitFor<EnterRoomWindow>().researchButton.Press();
		// the living room's pinch window, the bear from the list, the magnifier's find and the rest
		Tap(WaitFor<FingerWindow>());
		Window("Tutorial4").okButton.Press();
		// Only an active search object whose name starts with this id is tapped.
		Tap(WaitFor<SearchObject>(o => o.IsActive && o.name.StartsWith("lrg1000007")));
		Window("Tutorial5").okButton.Press();
		Object.FindObjectOfType<MagnifierToolObject>().GetComponent<UIButton>().Press();
		// The magnifier's press must move the tutorial to TOOL_CLICKED at once, with no frames run
		// in between.
		Assert.Equal(TutorialStages.TOOL_CLICKED, Singleton<TutorialController>.GetSingleton(false).GetStage());
		Tap(WaitFor<SearchObject>(o => o.IsActive && o.name.StartsWith("lrg1000004")));
		Window("Tutorial6").okButton.Press();
		FindAllAndCloseTheResults();
		// the store's first bonus (the glove) bought, then used from the inventory
		Window("Tutorial7").okButton.Press();
		Object.FindObjectOfType<GUIController>().storeButton.Press();
		EngineLoop.RunSeconds(1);
		MStore store = Object.FindObjectOfType<MStore>();
		// The first view of the bonus tab is bought, and the confirmation dialog is accepted on
		// the next line.
		store.bonusesTab.panel.GetComponent<MStoreBonusTab>().ViewArray[0].buyButton.Press();
		WaitFor<UniversalDialog>().positiveButton.Press();
		store.switchToInventory.Press();
		EngineLoop.RunSeconds(1);
		MInventory inventory = Object.FindObjectOfType<MInventory>();
		// Views without an item have no objectInfo. So the first view that holds one is the bonus
		// just bought.
		inventory.bonusesTab.panel.GetComponent<InventoryBonusesTab>().ViewArray.First(v => v.objectInfo != null)
			.useButtonInstance.GetComponent<UIButton>().Press();
		inventory.closeButton.Press();
		Window("Tutorial8").okButton.Press();
		Window("Tutorial9").okButton.Press();
		// the tutorial's monster, killed with a bought weapon
		NPCCharacter npc = WaitFor<NPCCharacter>();
		Tap(npc.view.transform);
		WaitFor<MonsterWindow>().killButton.Press();
		Window("Tutorial10").okButton.Press();
		Window("Tutorial11").okButton.Press();
		// the tutorial's quest from its icon, then the butler's room, entered from the castle, searched through
		EngineLoop.RunSeconds(1.2f);
		Tap(WaitFor<QuestIcon>(q => q.IsQuest("G00-4")));
		WaitFor<QuestInfoPanel>().okButton.Press();
		Tap(Object.FindObjectOfType<CastleTap>());
		WaitFor<RoomIcon>(i => i.roomId == "r2").iconButton.Press();
		EngineLoop.RunFrames(30);
		WaitFor<EnterRoomWindow>().researchButton.Press();
		// The wait names the HD scene of the butler's room.
		Assert.True(EngineLoop.RunUntil(() => Application.loadedLevelName == "ButlerRoomHD", 300));
		EngineLoop.RunFrames(2);
		FindAllAndCloseTheResults();
		// the quest's reward panel (the results' close opens it), and the last window's final rewards
		WaitFor<QuestCompletedPanel>().getRewardButton.Press();
		PlayerMonetaryManager money = Game.getMonetaryManager();
		// an HD paid copy gets 25 gold and 8000 silver more
		int gold = money.TotalGold + (DeviceManager.isPrem() ? 25 : 0), silver = money.TotalSilver + (DeviceManager.isPrem() ? 8000 : 0);
		int tools = GS.Player.GetItemsCount("T0001"), bottles = GS.Player.GetItemsCount("C00001");
		Window("Tutorial13").okButton.Press();
		EngineLoop.RunFrames(5);
		Assert.False(TutorialController.TutorialEnabled());
		// The default of 1 makes a missing key fail the check. Only a stored 0 passes.
		Assert.Equal(0, PlayerPrefs.GetInt("MC_PLAYER_FIRST_TIME", 1));
		Assert.True(PlayerRoomsAPI.containRoom("r1") && PlayerRoomsAPI.containRoom("r2"));
		Assert.Equal(gold + 10, money.TotalGold);
		Assert.Equal(silver + 1000, money.TotalSilver);
		// The final window must also give 3 of T0001 and 2 of C00001.
		Assert.True(GS.Player.GetItemsCount("T0001") == tools + 3 && GS.Player.GetItemsCount("C00001") == bottles + 2);
		// the drops on the map picked up, and the collection that they complete not looked at now
		Utility.CollectLootObjects();
		EngineLoop.RunSeconds(2);
		RoomJobsTests.CloseDialogs();
	}

	[Fact]
	public void SystemLanguageSetsTheGameLanguageAndLocalizedLabelsShowItsTexts()
	{
		mGame.SkipTutorial();
		try
		{
			// The Loader run below must pick up this variable, as the next assertion checks.
			Environment.SetEnvironmentVariable("GAME_LANGUAGE", "Russian");
			ReloadMainRoom("Loader");
			Assert.Equal(GameLanguage.Russian, GameState.getGameLanguage());

			// Localizator keeps the keys read first
			LocalizedText label = new GameObject("Label", typeof(SpriteText)).AddComponent<LocalizedText>();
			label.localizationId = "RateGame";
			// localizeOnStart leaves the label's text to its Start, which the two frames below
			// run. The button is localized at once by localize().
			label.localizeOnStart = true;
			LocalizedButton button = new GameObject("Button", typeof(UIButton)).AddComponent<LocalizedButton>();
			button.localizationId = "RateGame";
			button.localize();
			EngineLoop.RunFrames(2);
			// loc/loc_en's text
			Assert.Equal("Do you like the game? Rate it!", label.GetComponent<SpriteText>().Text);
			Assert.Equal("Do you like the game? Rate it!", button.GetComponent<UIButton>().Text);
			Object.Destroy(label.gameObject);
			Object.Destroy(button.gameObject);
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_LANGUAGE", "English");
			// English is set back and the Loader run again, so later facts see English. The check
			// after the finally confirms it.
			ReloadMainRoom("Loader");
		}
		Assert.Equal(GameLanguage.English, GameState.getGameLanguage());
	}

	[Fact]
	public void ReviewPromptAsksOnceAndYesGivesFiveGoldAndTellsTheServer()
	{
		mGame.SkipTutorial();
		ReviewController review = Singleton<ReviewController>.GetSingleton(false);
		// With this device's status gone from the fake server, the game has no review on record
		// and may ask.
		mGame.Server.ReviewStatuses.Remove(GS.UDID);
		// When the level is raised to 10, the test makes no request of its own. A player already
		// at level 10 or more asks for the status directly.
		if (GS.Player.GetLevel() < 10) GS.Player.SetLevel(10); else review.requestStatus();
		UniversalDialog prompt = null;
		// The wait keeps the RateGame dialog whose dialogObjectInstance is unset. The level-up
		// fact's RateGame dialog has one set.
		EngineLoop.RunUntil(() => prompt = Object.FindObjectsOfType<UniversalDialog>().FirstOrDefault(d => d.dialogMessageText.Text == Localizator.getText("RateGame") && !d.dialogObjectInstance), 300);
		// Level-up windows that SetLevel opened are cleared before the gold is read.
		DestroyLevelUpWindows();
		int gold = Game.getMonetaryManager().TotalGold;
		// once a session: asked earlier, the Yes is given here
		if (prompt) prompt.positiveButton.Press(); else review.openReviewYes(null);
		// The fake server keeps statuses by UDID. The YES status must reach it before the gold is
		// checked.
		Assert.True(EngineLoop.RunUntil(() => mGame.Server.ReviewStatuses.TryGetValue(GS.UDID, out int s) && s == (int)ReviewStatus.YES, 300));
		Assert.Equal(gold + 5, Game.getMonetaryManager().TotalGold);

		// a player who has reviewed is not asked
		review.requestStatus();
		EngineLoop.RunFrames(60);
		Assert.Null(Object.FindObjectOfType<UniversalDialog>());
	}

	[Fact]
	public void TimeMachineTakesTheMainRoomToThePastAndBackWithItsOwnQuests()
	{
		mGame.SkipTutorial();
		// Level 3 is reached first, and the level-up windows that raise opens are cleared.
		if (GS.Player.GetLevel() < 3) GS.Player.SetLevel(3);
		DestroyLevelUpWindows();
		PlayerQuestAPI.addQuest("G0600");
		// The reload makes the main room take in the quest just added.
		ReloadMainRoom(Present);

		// One pass goes to the past scene and the next comes back. Each checks the window text,
		// the clock shown while loading, the mode title, and that G0600's icon shows only in the
		// past.
		foreach (string level in new[] { Present + "_OldGame", Present })
		{
			Object.FindObjectOfType<GameTimeMod>().TimeMachineButton.Press();
			TimeMachineWindow window = WaitFor<TimeMachineWindow>();
			EngineLoop.RunFrames(1);
			Assert.Equal(Localizator.getText(level == Present ? "TimeMachineTextWindowNew" : "TimeMachineTextWindowOld"), window.windowText.Text);
			window.okButton.Press();
			// The clock sprite must exist right after OK, before the wait for the new level.
			Assert.True(GameObject.Find("WaitTexture(Clone)/ClockSprite(Clone)"));
			Assert.True(EngineLoop.RunUntil(() => Application.loadedLevelName == level && GS.Player != null, 600));
			EngineLoop.RunFrames(30);
			Assert.Equal(Localizator.getText(level == Present ? "TimeMachineTitleReal" : "TimeMachineTitlePast"), Object.FindObjectOfType<GameTimeMod>().Mode.Text);
			Assert.Equal(level != Present, Object.FindObjectsOfType<QuestIcon>().Any(icon => icon.IsQuest("G0600")));
		}
		Assert.False(Utility.ExistActiveDialog);
		// back in the present the map's rooms are set up again: a room's entry asks its energy
		EnterRoomWindow entry = RoomJobsTests.OpenRoomWindow("r1");
		Assert.Equal(GamePlay.getRequiredRoomEnergy("r1").ToString(), entry.requirementEnergyValue.Text);
		// The window's exit button is found by its child's name "Exit".
		entry.transform.Find("Exit").GetComponent<UIButton>().Press();
		Assert.True(EngineLoop.RunUntil(() => !Object.FindObjectOfType<EnterRoomWindow>(), 60));
		// The quest added above is removed so later facts don't see it.
		PlayerQuestAPI.removeQuest("G0600");
		EngineLoop.RunFrames(2);
	}

	static EnergyTreeWindow TapTree(string name)
	{
		Transform tree = GameObject.Find(name).transform;
		// Physics.nextHit is set to the tree so the click lands on it, and cleared afterwards so
		// no later tap sees it.
		Physics.nextHit = tree;
		tree.GetComponent<TapReceiver>().Click(Vector2.zero);
		Physics.nextHit = null;
		return WaitFor<EnergyTreeWindow>();
	}

	[Fact]
	public void EnergyTreeUpgradesForSilverGrowsEnergyAndGivesItToThePlayer()
	{
		mGame.SkipTutorial();
		Utility.ShowLevelUpWindow();
		WaitFor<LevelUpWindow>().btnPlusEnergy.Press();
		// The level-up window's plus-energy button must lead to a scene whose name starts with
		// EnergyWood.
		Assert.True(EngineLoop.RunUntil(() => Application.loadedLevelName.StartsWith("EnergyWood"), 60));
		EngineLoop.RunFrames(2);
		EnergyTreeWindow window = TapTree("Tree1");
		Assert.Equal("0", window.levelText.Text);

		// too little silver: the bank opens
		PlayerMonetaryManager money = Game.getMonetaryManager();
		// With no silver the upgrade leaves level 0 and opens the bank, which is hidden again on
		// the next step.
		money.RemoveSilver(money.TotalSilver);
		window.upgradeButton.Press();
		Assert.Equal("0", window.levelText.Text);
		Singleton<BankController>.GetSingleton().HideBank();

		// 1000 silver pays for level 1 exactly, leaving 0.
		money.AddSilver(1000, false, false);
		window.upgradeButton.Press();
		Assert.Equal("1", window.levelText.Text);
		Assert.Equal(0, money.TotalSilver);
		window.closeButton.Press();

		// After 61 seconds the level 1 tree must hold one energy out of five.
		EngineLoop.RunSeconds(61);
		window = TapTree("Tree1");
		Assert.Equal("1/5", window.energyText.Text);
		// Energy is set to 0 first, so the collected energy is the only energy counted.
		GS.Player.SetEnergy(0);
		window.collectButton.Press();
		Assert.Equal(1, GS.Player.GetEnergy());
		window.closeButton.Press();
		ReloadMainRoom(Present);
	}

	[Fact]
	public void MailWindowChecksTheAddressGivesFiveGoldAndSendsItToTheStatistics()
	{
		mGame.SkipTutorial();
		MailWindow window = Object.Instantiate(Resources.Load<GameObject>("MailWindowHD")).GetComponent<MailWindow>();
		EngineLoop.RunFrames(1);
		window.textMail.Text = "no address";
		window.okButton.Press();
		// An address the window rejects is replaced in the field by the IncorrectlyEmail text.
		Assert.Equal(Localizator.getText("IncorrectlyEmail"), window.textMail.Text);

		window.textMail.Text = "player@mail.org";
		window.okButton.Press();
		// Gold is read after OK but before the thank-you dialog is accepted. Five more gold are
		// expected once the server has the address.
		int gold = Game.getMonetaryManager().TotalGold;
		WaitFor<UniversalDialog>(d => d.dialogMessageText.Text.StartsWith("Thank you")).positiveButton.Press();
		// The request log must hold the save_email command carrying the typed address.
		Assert.True(EngineLoop.RunUntil(() => mGame.Server.Requests.Any(r => r.Contains("cmd=save_email") && r.Contains("email=player@mail.org")), 300));
		Assert.Equal(gold + 5, Game.getMonetaryManager().TotalGold);
		Assert.True(EngineLoop.RunUntil(() => !window, 60));
	}

	[Fact]
	public void LevelUpWindowCloseFromLevelThreeAsksForTheMailThenForARating()
	{
		mGame.SkipTutorial();
		if (GS.Player.GetLevel() < 3) GS.Player.SetLevel(3);
		EngineLoop.RunFrames(2);
		DestroyLevelUpWindows();
		// With mail state 0, the first close asks for the mail and accepting it sets 1. The next
		// close asks for a rating, and accepting that sets 2.
		GS.Player.SetPlayerMail(0);
		foreach (var (message, mail) in new[] { ("PleaseEnterMail", 1), ("RateGame", 2) })
		{
			Utility.ShowLevelUpWindow();
			WaitFor<LevelUpWindow>().btnClose.Press();
			EngineLoop.RunFrames(1);
			// Only the dialog with a dialogObjectInstance set is pressed. The review fact's
			// RateGame prompt has none.
			WaitFor<UniversalDialog>(d => d.dialogMessageText.Text == Localizator.getText(message) && d.dialogObjectInstance).positiveButton.Press();
			Assert.Equal(mail, GS.Player.GetPlayerMail());
		}
		// once rated, closing asks nothing
		Utility.ShowLevelUpWindow();
		WaitFor<LevelUpWindow>().btnClose.Press();
		EngineLoop.RunFrames(2);
		Assert.Null(Object.FindObjectOfType<UniversalDialog>());
	}

	[Fact]
	public void SettingsWindowTogglesSoundMusicAndNotificationsAndOpensOnlyWithoutADialog()
	{
		mGame.SkipTutorial();
		SettingsController settings = Object.FindObjectOfType<SettingsController>();
		RemoteNotificationHandler notes = Singleton<RemoteNotificationHandler>.GetSingleton();
		// Energy notifications start off, which is why the toggle below must read "Released".
		Assert.False(notes.GetEnergyNotificationsEnabled());
		Utility.SetActiveDialog();
		settings.settingsButton.Press();
		EngineLoop.RunFrames(2);
		// While a dialog is flagged active, the settings button opens nothing.
		Assert.Null(Object.FindObjectOfType<SettingsWindow>());
		Utility.DisableActiveDialog();

		settings.settingsButton.Press();
		SettingsWindow window = WaitFor<SettingsWindow>();
		Assert.Equal("Released", window.energyNotesToggle.StateName);
		bool sound = SoundController.soundEnabled, music = MusicController.musicEnabled;
		foreach (UIStateToggleBtn toggle in new[] { window.soundToggle, window.musicToggle, window.energyNotesToggle }) toggle.Press();
		// One press of each toggle flips sound and music and turns the energy notifications on.
		Assert.True(SoundController.soundEnabled != sound && MusicController.musicEnabled != music && notes.GetEnergyNotificationsEnabled());
		foreach (UIStateToggleBtn toggle in new[] { window.soundToggle, window.musicToggle, window.energyNotesToggle }) toggle.Press();
		// A second press of each toggle brings sound back and turns the notifications off again.
		Assert.True(SoundController.soundEnabled == sound && !notes.GetEnergyNotificationsEnabled());
		window.closeButton.Press();
		Assert.True(EngineLoop.RunUntil(() => !window, 60));
		Assert.False(Utility.ExistActiveDialog);
	}

	[Fact]
	public void PauseWindowClosesOnlyOnATapOnItself()
	{
		mGame.SkipTutorial();
		PauseButton pause = Object.FindObjectOfType<PauseButton>();
		pause.GetComponent<UIButton>().Press();
		Assert.True(pause.paused);
		PauseWindow window = WaitFor<PauseWindow>();
		// With no raycast hit on the window, the click leaves it open and the game paused.
		window.GetComponent<TapReceiver>().Click(Vector2.zero);
		EngineLoop.RunFrames(2);
		Assert.True(window && pause.paused);
		// With the window as the hit, the same click closes it and unpauses the game.
		Physics.nextHit = window.transform;
		window.GetComponent<TapReceiver>().Click(Vector2.zero);
		Physics.nextHit = null;
		EngineLoop.RunFrames(2);
		Assert.False(window || pause.paused);

		// The pause button pressed again closes the window as a tap on it does.
		pause.GetComponent<UIButton>().Press();
		window = WaitFor<PauseWindow>();
		// The hit is set to the window for the button press as well.
		Physics.nextHit = window.transform;
		pause.GetComponent<UIButton>().Press();
		Physics.nextHit = null;
		EngineLoop.RunFrames(2);
		Assert.False(window || pause.paused);
	}

	[Fact]
	public void BackKeyOnTheMapAsksToQuitResumeGoesOnAndQuitEndsTheGame()
	{
		mGame.SkipTutorial();
		// Escape is held in the test's Input only until the quit window appears, so it does not
		// open again.
		Input.keysHeld.Add(KeyCode.Escape);
		QuitWindowPanel window = WaitFor<QuitWindowPanel>();
		Input.keysHeld.Clear();
		window.resumeButton.Press();
		Assert.True(EngineLoop.RunUntil(() => !window, 60));
		Assert.False(Utility.ExistActiveDialog);

		Input.keysHeld.Add(KeyCode.Escape);
		window = WaitFor<QuitWindowPanel>();
		Input.keysHeld.Clear();
		try
		{
			window.quitButton.Press();
			// The quit button must only raise the loop's QuitRequested flag. The finally block
			// lowers it and clears the dialog and the window.
			Assert.True(EngineLoop.QuitRequested);
		}
		finally
		{
			EngineLoop.QuitRequested = false;
			Utility.DisableActiveDialog();
			Object.Destroy(window.gameObject);
			EngineLoop.RunFrames(1);
		}
	}

	[Fact]
	public void HelpListsTheHelpTextsAndHintsShowOneAtATime()
	{
		mGame.SkipTutorial();
		Object.FindObjectOfType<HelpController>().helpButton.Press();
		HelpPref help = WaitFor<HelpPref>();
		EngineLoop.RunFrames(2);
		Assert.Equal("Help", help.titleText.Text);
		// One list entry is expected for each title, subtitle and content key whose localized text
		// is not empty. For example, two help entries with all three keys translated give 6.
		int texts = GS.resourceParser.HelpText.Sum(h => new[] { h.Title, h.Subtitle, h.Content }.Count(k => Localizator.getText(k) != string.Empty));
		Assert.Equal(texts, help.helpTextList.Count);
		help.closeButton.Press();
		Assert.True(EngineLoop.RunUntil(() => !help, 60));
		Assert.False(Utility.ExistActiveDialog);

		HintWindow.Show("first", "one", Vector3.zero);
		// The second hint replaces the first: Single fails if both windows exist.
		HintWindow.Show("second", "two", Vector3.zero);
		EngineLoop.RunFrames(1);
		HintWindow hint = Object.FindObjectsOfType<HintWindow>().Single();
		Assert.Equal("two", hint.descriptionText.Text);
		// Half a second past the hint's showTime it must be destroyed.
		EngineLoop.RunSeconds(hint.showTime + 0.5f);
		Assert.False(hint);
		// Game Center: not signed in, nothing reported
		GS.InitializeGameCenter();
		GS.PlayerLevelAchievment();
		Assert.False(Social.localUser.authenticated);
	}

	[Fact]
	public void PromoSceneOfTheStartCachesTheBannersImagesAndTheMainRoomShowsThem()
	{
		mGame.SkipTutorial();
		// the first start's promo window: the server's list with its 1x images, then after Play the others
		Assert.Equal(-2, PromoBannerController.getInstance().getState());
		Assert.Equal(mGame.Server.BannerCount, PromoBannerController.getInstance().getCountBanners());
		string image = PromoBannerController.getInstance().getBanner(0).getNameImage().Replace(".png", "");
		// Each cached image has one PlayerPrefs key per mode, made from its name without ".png"
		// plus the mode. The first banner's three keys are checked.
		Assert.True(PlayerPrefs.HasKey(image + PromoBannerController.MODE_1x) && PlayerPrefs.HasKey(image + PromoBannerController.MODE_NONE)
			&& PlayerPrefs.HasKey(image + PromoBannerController.MODE_2x));

		ReloadMainRoom(Present);
		// a tap on the banner of the visit (the big one on every N-th, else the small one that slides in)
		// opens its page and ends the banners
		EngineLoop.RunSeconds(11);
		BannerObject banner = WaitFor<BannerObject>();
		banner.button.Press();
		Assert.True(EngineLoop.RunUntil(() => mGame.Server.Requests.Any(r => r.Contains("banner_out.php")), 300));
		EngineLoop.RunSeconds(1.5f);
		// After the banner_out request and a second and a half, the controller instance must be
		// gone.
		Assert.True(PromoBannerController.getInstance() == null);
	}

	[Fact]
	public void AdWeightsFromTheServerPickTheInterstitialOnMainRoomVisits()
	{
		mGame.SkipTutorial();
		CommerceController ads = CommerceController.getInstance();
		mGame.Server.Commerce["ad_applovin"] = new[] { 1, 1 };
		mGame.Server.Commerce["ad_chartboost"] = new[] { 1, 0 };
		// as the Loader does on a start
		new GameObject("ServerCommerce").AddComponent<ServerCommerce>();
		// The ServerCommerce object reads the fake server's weights. The wait ends once the
		// Chartboost controller has been disabled by them.
		Assert.True(EngineLoop.RunUntil(() => !ads.CommonCommerce.GetComponent<ChartboostController>().enabled, 300));
		// The weights are cleared so later starts don't get them.
		mGame.Server.Commerce.Clear();

		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		// Console output is captured over three main room visits and put back in the finally, even
		// if a reload fails.
		Console.SetOut(log);
		try { for (int i = 0; i < 3; i++) ReloadMainRoom(Present); }
		finally { Console.SetOut(console); }
		Assert.Contains("AppLovin - ShowInterstitial", log.ToString());
		Assert.DoesNotContain("Chartboost: no interstitial", log.ToString());
		// The commerce controller must be the same instance after the reloads.
		Assert.Same(ads, CommerceController.getInstance());
	}
}

/*
 * Tests that drive the game's store, bank, sale and action-bank windows, egg offers and inventory
 * through their real buttons, then check money, item counts, saved prefs and the requests the
 * fixture's server received. Each test presses controls and lets the engine advance with
 * EngineLoop.RunFrames, RunSeconds or RunUntil before asserting. The tests share one GameFixture
 * through the "Game" collection, so money, items, level and prefs carry over; tests therefore read
 * baselines first and compare against them. The constructor clears leftover dialogs and records
 * the exception count, and most tests end with AssertNoNewExceptions.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

/// <summary>The store, the bank, promotions and the inventory.</summary>
[Collection("Game")]
public class StoreJobsTests
{
	/// <summary>
	/// Shared across every test in the collection, so state left by one test is seen by the next
	/// unless it is restored.
	/// </summary>
	readonly GameFixture mGame;
	readonly ITestOutputHelper mOut;

	/// <summary>
	/// xUnit builds a new instance per test, so this baseline belongs to one test only.
	/// </summary>
	readonly int mExceptions;

	public StoreJobsTests(GameFixture game, ITestOutputHelper output)
	{
		mGame = game;
		mOut = output;
		mGame.SkipTutorial();
		// A dialog the start left open (the review request) is dismissed as a player would.
		while (Dialog()) { Dialog().negativeButton.Press(); EngineLoop.RunFrames(2); }
		// Taken after the leftover dialogs are dismissed, so anything logged while closing them is
		// not blamed on the test.
		mExceptions = EngineLoop.Exceptions.Count;
	}

	/// <summary>No exception was logged by the game since the test began.</summary>
	void AssertNoNewExceptions()
	{
		// Only the exceptions past the baseline are written to the test output, so a failure shows
		// exactly what was raised.
		foreach (var e in EngineLoop.Exceptions.Skip(mExceptions)) mOut.WriteLine(e.ToString());
		Assert.Equal(mExceptions, EngineLoop.Exceptions.Count);
	}

	/// <summary>
	/// Looked up again on each access rather than cached.
	/// </summary>
	static PlayerMonetaryManager Money { get { return Game.getMonetaryManager(); } }

	/// <summary>Opens the store with the HUD's store button and waits for its tabs to be filled.</summary>
	static MStore OpenStore()
	{
		Object.FindObjectOfType<GUIController>().storeButton.Press();
		EngineLoop.RunSeconds(1);
		// Fails early if the button opened another window, before the caller touches store pages.
		Assert.Equal(StoreInventoryController.ActiveWindow.Store, StoreInventoryController.Instance.GetActiveWindow());
		return Object.FindObjectOfType<MStore>();
	}

	static void CloseStore(MStore store)
	{
		store.closeButton.Press();
		EngineLoop.RunSeconds(1);
		Assert.False(StoreInventoryController.Instance.IsVisible);
		// Unlike CloseInventory, this also requires that no dialog is left, so a confirmation the
		// test forgot to answer fails here.
		Assert.False(Utility.ExistActiveDialog);
	}

	static MInventory OpenInventory()
	{
		Object.FindObjectOfType<GUIController>().inventoryButton.Press();
		EngineLoop.RunSeconds(1);
		Assert.Equal(StoreInventoryController.ActiveWindow.Inventory, StoreInventoryController.Instance.GetActiveWindow());
		return Object.FindObjectOfType<MInventory>();
	}

	static void CloseInventory(MInventory inventory)
	{
		inventory.closeButton.Press();
		EngineLoop.RunSeconds(1);
		Assert.False(StoreInventoryController.Instance.IsVisible);
	}

	static UniversalDialog Dialog()
	{
		// A missing dialog gives a null Unity object, which tests as false; the constructor and
		// LevelUpTo loop on that.
		return Object.FindObjectOfType<UniversalDialog>();
	}

	static UIButton BuyButtonOf(Component view)
	{
		// Takes the first UIButton anywhere under the view, which the store, chest, weapon, bonus
		// and search-tool tests treat as its buy button.
		return view.GetComponentsInChildren<UIButton>().First();
	}

	static void SetMoney(int realGold, int falseGold, int silver)
	{
		// Real silver is always zeroed, so the silver argument ends up entirely as false silver;
		// for example SetMoney(15, 10, 0) leaves 15 real gold, 10 false gold and no silver.
		Money.setRealGold(realGold, false);
		Money.setFalseGold(falseGold, false);
		Money.setRealSilver(0, false);
		Money.setFalseSilver(silver, true);
	}

	static T PageOf<T>(UIPanelTab tab) where T : Component
	{
		// The tab is pressed and given a second before its panel's component is read; GetComponent
		// gives null if the panel lacks T.
		tab.Press();
		EngineLoop.RunSeconds(1);
		return tab.panel.GetComponent<T>();
	}

	/// <summary>Sets the player's level as a level-up does and closes the level-up window (and from level 3 the mail
	/// request); returns the sale window that levels 3 to 5 show once, if it comes.</summary>
	static SaleWindow LevelUpTo(int level)
	{
		GS.Player.SetLevel(level);
		// Loops because closing one level-up window can be followed by another, each possibly with
		// a dialog behind it.
		while (Object.FindObjectOfType<LevelUpWindow>())
		{
			Object.FindObjectOfType<LevelUpWindow>().btnClose.Press();
			EngineLoop.RunSeconds(1.5f);
			while (Dialog()) { Dialog().negativeButton.Press(); EngineLoop.RunFrames(2); }
		}
		// The sale window is looked for only after these six seconds, so one that arrives later is
		// not returned.
		EngineLoop.RunSeconds(6);
		return Object.FindObjectOfType<SaleWindow>();
	}

	static BankPanel OpenBank()
	{
		Object.FindObjectOfType<HUDv2>().bankButton.Press();
		EngineLoop.RunSeconds(1);
		Assert.True(Singleton<BankController>.GetSingleton(false).IsVisible);
		return Object.FindObjectOfType<BankPanel>();
	}

	static void CloseBank(BankPanel bank)
	{
		bank.closeButton.Press();
		EngineLoop.RunSeconds(1);
		// Unity objects compare as false once destroyed, so this requires the panel to be
		// destroyed, not just hidden.
		Assert.False(bank);
		Assert.False(Singleton<BankController>.GetSingleton(false).IsVisible);
	}

	[Fact]
	public void StoreSellsAnEnergyItemForSilverAfterConfirmation()
	{
		// Added rather than set, so the 500-silver price is covered whatever balance earlier tests
		// left.
		Money.AddSilver(1000, false, false);
		int silver = Money.TotalSilver, held = GS.Player.GetItemsCount("C00001"), sent = mGame.Server.Requests.Count;
		MStore store = OpenStore();
		StoreEnergyView view = store.energyTab.panel.GetComponent<MStoreEnergyTab>().v00;
		Assert.Equal(Localizator.getText("C00001_name"), view.itemName.Text);

		BuyButtonOf(view).Press();
		// The purchase only happens on the dialog's positive button.
		Dialog().positiveButton.Press();
		EngineLoop.RunFrames(2);

		// For example 1200 silver before the buy leaves 700 after it.
		Assert.Equal(silver - 500, Money.TotalSilver);
		Assert.Equal(held + 1, GS.Player.GetItemsCount("C00001"));
		Assert.False(Dialog());
		// The statistics server hears of it at its game (silver) price.
		Assert.True(EngineLoop.RunUntil(() => { lock (mGame.Server.SyncRoot) return mGame.Server.Requests.Skip(sent).Any(r => r.Contains("cmd=purchases&product_id=C00001&game_money=500&real_money=0&")); }, 300));
		CloseStore(store);
		AssertNoNewExceptions();
	}

	[Fact]
	public void StuffPageSellsAPortalStoneForGoldAndSavesIt()
	{
		// Two real gold and nothing else, so ending at zero gold shows the stone cost exactly 2.
		SetMoney(2, 0, 0);
		int held = PlayerStuffAPI.getItemCount("S00002710");
		MStore store = OpenStore();
		store.stuffTab.Press();
		StuffView view = store.stuffTab.panel.GetComponentsInChildren<StuffView>().First(v => v.stuffId == "S00002710");

		view.buyStuffButton.Press();
		Dialog().positiveButton.Press();
		EngineLoop.RunFrames(2);

		Assert.Equal(0, Money.TotalGold);
		Assert.Equal(held + 1, PlayerStuffAPI.getItemCount("S00002710"));
		// The purchase must also be written to PlayerPrefs under MC_STUFF_OBJECTS, not just held
		// in memory.
		Assert.Contains("S00002710", PlayerPrefs.GetString("MC_STUFF_OBJECTS"));
		CloseStore(store);
		AssertNoNewExceptions();
	}

	[Fact]
	public void GoldPurchaseSpendsRealGoldFirstAndAddsTheChest()
	{
		// With 15 real and 10 false gold, the 20-gold chest leaves 0 real and 5 false: all 15 real
		// gold is spent before 5 false.
		SetMoney(15, 10, 0);
		int chests = PlayerChestAPI.getItemCount("chest_2");
		MStore store = OpenStore();
		MStoreChestView view = PageOf<MStoreChestTab>(store.chestTab).v01;
		Assert.Equal(Localizator.getText("chest2_name"), view.productName.Text);

		BuyButtonOf(view).Press();
		Dialog().positiveButton.Press();

		Assert.Equal(0, Money.getRealGold());
		Assert.Equal(5, Money.getFalseGold());
		Assert.Equal(chests + 1, PlayerChestAPI.getItemCount("chest_2"));
		CloseStore(store);
		AssertNoNewExceptions();
	}

	[Fact]
	public void WeaponsAreSoldInDiscountedPacksAndACancelledBuyTakesNothing()
	{
		SetMoney(0, 0, 5000);
		int held = GS.Player.GetItemsCount("W0001");
		MStore store = OpenStore();
		StoreWeaponsTab tab = PageOf<StoreWeaponsTab>(store.weaponsTab);
		// The buttons show pack prices; v00 at 4500 adds 10 W0001, so 5000 silver drops to 500.
		Assert.Equal("4500", BuyButtonOf(tab.v00).Text);
		Assert.Equal("37500", BuyButtonOf(tab.v10).Text);

		BuyButtonOf(tab.v00).Press();
		// The negative button must leave the 5000 silver untouched.
		Dialog().negativeButton.Press();
		Assert.Equal(5000, Money.TotalSilver);

		BuyButtonOf(tab.v00).Press();
		Dialog().positiveButton.Press();
		Assert.Equal(500, Money.TotalSilver);
		Assert.Equal(held + 10, GS.Player.GetItemsCount("W0001"));
		CloseStore(store);
		AssertNoNewExceptions();
	}

	[Fact]
	public void TooLittleGoldClosesTheStoreAndOpensTheBank()
	{
		// Two false gold is below the bonus price, so the buy button yields the not-enough-gold
		// dialog instead of a confirmation.
		SetMoney(0, 2, 0);
		int held = GS.Player.GetItemsCount("B00002");
		MStore store = OpenStore();
		MStoreBonusView view = PageOf<MStoreBonusTab>(store.bonusesTab).v01;

		BuyButtonOf(view).Press();
		Assert.Equal(Localizator.getText("NotEnoughGoldText"), Dialog().dialogMessageText.Text);
		// Accepting that dialog closes the store and opens the bank, which the asserts and
		// CloseBank check.
		Dialog().positiveButton.Press();
		EngineLoop.RunSeconds(1);

		Assert.False(StoreInventoryController.Instance.IsVisible);
		Assert.Equal(2, Money.TotalGold);
		Assert.Equal(held, GS.Player.GetItemsCount("B00002"));
		CloseBank(Object.FindObjectOfType<BankPanel>());
		AssertNoNewExceptions();
	}

	[Fact]
	public void TabSwitchShowsOnlyTheChosenPage()
	{
		MStore store = OpenStore();
		// The energy tab is the page shown when the store opens.
		Assert.True(store.energyTab.Value);
		Assert.True(store.energyTab.panel.gameObject.activeSelf);

		PageOf<MStoreToolTab>(store.toolsTab);
		Assert.True(store.toolsTab.Value);
		Assert.False(store.energyTab.Value);
		Assert.True(store.toolsTab.panel.gameObject.activeSelf);
		Assert.False(store.energyTab.panel.gameObject.activeSelf);
		CloseStore(store);
	}

	[Fact]
	public void BankCreditsGoldOnlyOnAPaidAnswer()
	{
		SetMoney(0, 0, 0);
		BankPanel bank = OpenBank();
		// The second bank view offers a 35-gold pack.
		Assert.Equal("35", bank.mBankViews[1].countText.Text);

		bank.mBankViews[1].buyButton.Press();
		// Without a paid answer the press credits nothing.
		Assert.Equal(0, Money.TotalGold);
		try
		{
			// TestAnswerPaid is static, so it is reset in finally; if left on after a failing
			// press, later purchases would be answered as paid.
			Soomla.Store.StoreInventory.TestAnswerPaid = true;
			bank.mBankViews[1].buyButton.Press();
		}
		finally
		{
			Soomla.Store.StoreInventory.TestAnswerPaid = false;
		}
		// The 35 gold arrives as real gold.
		Assert.Equal(35, Money.getRealGold());
		CloseBank(bank);
		AssertNoNewExceptions();
	}

	[Fact]
	public void SaleWindowAtLevelThreeCreditsADealOnlyOnAPaidAnswer()
	{
		// Clearing this pref and starting from level 2 makes the level-3 sale window appear even
		// if an earlier test already saw it.
		PlayerPrefs.SetInt("SALE_WINDOW_SHOWED3", 0);
		GS.Player.SetLevel(2);
		SaleWindow sale = LevelUpTo(3);
		DealProductView deal = sale.productViews[2];
		Assert.Equal("5", deal.goldCountText.Text);
		// Money is zeroed only after the window is open, so any reward from the level-up does not
		// count.
		SetMoney(0, 0, 0);
		int tools = GS.Player.GetItemsCount("T0001");

		deal.buyButton.Press();
		Assert.Equal(0, Money.TotalGold);
		try
		{
			Soomla.Store.StoreInventory.TestAnswerPaid = true;
			deal.buyButton.Press();
		}
		finally
		{
			Soomla.Store.StoreInventory.TestAnswerPaid = false;
		}
		Assert.Equal(5, Money.getRealGold());
		// The paid deal grants 5 real gold and 3 T0001 tools.
		Assert.Equal(tools + 3, GS.Player.GetItemsCount("T0001"));
		sale.closeButton.Press();
		EngineLoop.RunSeconds(1);
		Assert.False(sale);
		AssertNoNewExceptions();
	}

	[Fact]
	public void StockOfferGetNowOpensTheBankWithTheOfferShown()
	{
		// The pref's value is saved and put back in finally so the change does not leak into other
		// tests.
		int actionBank = PlayerPrefs.GetInt("PLAYER_ACTION_BANK", 0);
		try
		{
			PlayerPrefs.SetInt("PLAYER_ACTION_BANK", 1);
			// Skipped when an earlier test already raised the level; a sale window from the
			// level-up is closed so it does not cover the stock dialog.
			if (GS.Player.GetLevel() < 3)
			{
				SaleWindow sale = LevelUpTo(3);
				if (sale) { sale.closeButton.Press(); EngineLoop.RunSeconds(1); }
			}
			BankStockController.GetSingleton().ReadInfoAsync(true);
			// RunUntil returns false if the dialog has not appeared within its limit of 600.
			Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<StockInfoViewDialog>(), 600));
			Object.FindObjectOfType<StockInfoViewDialog>().getNowButton.Press();
			EngineLoop.RunSeconds(1);

			BankPanel bank = Object.FindObjectOfType<BankPanel>();
			StockBankView view = bank.GetComponentInChildren<StockBankView>();
			Assert.Equal("Bonus offers on purchases", view.descriptionText.Text);
			// The hours need at least two digits, minutes and seconds exactly two.
			Assert.Matches("^[0-9]{2,}$", view.hourText.Text);
			Assert.Matches("^[0-9]{2}$", view.minutesText.Text);
			Assert.Matches("^[0-9]{2}$", view.secondsText.Text);
			CloseBank(bank);
		}
		finally
		{
			PlayerPrefs.SetInt("PLAYER_ACTION_BANK", actionBank);
		}
		// SetupFreeButton, the bank's next step after the stock view, ran: its OnEnable raised nothing.
		AssertNoNewExceptions();
	}

	[Fact]
	public void ActionBankButtonOpensItsWindowWhichOpensTheBank()
	{
		// After a room, a player of 20 experience or more keeps the button, hidden while the action bank is off...
		int actionBank = PlayerPrefs.GetInt("PLAYER_ACTION_BANK", 0), exp = GS.Player.GetExp();
		PlayerPrefs.SetInt("PLAYER_ACTION_BANK", 1);
		GS.Player.SetExp(Mathf.Max(exp, 20));
		RoomJobsTests.EnterRoom("r1");
		RoomJobsTests.QuitRoom();
		// The pref is reset before looking at the button, so the button exists but its start
		// button is hidden.
		PlayerPrefs.SetInt("PLAYER_ACTION_BANK", actionBank);
		ActionBankButton button = Object.FindObjectOfType<ActionBankButton>();
		Assert.False(button.startbutton.gameObject.activeSelf);
		// The test activates the hidden button itself to check that pressing it still works.
		button.startbutton.gameObject.SetActive(true);
		button.startbutton.Press();
		EngineLoop.RunFrames(2);
		ActionBankWindow window = Object.FindObjectOfType<ActionBankWindow>();
		window.startbutton.Press();
		EngineLoop.RunSeconds(1);
		// The action bank window's start button opens the bank, which is closed before the window.
		CloseBank(Object.FindObjectOfType<BankPanel>());
		window.closeButton.Press();
		EngineLoop.RunFrames(2);
		Assert.False(window);
		// ...and one below 20 loses it.
		GS.Player.SetExp(19);
		RoomJobsTests.EnterRoom("r1");
		RoomJobsTests.QuitRoom();
		// Experience is restored before the asserts so other tests get the original value.
		GS.Player.SetExp(exp);
		Assert.False(Object.FindObjectOfType<ActionBankButton>());
		Assert.False(GameObject.Find("ActionBankStartButton"));
		AssertNoNewExceptions();
	}

	[Fact]
	public void EggsBuyAChestAndTooFewEggsBuyNothing()
	{
		StockSearchItemsController eggs = Singleton<StockSearchItemsController>.GetSingleton();
		// Tops the egg count up to 10 from whatever earlier tests left.
		eggs.AddStockItem(10 - eggs.playerStockItemsCount);
		int chests = PlayerChestAPI.getItemCount("chest_1");
		StockSearchItemIconTap icon = Object.FindObjectOfType<StockSearchItemIconTap>();
		// nextHit makes the tap resolve onto the egg icon; it is cleared straight after so later
		// taps are not redirected.
		Physics.nextHit = icon.transform;
		icon.GetComponent<TapReceiver>().Click(Vector2.zero);
		Physics.nextHit = null;
		EngineLoop.RunSeconds(1);
		StockSearchItemWindow window = Object.FindObjectOfType<StockSearchItemWindow>();

		StockSearchItemBuyChest[] offers = window.GetComponentsInChildren<StockSearchItemBuyChest>();
		// The second offer costs more than 10 eggs, so pressing it shows no dialog; the first
		// costs all 10.
		offers[1].buyBtn.Press();
		Assert.False(Dialog());
		offers[0].buyBtn.Press();
		Dialog().positiveButton.Press();
		EngineLoop.RunSeconds(1.5f);

		Assert.Equal(0, eggs.playerStockItemsCount);
		// The default of -1 makes the check fail if the count was never saved.
		Assert.Equal(0, PlayerPrefs.GetInt("PLAYER_EGGS_COUNT", -1));
		Assert.Equal(chests + 1, PlayerChestAPI.getItemCount("chest_1"));
		window.closeBtnBig.Press();
		EngineLoop.RunSeconds(1);
		Assert.False(window);
		AssertNoNewExceptions();
	}

	[Fact]
	public void InventoryEnergyItemAddsItsValueToEnergy()
	{
		GS.Player.AddInventoryItem("C00001");
		int held = GS.Player.GetItemsCount("C00001");
		// Energy is drained to zero by adding the negative of its current value.
		GS.Player.AddEnergy(-GS.Player.GetEnergy());
		MInventory inventory = OpenInventory();
		InventoryEnergyView view = inventory.energyTab.panel.GetComponent<InventoryEnergyTab>().ViewArray
			.First(v => v.objectInfo != null && v.objectInfo.PrefabId == "C00001");
		Play.Tap(view);
		Assert.Equal("Restores 10 energy.", Object.FindObjectOfType<HintWindow>().descriptionText.Text);

		// At the cap the bottle is not spent.
		GS.Player.AddEnergy(GS.Player.GetMaxEnergy());
		// At maximum energy the use press must leave the count unchanged.
		view.useButtonInstance.GetComponent<UIButton>().Press();
		Assert.Equal(held, GS.Player.GetItemsCount("C00001"));
		GS.Player.AddEnergy(-GS.Player.GetEnergy());
		view.useButtonInstance.GetComponent<UIButton>().Press();
		// From zero energy one bottle gives exactly 10.
		Assert.Equal(10, GS.Player.GetEnergy());
		Assert.Equal(held - 1, GS.Player.GetItemsCount("C00001"));
		CloseInventory(inventory);
		AssertNoNewExceptions();
	}

	[Fact]
	public void BonusActivatedInTheInventoryCountsDownAndEnds()
	{
		GS.Player.AddInventoryItem("B00004");
		MInventory inventory = OpenInventory();
		InventoryBonusView view = PageOf<InventoryBonusesTab>(inventory.bonusesTab).ViewArray
			.First(v => v.objectInfo != null && v.objectInfo.PrefabId == "B00004");

		view.useButtonInstance.GetComponent<UIButton>().Press();
		DBBonus bonus = PlayerBonusAPI.getActiveBonus("B00004");
		int left = bonus.remainder;
		// The countdown follows wall-clock time, so the test sleeps a real 1.1 seconds before
		// running a frame.
		System.Threading.Thread.Sleep(1100);
		EngineLoop.RunFrames(1);
		Assert.True(bonus.remainder < left);
		GameObject icon = bonus.activeBonusInstance;
		Assert.True(icon);

		// At its end the bonus is dropped with its icon (so it adds no silver to other tests).
		bonus.remainder = 1;
		System.Threading.Thread.Sleep(1100);
		EngineLoop.RunFrames(1);
		Assert.False(PlayerBonusAPI.hasActiveBonus("B00004"));
		Assert.False(icon);
		CloseInventory(inventory);
		AssertNoNewExceptions();
	}

	[Fact]
	public void EmptyInventoryTabsTurnTheirPagesWithoutError()
	{
		// The live lists are saved and swapped for empty ones; finally restores them even when an
		// assertion fails.
		var items = GS.Player.InventoryItems;
		var chests = PlayerChestAPI.getItems();
		var stuff = PlayerStuffAPI.getItems();
		GS.Player.InventoryItems = new System.Collections.Generic.List<InventoryItem>();
		GS.Player.getChestItemManager().setItems(new System.Collections.Generic.List<Framework.PlayerChestItem>());
		GS.Player.getStuffItemManager().setItems(new System.Collections.Generic.List<Framework.PlayerStuffItem>());
		try
		{
			MInventory inventory = OpenInventory();
			// Turning pages on empty tabs must not log exceptions; AssertNoNewExceptions at the
			// end checks that.
			PageOf<InventoryBonusesTab>(inventory.bonusesTab).nextButton.Press();
			PageOf<InventoryEnergyTab>(inventory.energyTab).nextButton.Press();
			PageOf<InventoryItemsTab>(inventory.toolsTab).prevButton.Press();
			PageOf<InventoryChestTab>(inventory.chestTab).prev.Press();
			PageOf<InventoryStuffPanel>(inventory.stuffTab).prev.Press();
			CloseInventory(inventory);

			// The page the '<' left is the one shown once a chest and a stuff item are owned.
			PlayerChestAPI.addItem("chest_1", 1);
			PlayerStuffAPI.addItem("S00002710", 1);
			inventory = OpenInventory();
			// After the chests tab's and stuff tab's prev presses on empty pages, the first view
			// still shows the newly owned item.
			Assert.NotNull(PageOf<InventoryChestTab>(inventory.chestTab).views[0].data);
			Assert.NotEqual(string.Empty, PageOf<InventoryStuffPanel>(inventory.stuffTab).views[0].nameText.Text);
			CloseInventory(inventory);
		}
		finally
		{
			GS.Player.InventoryItems = items;
			GS.Player.getChestItemManager().setItems(chests);
			GS.Player.getStuffItemManager().setItems(stuff);
		}
		AssertNoNewExceptions();
	}

	[Fact]
	public void ChestOpenedInTheInventoryGivesItsDrop()
	{
		PlayerChestAPI.addItem("chest_1", 1);
		int chests = PlayerChestAPI.getItemCount("chest_1");
		// Total held counts across inventory items and stuff items; opening the chest must raise
		// it.
		int items = GS.Player.InventoryItems.Sum(i => i.Count) + GS.Player.getStuffItemManager().getItems().Sum(i => i.getCount());
		MInventory inventory = OpenInventory();
		InventoryChestView view = PageOf<InventoryChestTab>(inventory.chestTab).views[0];

		view.useButtonInstance.GetComponent<UIButton>().Press();
		ChestDropWindow window = Object.FindObjectOfType<ChestDropWindow>();
		// Opening the chest fills the drop window's list and removes one chest.
		Assert.True(window.dropList.Count > 0);
		Assert.Equal(chests - 1, PlayerChestAPI.getItemCount("chest_1"));
		Assert.True(GS.Player.InventoryItems.Sum(i => i.Count) + GS.Player.getStuffItemManager().getItems().Sum(i => i.getCount()) > items);
		window.okButton.Press();
		EngineLoop.RunSeconds(1);
		Assert.False(window);
		CloseInventory(inventory);
		AssertNoNewExceptions();
	}

	[Fact]
	public void SearchToolStoreSellsAToolForSilver()
	{
		// 300 silver is exactly the tool's price, so silver ends at zero.
		SetMoney(0, 0, 300);
		int held = GS.Player.GetItemsCount("T0001");
		StoreInventoryController.Instance.ShowToolSearchPanel();
		EngineLoop.RunSeconds(1);
		StoreSearchToolPanel panel = Object.FindObjectOfType<StoreSearchToolPanel>();
		Assert.Equal(Localizator.getText("T0001_name"), panel.m_s00.toolName.Text);

		BuyButtonOf(panel.m_s00).Press();
		Dialog().positiveButton.Press();
		Assert.Equal(0, Money.TotalSilver);
		Assert.Equal(held + 1, GS.Player.GetItemsCount("T0001"));
		panel.closeButton.Press();
		EngineLoop.RunSeconds(1);
		Assert.False(panel);
		// Closing the panel must leave U.WindowStackIsEmpty true.
		Assert.True(U.WindowStackIsEmpty);
		AssertNoNewExceptions();
	}
}

/*
 * Tests that drive the running game through its UI and singletons against the fixture's local HTTP
 * server, checking both what the game shows and what the server has recorded. A fresh instance is
 * built for each test: the constructor skips the tutorial, dismisses open dialogs, waits for the
 * player's small id and notes the engine's exception count. Tests other than the statistics one
 * compare that count again at their end, so an error logged in any frame fails them. Helpers post
 * players straight to the server, snapshot its gift table and open or close the social window with
 * simulated taps. Game and server state is shared through the fixture, so tests add friends only
 * when missing and restore the prefs and server times they change.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Xunit;

/// <summary>Friends, wish list, gifts, statistics, stock offers and sharing, through the server stand-in.</summary>
[Collection("Game")]
public class ServerJobsTests
{
	readonly GameFixture mGame;
	/// <summary>
	/// Baseline of logged engine exceptions after setup; a test that ends with a higher count had
	/// an error somewhere in its frames.
	/// </summary>
	readonly int mExceptions;

	public ServerJobsTests(GameFixture game)
	{
		mGame = game;
		mGame.SkipTutorial();
		// The review prompt of the start (ReviewController) waits for an answer; these jobs need no open dialog.
		foreach (UniversalDialog prompt in Object.FindObjectsOfType<UniversalDialog>()) prompt.negativeButton.Press();
		// Gives the pressed prompts a few frames to close before the wait below.
		EngineLoop.RunFrames(5);
		// Many tests send or compare the small id, so setup waits until the game has one, with a
		// limit of 300.
		Assert.True(EngineLoop.RunUntil(() => LocalSaver.GetPlayerSmallId() != string.Empty, 300));
		mExceptions = EngineLoop.Exceptions.Count;
	}

	/// <summary>Another player on the server, made as the game makes one (set_player).</summary>
	void AddServerPlayer(string smallId, string name)
	{
		// Blocks on the post with .Result and asserts a success status, so the player exists on
		// the server before the test goes on.
		using (HttpClient client = new HttpClient())
		{
			var form = new FormUrlEncodedContent(new Dictionary<string, string> {
				{ "action", "set_player" }, { "db_id", "db-" + smallId }, { "small_id", smallId }, { "name", name }, { "level", "7" } });
			Assert.True(client.PostAsync(mGame.ServerUrl + "games/test_db/DbHandler.php", form).Result.IsSuccessStatusCode);
		}
	}

	List<string> ServerGiftsFor(string smallId)
	{
		// Returns the gift values keyed by the given small id, duplicates kept, copied to a list
		// under SyncRoot so callers can count them after the lock is released.
		lock (mGame.Server.SyncRoot) return mGame.Server.Gifts.Where(g => g.Key == smallId).Select(g => g.Value).ToList();
	}

	static SocialWindowController OpenSocialWindow()
	{
		Component button = GameObject.Find("SocialButton").transform;
		// The tap's hit test is pointed at the button, then cleared so later taps are not routed
		// to it.
		Physics.nextHit = button.transform;
		button.GetComponent<TapReceiver>().Click(Vector2.zero);
		Physics.nextHit = null;
		Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<SocialWindowController>(), 300));
		// A WaitTexture shows while the window loads; after 3.5 seconds it must be gone, so the
		// returned window is ready.
		Assert.True(Object.FindObjectOfType<WaitTexture>());
		EngineLoop.RunSeconds(3.5f);
		Assert.False(Object.FindObjectOfType<WaitTexture>());
		return Object.FindObjectOfType<SocialWindowController>();
	}

	static void Close(SocialWindowController window)
	{
		window.closeBtn.Press();
		Assert.True(EngineLoop.RunUntil(() => !Object.FindObjectOfType<SocialWindowController>(), 60));
	}

	static void TypeAndAdd(AddFriend panel, string code)
	{
		panel.TextCodeFriend.Text = code;
		panel.addFriendBtn.Press();
		// Waits until the add request ends (SpamFlag cleared) or an info window reports a failure,
		// with a limit of 600.
		Assert.True(EngineLoop.RunUntil(() => !panel.SpamFlag || Object.FindObjectOfType<TextInfoWindow>(), 600));
	}

	[Fact]
	public void FriendAddedBySmallIdIsListedAndSaved()
	{
		AddServerPlayer("FRNDABCD", "Anna");
		SocialWindowController window = OpenSocialWindow();
		int listed = window.friendListPanel.friendScroll.Count;

		// The code is typed in lower case and still matches the stored "FRNDABCD", so the lookup
		// must not depend on case.
		TypeAndAdd(window.addFriendPanel, "frndabcd");

		Assert.True(GS.Player.ContainsFriend("FRNDABCD"));
		Assert.Equal(listed + 1, window.friendListPanel.friendScroll.Count);
		Assert.Contains(Object.FindObjectsOfType<FriendInit>(), f => f.name == "FRNDABCD" && f.friendName.Text == "Anna");
		Close(window);
		// The friend list reaches PlayerPrefs by the time the window has closed.
		Assert.Contains("FRNDABCD", PlayerPrefs.GetString("PLAYER_FRIENDS_LIST_KEY"));
		// The server must also hold a player entry whose small_id is the local player's.
		lock (mGame.Server.SyncRoot) Assert.Contains(mGame.Server.Players.Values, p => p["small_id"] == LocalSaver.GetPlayerSmallId());
		Assert.Equal(mExceptions, EngineLoop.Exceptions.Count);
	}

	[Fact]
	public void AddFriendRefusesAnUnknownCodeAndTheOwnCodeAndAGoneFriendIsNotListed()
	{
		// A friend the server no longer knows is left out, not shown as the friend read before it.
		GS.Player.AddFriend("GONEFRND");
		SocialWindowController window = OpenSocialWindow();
		// Friend rows are named by small id; no "GONEFRND" row and no repeated name means the
		// unknown friend was skipped rather than filled with the previous friend's data.
		string[] listed = Object.FindObjectsOfType<FriendInit>().Select(f => f.name).ToArray();
		Assert.DoesNotContain("GONEFRND", listed);
		Assert.Equal(listed.Distinct().Count(), listed.Length);
		// Removed again so the count below covers only friends the server knows.
		GS.Player.RemoveFriend("GONEFRND");
		int friends = GS.Player.FriendsList.Count;

		// Both an unknown code and the player's own code must fail with the same
		// static_incorrect_code text and leave SpamFlag cleared for the next try.
		foreach (string code in new[] { "NOSUCHID", LocalSaver.GetPlayerSmallId() })
		{
			TypeAndAdd(window.addFriendPanel, code);
			TextInfoWindow fail = Object.FindObjectOfType<TextInfoWindow>();
			Assert.Equal(Localizator.getText("static_incorrect_code"), fail.sText.Text);
			fail.closeButton.Press();
			Assert.True(EngineLoop.RunUntil(() => !Object.FindObjectOfType<TextInfoWindow>(), 120));
			Assert.False(window.addFriendPanel.SpamFlag);
		}

		// Neither refused code changed the friend list.
		Assert.Equal(friends, GS.Player.FriendsList.Count);
		Close(window);
		Assert.Equal(mExceptions, EngineLoop.Exceptions.Count);
	}

	[Fact]
	public void WishesPressedInTheCollectionsReachTheServerAndAFriendsWishesShowInTheFriendWindow()
	{
		// Empties the wish list one removal per frame, so the presses below start from no wishes.
		foreach (string wish in GS.Player.WishList.ToList()) { GS.Player.RemoveWish(wish); EngineLoop.RunFrames(1); }
		GameObject.Find("CollectionsButton").GetComponent<UIButton>().Press();
		EngineLoop.RunFrames(3);
		CollectionsPanel panel = Object.FindObjectOfType<CollectionsPanel>();
		// Six wish buttons, one a frame as taps come: the list keeps five, each press sends the whole list.
		CollectableObject[] cells = panel.GetComponentsInChildren<CollectableObject>().Where(c => c.GetObjectInfo() != null).Take(6).ToArray();
		foreach (CollectableObject cell in cells) { cell.wishlistButton.Press(); EngineLoop.RunFrames(1); }
		// Of six presses only the first five are kept: cells A to F give the list A to E, and the
		// server must end with "A,B,C,D,E".
		string[] wishes = cells.Take(5).Select(c => c.GetObjectInfo().PrefabId).ToArray();
		Assert.Equal(wishes, GS.Player.WishList);
		// Every wish slot in the collections panel shows an image.
		Assert.All(panel.GetComponentInChildren<WishlistArea>().wishViews, v => Assert.True(v.wishImage));
		string sent = string.Join(",", wishes);
		Assert.True(EngineLoop.RunUntil(() => { lock (mGame.Server.SyncRoot) return mGame.Server.Wishes.TryGetValue(LocalSaver.GetPlayerSmallId(), out string w) && w == sent; }, 300));
		panel.closeButton.Press();
		EngineLoop.RunFrames(5);

		// A friend's row in the social window opens the friend's window with the wishes the server holds for the friend.
		AddServerPlayer("WISHFRND", "Clara");
		// The friend's wishes are set on the server directly, as a comma-joined string.
		lock (mGame.Server.SyncRoot) mGame.Server.Wishes["WISHFRND"] = "CL00003,CL00004";
		if (!GS.Player.ContainsFriend("WISHFRND")) GS.Player.AddFriend("WISHFRND");
		SocialWindowController window = OpenSocialWindow();
		Object.FindObjectsOfType<FriendInit>().First(f => f.name == "WISHFRND").showFriendBtn.Press();
		Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<FriendDataWindow>(), 300));
		FriendDataWindow friend = Object.FindObjectOfType<FriendDataWindow>();
		Assert.Equal("Clara", friend.friendName.Text);
		// The friend window has five slots; the two server wishes fill the first two and the rest
		// hold empty ids.
		Assert.Equal(new[] { "CL00003", "CL00004", "", "", "" }, friend.friendWishes.wishesInfo.Select(w => w.itemId));
		// The wish images of the filled slots sit under the friend window's own root.
		Assert.All(friend.friendWishes.wishesInfo.Take(2), w => Assert.Same(friend.transform, w.itemImage.transform.root));
		// The second slot starts with the localized "you have" text.
		Assert.StartsWith(Localizator.getText("static_you_have_text"), friend.friendWishes.wishesInfo[1].youHaveText.Text);
		friend.closeBtn.Press();
		EngineLoop.RunFrames(2);
		Close(window);
		foreach (string wish in wishes) { GS.Player.RemoveWish(wish); EngineLoop.RunFrames(1); }
		EngineLoop.RunFrames(10);
		Assert.Equal(mExceptions, EngineLoop.Exceptions.Count);
	}

	[Fact]
	public void GiftSentToAFriendAndAGiftReceivedAfterTheDailyBonusReachTheInventory()
	{
		AddServerPlayer("GIFTFRND", "Boris");
		if (!GS.Player.ContainsFriend("GIFTFRND")) GS.Player.AddFriend("GIFTFRND");
		// Any collection cell with an item and a game prefab will do; one copy is added so the
		// player surely owns the item being sent.
		CollectableObject cell = Object.FindObjectsOfType<CollectableObject>().First(c => c.GetObjectInfo() != null && c.GetObjectInfo().GetGamePrefab());
		string item = cell.GetObjectInfo().PrefabId;
		GS.Player.AddInventoryItem(item);
		int owned = GS.Player.GetItemsCount(item);

		// Sent: the collection cell's gift button, the friend's row, yes in the dialog.
		cell.giftButton.Press();
		Assert.True(EngineLoop.RunUntil(() => Object.FindObjectsOfType<FriendReceiver>().Any(r => r.name == "GIFTFRND"), 600));
		Object.FindObjectsOfType<FriendReceiver>().First(r => r.name == "GIFTFRND").receiverItem.Press();
		Object.FindObjectOfType<UniversalDialog>().positiveButton.Press();
		// The gift reaches the server under the friend's small id, and sending costs one copy.
		Assert.True(EngineLoop.RunUntil(() => ServerGiftsFor("GIFTFRND").Contains(item), 300));
		EngineLoop.RunFrames(5);
		Assert.Equal(owned - 1, GS.Player.GetItemsCount(item));
		Object.FindObjectOfType<SendItemWindow>().closeButton.Press();
		// The gift flow is finished only when the send window and every modal dialog are gone.
		Assert.True(EngineLoop.RunUntil(() => !Object.FindObjectOfType<SendItemWindow>() && !Utility.ExistModalDialog, 120));

		// Received: a friend's gift read after the daily bonus step (GS.WhenDailyBonusHided) shows a gift dialog.
		string mine = LocalSaver.GetPlayerSmallId();
		// The player sends a gift to their own small id, so getGifts below has exactly one gift to
		// read.
		DbHandler.GetSingleton().setGift(mine, "W0002");
		Assert.True(EngineLoop.RunUntil(() => ServerGiftsFor(mine).Count == 1, 300));
		int before = GS.Player.GetItemsCount("W0002");
		DbHandler.GetSingleton().getGifts(mine);
		Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<NotifyGiftDialog>(), 300));
		// Reading the gift shows the dialog and removes the gift from the server; the item is
		// counted only after OK and a few seconds.
		Assert.True(EngineLoop.RunUntil(() => ServerGiftsFor(mine).Count == 0, 300));
		Object.FindObjectOfType<NotifyGiftDialog>().okButton.Press();
		EngineLoop.RunSeconds(3);
		Assert.Equal(before + 1, GS.Player.GetItemsCount("W0002"));
		Assert.False(Utility.ExistModalDialog);
		Assert.Equal(mExceptions, EngineLoop.Exceptions.Count);
	}

	[Fact]
	public void GiftsTakenInTheSocialWindowReachTheInventoryOnce()
	{
		string mine = LocalSaver.GetPlayerSmallId();
		DbHandler.GetSingleton().setGift(mine, "CL00008");
		// Two identical gifts are both kept on the server and both listed in the gifts panel.
		DbHandler.GetSingleton().setGift(mine, "CL00008");
		Assert.True(EngineLoop.RunUntil(() => ServerGiftsFor(mine).Count == 2, 300));
		SocialWindowController window = OpenSocialWindow();
		Assert.Equal(2, window.giftsPanel.GiftsScrollList.Count);
		int before = GS.Player.GetItemsCount("CL00008");

		window.giftsPanel.takeBtn.Press();
		Assert.True(EngineLoop.RunUntil(() => ServerGiftsFor(mine).Count == 0, 300));
		EngineLoop.RunFrames(5);
		// One press of take collects both gifts, so the count rises by 2.
		Assert.Equal(before + 2, GS.Player.GetItemsCount("CL00008"));

		// Nothing is left to take a second time.
		window.giftsPanel.takeBtn.Press();
		EngineLoop.RunSeconds(2);
		Assert.Equal(before + 2, GS.Player.GetItemsCount("CL00008"));
		Assert.Equal(Localizator.getText("Social_give_false_text"), window.giftsPanel.titleText.Text);
		Close(window);
		Assert.Equal(mExceptions, EngineLoop.Exceptions.Count);
	}

	[Fact]
	public void AGiftOfAnItemNotHeldIsSavedWhenTaken()
	{
		string mine = LocalSaver.GetPlayerSmallId();
		// Every CL00007 entry is removed and saved, so the gift must add a new inventory entry
		// rather than raise a count.
		GS.Player.InventoryItems.RemoveAll(i => i.PrefabId == "CL00007");
		LocalSaver.save();
		DbHandler.GetSingleton().setGift(mine, "CL00007");
		Assert.True(EngineLoop.RunUntil(() => ServerGiftsFor(mine).Count == 1, 300));
		SocialWindowController window = OpenSocialWindow();
		window.giftsPanel.takeBtn.Press();
		Assert.True(EngineLoop.RunUntil(() => ServerGiftsFor(mine).Count == 0, 300));
		EngineLoop.RunFrames(5);
		// The new entry must reach the saved inventory string.
		Assert.Contains("CL00007", PlayerPrefs.GetString("MC_PLAYER_INVENTORY"));
		Close(window);
		Assert.Equal(mExceptions, EngineLoop.Exceptions.Count);
	}

	[Fact]
	public void RoomResultAndPurchaseSendTheirStatisticsWhileTheOldLogStaysOff()
	{
		// Baseline request count; only requests after it are checked.
		int sent = mGame.Server.Requests.Count;
		RoomResultInfo result = new RoomResultInfo();
		result.roomName = "r1";
		result.resultState = RoomResultState.Success;
		result.remainSeconds = 42.5f;
		StatisticController.Instance.EndGameRequest(result);
		StatisticController.Instance.PurchaseRequest("T0001", 300, 0, new int[] { 0, 0, 300, 0, 0 });
		// GS's own log (save_mc.php) is switched off in GS.Init.
		Singleton<GS>.GetSingleton().SendStatisticInfo("search_room_r1");

		// Waits for the two statistics requests, then runs extra frames so a save_mc.php request,
		// if one were sent, would also be recorded.
		Assert.True(EngineLoop.RunUntil(() => mGame.Server.Requests.Count >= sent + 2, 300));
		EngineLoop.RunFrames(10);
		List<string> requests;
		lock (mGame.Server.SyncRoot) requests = mGame.Server.Requests.Skip(sent).ToList();
		// remainSeconds 42.5 appears as over_time=42, and the Success state gives is_complete=1.
		Assert.Contains(requests, r => r.Contains("save_info.php?cmd=end_game&loc_id=r1&over_time=42&is_complete=1&user_id=" + GS.UDID));
		// The purchase sends product id, game money and real money; the per-currency array is not
		// in the checked text.
		Assert.Contains(requests, r => r.Contains("save_info.php?cmd=purchases&product_id=T0001&game_money=300&real_money=0&user_id=" + GS.UDID));
		Assert.DoesNotContain(requests, r => r.Contains("save_mc.php"));
	}

	[Fact]
	public void StockOfferIsReadAndShownFromLevelThreeAndGoneWhenItEnds()
	{
		// The prior bank action pref is restored in the finally block even if an assertion fails.
		int actionBank = PlayerPrefs.GetInt("PLAYER_ACTION_BANK", 0);
		try
		{
			PlayerPrefs.SetInt("PLAYER_ACTION_BANK", 1);
			// Adds a gold offer of count 10 when the server has none; offer_1 must read back as
			// 10.
			if (mGame.Server.Offers.Count == 0) mGame.Server.Offers.Add(new GameServer.StockOffer { Count = 10, Type = "gold" });
			// Offers are shown from level 3, so the level is raised if needed.
			if (GS.Player.GetLevel() < 3) GS.Player.SetLevel(3);
			EngineLoop.RunFrames(5);
			// Raising the level can open level-up windows; each is destroyed with its active
			// dialog so the offer dialog is the one found below.
			while (Object.FindObjectOfType<LevelUpWindow>()) { Object.Destroy(Object.FindObjectOfType<LevelUpWindow>().gameObject); Utility.DisableActiveDialog(); EngineLoop.RunFrames(1); }

			BankStockController.GetSingleton().ReadInfoAsync(true);
			Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<StockInfoViewDialog>(), 600));
			StockInfoViewDialog dialog = Object.FindObjectOfType<StockInfoViewDialog>();
			Assert.StartsWith("Bonus offers", dialog.descriptionText.Text);
			Assert.True(Object.FindObjectOfType<StockMapView>());
			// The active stock is the bonus kind with the description text "Bonus offers" and a
			// map view.
			Assert.Equal(BankStockController.StockType.Bonus, BankStockController.GetSingleton().GetActiveStockType());
			Assert.Equal(10, BankStockController.GetSingleton().getOffer("offer_1").getCount());
			dialog.closeButton.Press();
			EngineLoop.RunFrames(5);

			// The offer ends on the server: the map view goes.
			long end = mGame.Server.BonusStockTimeEnd;
			// With the bonus end time set to 1 the offer counts as over: the map view goes and the
			// action is no longer valid.
			mGame.Server.BonusStockTimeEnd = 1;
			BankStockController.GetSingleton().ReadInfoAsync(true);
			Assert.True(EngineLoop.RunUntil(() => !Object.FindObjectOfType<StockMapView>(), 600));
			Assert.False(BankStockController.GetSingleton().IsActionValid());
			mGame.Server.BonusStockTimeEnd = end;

			// A double money offer after the bonus one shows its own dialog and map view.
			long stockEnd = mGame.Server.StockTimeEnd;
			// The double money offer gets the bonus offer's saved end time, and both its dialog
			// and map view are the HD-named objects.
			mGame.Server.StockTimeEnd = end;
			BankStockController.GetSingleton().ReadInfoAsync(true);
			Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<StockInfoViewDialog>(), 600));
			Assert.Equal(BankStockController.StockType.DoubleMoney, BankStockController.GetSingleton().GetActiveStockType());
			Assert.StartsWith("StockInfoViewDialogHD(", Object.FindObjectOfType<StockInfoViewDialog>().name);
			Assert.StartsWith("StockMapViewHD(", Object.FindObjectOfType<StockMapView>().name);
			Object.FindObjectOfType<StockInfoViewDialog>().closeButton.Press();
			mGame.Server.StockTimeEnd = stockEnd;
			// Restoring the double money end time and reading with false brings the active stock
			// back to bonus.
			BankStockController.GetSingleton().ReadInfoAsync(false);
			Assert.True(EngineLoop.RunUntil(() => BankStockController.GetSingleton().GetActiveStockType() == BankStockController.StockType.Bonus, 600));
		}
		finally
		{
			PlayerPrefs.SetInt("PLAYER_ACTION_BANK", actionBank);
		}
		Assert.False(Object.FindObjectOfType<StockInfoViewDialog>());
		Assert.Equal(mExceptions, EngineLoop.Exceptions.Count);
	}

	[Fact]
	public void NameSetInTheSocialWindowShowsOnTheHud()
	{
		SocialWindowController window = OpenSocialWindow();
		// The tap's hit test is pointed at the name text so the click opens the name window, then
		// cleared.
		Physics.nextHit = window.playerPanel.nametext.transform;
		window.playerPanel.nametext.GetComponent<TapReceiver>().Click(Vector2.zero);
		Physics.nextHit = null;
		Assert.True(EngineLoop.RunUntil(() => Object.FindObjectOfType<SetNameWindow>(), 60));
		SetNameWindow nameWindow = Object.FindObjectOfType<SetNameWindow>();
		EngineLoop.RunFrames(2);
		nameWindow.NameText.Text = "Vera";
		// Closing the name window applies the typed name to the player and the HUD.
		nameWindow.closeBtn.Press();
		EngineLoop.RunFrames(2);

		Assert.Equal("Vera", GS.Player.getName());
		Assert.Equal("Vera", HUDv2.GetSingleton().playerNameText.GetComponent<SpriteText>().Text);
		Close(window);
		Assert.Equal(mExceptions, EngineLoop.Exceptions.Count);
	}

	[Fact]
	public void SharingTheCodeWithoutSignInPostsNothing()
	{
		SocialWindowController window = OpenSocialWindow();
		// The share panel shows the player's own small id.
		Assert.Equal(LocalSaver.GetPlayerSmallId(), window.sendCodePanel.myCode.Text);
		int sent = mGame.Server.Requests.Count;

		// Without sign-in the Facebook button leaves the player logged out, sets a session flag
		// and sends no request to the server.
		window.sendCodePanel.FacebookBtn.Press();
		EngineLoop.RunFrames(10);

		Assert.False(SoomlaSocialController.getInstance().isSoomlaLoggedIn());
		Assert.True(SoomlaSocialController.getInstance().isSoomlaSession);
		Assert.Equal(sent, mGame.Server.Requests.Count);
		Close(window);
		Assert.Equal(mExceptions, EngineLoop.Exceptions.Count);
	}
}

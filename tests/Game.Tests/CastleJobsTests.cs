using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The castle on the map: a tap on it opens the main window with the list of the rooms, whose icons
/// open the rooms' entry windows (the rooms not on the map, such as the Armory, are entered only from here).
/// </summary>
[Collection("Game")]
public class CastleJobsTests
{
	readonly GameFixture mGame;

	public CastleJobsTests(GameFixture game)
	{
		mGame = game;
		mGame.SkipTutorial();
	}

	/// <summary>A tap on the castle; the camera's ray hits the given object.</summary>
	static void TapCastle(Transform hit)
	{
		Physics.nextHit = hit;
		Find<CastleTap>().GetComponent<TapReceiver>().Click(Vector2.zero);
		Physics.nextHit = null;
		EngineLoop.RunFrames(2);
	}

	static bool Shown(MainWindow window)
	{
		return window.transform.localPosition == new Vector3(0f, 0f, -31f);
	}

	[Fact]
	public void TappingTheCastleListsTheRoomsAndAnIconOpensTheRoomsEntryWindow()
	{
		Assert.False(Utility.ExistActiveDialog);
		MainWindow window = Find<MainWindow>();
		Assert.False(Shown(window));
		TapCastle(Find<CastleTap>().transform);
		Assert.True(Shown(window) && Utility.ExistActiveDialog);

		// the new time's rooms, three a page, the last page filled with "coming soon"
		string[] listed = Enumerable.Range(0, window.roomScrollList.Count).Select(i => window.roomScrollList.GetItem(i).gameObject.GetComponent<RoomItemMainWindow>())
			.SelectMany(page => new[] { page.roomIcon1, page.roomIcon2, page.roomIcon3 }).Select(icon => icon.roomId).ToArray();
		Assert.Equal(new[] { "r1", "r2", "r3", "r4", "r5", "r6", "r7", "r8", "r9", "r17", "r18", "r19", "r20", "soon", "soon" }, listed);

		// the Armory asks for level 13: below the next level's room it opens locked, with nothing to buy
		Assert.True(GS.Player.GetLevel() < 11);
		RoomIcon armory = Object.FindObjectsOfType<RoomIcon>().Single(i => i.roomId == "r17");
		Assert.Equal(RoomIcon.LockState.Locked, armory.currentState);
		armory.iconButton.Press();
		Assert.True(EngineLoop.RunUntil(() => Find<EnterRoomWindow>(), 60));
		EngineLoop.RunFrames(30);
		EnterRoomWindow entry = Find<EnterRoomWindow>();
		Assert.Equal(armory.roomName, entry.roomName.Text);
		Assert.Contains(" 13 ", entry.roomDescription.Text);
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, entry.researchButton.controlState);

		// the entry window closes back to the main window, which closes back to the map
		entry.transform.Find("Exit").GetComponent<UIButton>().Press();
		Assert.True(EngineLoop.RunUntil(() => !Find<EnterRoomWindow>(), 60));
		Assert.True(Shown(window) && Utility.ExistActiveDialog);
		window.closeButton.Press();
		Assert.False(Shown(window) || Utility.ExistActiveDialog);
		Assert.Equal(GameMode.Common, Utility.gm);
	}

	[Fact]
	public void TheCastleOpensOnlyOnAHitOnItWithNoDialogOpen()
	{
		MainWindow window = Find<MainWindow>();
		TapCastle(RoomsController.Instance.lockRooms[0].transform);
		Assert.False(Shown(window));

		Find<SettingsController>().settingsButton.Press();
		Assert.True(EngineLoop.RunUntil(() => Find<SettingsWindow>(), 60));
		TapCastle(Find<CastleTap>().transform);
		Assert.False(Shown(window));
		Find<SettingsWindow>().closeButton.Press();
		Assert.True(EngineLoop.RunUntil(() => !Find<SettingsWindow>() && !Utility.ExistActiveDialog, 60));
	}
}

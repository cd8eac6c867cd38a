/*
 * Checks both start paths of the host. The first start, done by the fixture, gets a player from
 * its fake server and writes the prefs. A second start on a copy of those prefs, with a changed
 * silver value, must keep that value and the guest id and ask the server for no player.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class StartTests
{
	readonly GameFixture mGame;

	public StartTests(GameFixture game) { mGame = game; }

	[Fact]
	public void FirstStartReadsANewPlayerFromTheServerAndSavesIt()
	{
		Assert.NotNull(ResourceParser.RoomXmlDescriptinos);
		Assert.NotNull(GS.Player);
		Assert.True(mGame.Server.Players.ContainsKey(LocalSaver.GetPlayerId()));
		Assert.Equal(1, PlayerPrefs.GetInt("MC_LOCAL_SAVE_EXIST", 0));
		Assert.Contains("MC_PLAYER_ROOMS_INFO", File.ReadAllText(mGame.PrefsFile));
		Assert.Equal(0, mGame.StartExceptions);
	}

	[Fact]
	public void SecondStartLoadsTheSavedPlayerWithoutAskingTheServer()
	{
		// A temporary prefs file, so the fixture's own file stays unchanged.
		string prefs = Path.Combine(Path.GetTempPath(), "second-start-" + Path.GetRandomFileName());
		XDocument saved = XDocument.Load(mGame.PrefsFile);
		saved.Root.Elements().Single(e => (string)e.Attribute("key") == "MC_PLAYER_SILVER").Value = "4321";
		saved.Save(prefs);
		// Player reads before the second start; the count must not rise.
		int serverReads = mGame.Server.Requests.Count(r => r.Contains("action=get_player"));

		// RunHost returns the host's output, which must contain no exception.
		Assert.DoesNotContain("Exception", mGame.RunHost(prefs));

		XDocument after = XDocument.Load(prefs);
		File.Delete(prefs);
		string Value(string key) => after.Root.Elements().Single(e => (string)e.Attribute("key") == key).Value;
		Assert.Equal("4321", Value("MC_PLAYER_SILVER"));
		Assert.Equal(LocalSaver.GetPlayerId(), Value("GUEST_ID"));
		Assert.Equal(serverReads, mGame.Server.Requests.Count(r => r.Contains("action=get_player")));
	}
}

using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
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
		Assert.Empty(EngineLoop.Exceptions);
	}

	[Fact]
	public void SecondStartLoadsTheSavedPlayerWithoutAskingTheServer()
	{
		string prefs = Path.Combine(Path.GetTempPath(), "second-start-" + Path.GetRandomFileName());
		XDocument saved = XDocument.Load(mGame.PrefsFile);
		saved.Root.Elements().Single(e => (string)e.Attribute("key") == "MC_PLAYER_SILVER").Value = "4321";
		saved.Save(prefs);
		int serverReads = mGame.Server.Requests.Count(r => r.Contains("action=get_player"));

		var start = new ProcessStartInfo("dotnet", "Host.dll") { RedirectStandardOutput = true, UseShellExecute = false };
		start.Environment["PLAYER_PREFS_FILE"] = prefs;
		start.Environment["GAME_SERVER_URL"] = mGame.ServerUrl;
		using (Process host = Process.Start(start))
		{
			string line;
			while ((line = host.StandardOutput.ReadLine()) != null && !line.StartsWith("Level loaded: MainRoom")) { }
			Thread.Sleep(6000);
			Process.Start("kill", "-INT " + host.Id).WaitForExit();
			string rest = host.StandardOutput.ReadToEnd();
			host.WaitForExit();
			Assert.DoesNotContain("Exception", rest);
		}

		XDocument after = XDocument.Load(prefs);
		File.Delete(prefs);
		string Value(string key) => after.Root.Elements().Single(e => (string)e.Attribute("key") == key).Value;
		Assert.Equal("4321", Value("MC_PLAYER_SILVER"));
		Assert.Equal(LocalSaver.GetPlayerId(), Value("GUEST_ID"));
		Assert.Equal(serverReads, mGame.Server.Requests.Count(r => r.Contains("action=get_player")));
	}
}

using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game's server stand-in on a free local port, and the game started from a fresh saved-game file
/// as the host starts it, once for all tests of the collection.
/// </summary>
public sealed class GameFixture : IDisposable
{
	public readonly GameServer Server;
	public readonly string ServerUrl;
	public readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid() + ".xml");
	/// <summary>The number of exceptions that the first start raised.</summary>
	public readonly int StartExceptions;

	public GameFixture()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		ServerUrl = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", ServerUrl);
		Environment.SetEnvironmentVariable("PLAYER_PREFS_FILE", PrefsFile);
		Server = new GameServer(ServerUrl);
		Server.Start();
		PlayerPrefs.Reload();
		GameHost.Start();
		// the player's touch on Play in the first scene's promo window
		EngineLoop.RunFrames(1);
		UnityEngine.Object.FindObjectOfType<BannerWindow>().playButton.Press();
		Assert.True(EngineLoop.RunUntil(() => GS.userInitialized && !LoadingScreenController.LoadingScreenExist(), 600));
		StartExceptions = EngineLoop.Exceptions.Count;
	}

	/// <summary>Ends the tutorial as a player does, with its window's skip button (once; later calls do nothing).</summary>
	public void SkipTutorial()
	{
		if (!TutorialController.TutorialEnabled()) return;
		Assert.True(EngineLoop.RunUntil(() => UnityEngine.Object.FindObjectOfType<TutorialWindow>(), 300));
		UnityEngine.Object.FindObjectOfType<TutorialWindow>().skipButton.Press();
		Assert.True(EngineLoop.RunUntil(() => !TutorialController.TutorialEnabled() && GS.Player.FirstTime == 0, 300));
		EngineLoop.RunFrames(10);
	}

	/// <summary>
	/// Starts the host as a program of its own on the given saved game, touches Play in its promo window (a typed
	/// line), lets its main room run a few seconds and stops it as Ctrl+C does; returns what it printed after the
	/// main room loaded.
	/// </summary>
	public string RunHost(string prefsFile)
	{
		var start = new ProcessStartInfo("dotnet", "Host.dll") { RedirectStandardOutput = true, RedirectStandardInput = true, UseShellExecute = false };
		start.Environment["PLAYER_PREFS_FILE"] = prefsFile;
		start.Environment["GAME_SERVER_URL"] = ServerUrl;
		using (Process host = Process.Start(start))
		{
			// a typed line: the touch on the promo window's Play
			host.StandardInput.WriteLine();
			string line;
			while ((line = host.StandardOutput.ReadLine()) != null && !line.StartsWith("Level loaded: MainRoom")) { }
			Thread.Sleep(6000);
			Process.Start("kill", "-INT " + host.Id).WaitForExit();
			string rest = host.StandardOutput.ReadToEnd();
			host.WaitForExit();
			return rest;
		}
	}

	public void Dispose()
	{
		Server.Stop();
		File.Delete(PrefsFile);
	}
}

/// <summary>What a player does in every test class: find an object, wait for one, tap one.</summary>
public static class Play
{
	public static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

	/// <summary>Runs frames until an object of the type (that matches) is there; fails after 600.</summary>
	public static T WaitFor<T>(Func<T, bool> match = null) where T : UnityEngine.Object
	{
		T found = null;
		Assert.True(EngineLoop.RunUntil(() => (found = UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(t => match == null || match(t))) != null, 600));
		return found;
	}

	/// <summary>A tap on an object that has a TapReceiver: the camera's ray hits it.</summary>
	public static void Tap(Component c)
	{
		Physics.nextHit = c.transform;
		c.GetComponent<TapReceiver>().Click(Vector2.zero);
		Physics.nextHit = null;
	}
}

[CollectionDefinition("Game")]
public class GameCollection : ICollectionFixture<GameFixture> { }

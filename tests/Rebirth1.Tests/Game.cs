// Runs the game on the engine stand-in against the server stand-in, started as its own process on a free port.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameServer : IDisposable
{
	public readonly string Url;
	// the stand-in prints one line a request
	public readonly System.Collections.Concurrent.ConcurrentQueue<string> Log = new System.Collections.Concurrent.ConcurrentQueue<string>();
	readonly Process process;

	public GameServer() : this(null) { }

	// state: the file the stand-in reads its users from and writes them back to (--state)
	internal GameServer(string state)
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		process = Process.Start(new ProcessStartInfo("dotnet", "GameServer.dll --port " + port + (state == null ? "" : " --state \"" + state + "\"")) {
			WorkingDirectory = AppContext.BaseDirectory, RedirectStandardOutput = true, UseShellExecute = false });
		process.OutputDataReceived += (s, e) => { if (e.Data != null) Log.Enqueue(e.Data); };
		process.BeginOutputReadLine();
		Url = "http://127.0.0.1:" + port;
		// ready once the stand-in says it listens (it says so after HttpListener.Start; a connection arriving while that sets up can end the process)
		for (int i = 0; i < 400; i++) {
			if (System.Linq.Enumerable.Any(Log, l => l.StartsWith("[server] listening"))) return;
			System.Threading.Thread.Sleep(50);
		}
		throw new Exception("server stand-in did not start");
	}

	public void Dispose()
	{
		if (!process.HasExited) { process.Kill(); process.WaitForExit(); }
		process.Dispose();
	}
}

static class Game
{
	static string lastMade; // the data folder the last run made for itself, removed at the next

	// A fresh engine, data folder and server setting; the scene table is the player's.
	public static void Reset(string serverUrl, string dataPath = null)
	{
		EngineHost.Reset();
		Rebirth1.GM.cPlayerWealth.remove();	// a new run holds no supporter (nor its skills) of the last run's mission, which ended with no mission end
		if (lastMade != null && Directory.Exists(lastMade)) Directory.Delete(lastMade, true);
		lastMade = dataPath == null ? Path.Combine(Path.GetTempPath(), "rebirth1-tests-" + Guid.NewGuid().ToString("N")) : null;
		EngineHost.DataPath = dataPath ?? lastMade;
		Directory.CreateDirectory(EngineHost.DataPath);
		GameConfig.Game_Server_Url = serverUrl;
		EngineHost.HostOverride = serverUrl;
		Program.RegisterScenes();
	}

	// Creates the given classes as the host creates a scene's start classes.
	public static void Scene(params Type[] startClasses)
	{
		EngineHost.RegisterScene("Test", startClasses);
		EngineHost.LoadScene("Test");
		EngineHost.Step();
	}

	public static bool StepUntil(Func<bool> done, int frames = 3000)
	{
		for (int i = 0; i < frames; i++) {
			if (done()) return true;
			EngineHost.Step();
			System.Threading.Thread.Sleep(1); // frames take real time, as in the player (some waits in the game are on the real clock)
		}
		return done();
	}

	// The game's log (what it writes to the console) while run runs.
	public static string Logged(Action run)
	{
		var log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		try { run(); } finally { Console.SetOut(console); }
		return log.ToString();
	}

	// The program's start, as the player runs it, to the title.
	public static string Boot(string serverUrl, string dataPath = null)
	{
		Reset(serverUrl, dataPath);
		string scene = null;
		EngineHost.SceneChanged = name => scene = name;
		EngineHost.LoadScene("00Entry");
		Assert.True(StepUntil(() => scene == "CCS_Title", 3000), "boot stopped in " + scene + "; " + UniqueComponent<MessageBox>.Instance?.transform.Find("message")?.GetComponent<UILabel>()?.text);
		StepUntil(() => false, 60);
		return scene;
	}

	// The title, for a new user who skips the tutorial, through to the main menu's home.
	public static void ToMainMenu()
	{
		GameObject.Find("UI_Title").SendMessage("onClick_TouchScreen");
		var message = UniqueComponent<MessageBox>.Instance.transform.Find("message").GetComponent<UILabel>();
		Assert.True(Game.StepUntil(() => message.text == "Message_Title_ConfirmTutorialSkip"));
		UniqueComponent<MessageBox>.Instance.onClick_No();
		Game.StepUntil(() => false, 5);
		UniqueComponent<MessageBox>.Instance.onClick_Yes();
		Assert.True(Game.StepUntil(() => Application.loadedLevelName == "CCS_MainMenu", 3000));
		Assert.True(Game.StepUntil(() => MenuController.Instance.CurrentMenuName == MenuController.Menu_Home, 600));
	}
}

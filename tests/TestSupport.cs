using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GameServerStub;
using UnityEngine;
using Xunit;

// The engine stand-in and the game's singletons are static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine and its own data folder.</summary>
public abstract class EngineTest : IDisposable
{
	protected readonly string dataFolder = Path.Combine(Path.GetTempPath(), "coin-pusher-tests", Guid.NewGuid().ToString("N"));

	/// <summary>The game's static fields as they start, put back before each test.</summary>
	static readonly (FieldInfo field, object value)[] statics = typeof(GameStateController).Assembly.GetTypes()
		.Where(t => !t.IsGenericTypeDefinition)
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, f.GetValue(null))).ToArray();

	protected EngineTest()
	{
		// Reset destroys every object, so the lazy singletons that test "== null" are made again.
		Engine.Reset();
		ResetStatics();
		Application.persistentDataPath = dataFolder;
	}

	protected static void ResetStatics()
	{
		foreach (var (field, value) in statics) field.SetValue(null, value);
	}

	public virtual void Dispose()
	{
		Engine.Reset();
		if (Directory.Exists(dataFolder)) Directory.Delete(dataFolder, true);
	}

	/// <summary>Adds a Recorder on a new object.</summary>
	protected static Recorder NewRecorder(string name = "recorder")
	{
		return new GameObject(name).AddComponent<Recorder>();
	}
}

/// <summary>A script that notes which of its messages arrived, and when.</summary>
public class Recorder : MonoBehaviour
{
	public readonly List<string> calls = new List<string>();
	public readonly List<Notification> notes = new List<Notification>();

	void Ping(Notification n) { notes.Add(n); calls.Add("Ping"); }
	void Bare() { calls.Add("Bare"); }
	void Tick() { calls.Add("Tick@" + Time.time); }
	void ShowContentsNotAvailable(Notification n) { notes.Add(n); }

	IEnumerator Slow(Notification n)
	{
		calls.Add("Slow:start");
		yield return new WaitForSeconds(1);
		calls.Add("Slow:end@" + Time.time);
	}
}

/// <summary>A test that runs the game the way the start does: the server stand-in on a loopback
/// port, the host's scenes and commands, and the game's log captured.</summary>
public abstract class HostTest : EngineTest
{
	static readonly System.Random ports = new System.Random();
	protected readonly string serverFolder = Path.Combine(Path.GetTempPath(), "coin-pusher-tests", Guid.NewGuid().ToString("N"));
	protected readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;
	protected GameServer server;
	protected string serverUrl;
	protected GameHost host;

	protected HostTest()
	{
		Directory.CreateDirectory(serverFolder);
		foreach (string file in Directory.GetFiles(GameServer.DefaultDataFolder)) File.Copy(file, Path.Combine(serverFolder, Path.GetFileName(file)));
		Console.SetOut(log);
	}

	/// <summary>Changes the server's config or metadata file by a text replacement.</summary>
	protected void EditServerFile(string file, string from, string to)
	{
		string path = Path.Combine(serverFolder, file);
		string text = File.ReadAllText(path);
		Assert.Contains(from, text);
		File.WriteAllText(path, text.Replace(from, to));
	}

	/// <summary>Starts the server stand-in, then the host on the test's data folder.</summary>
	protected void Start()
	{
		StartServer();
		host = new GameHost(serverUrl, dataFolder);
	}

	void StartServer()
	{
		for (int tries = 0; server == null; tries++)
		{
			serverUrl = "http://127.0.0.1:" + ports.Next(20000, 60000) + "/";
			try { server = new GameServer(serverUrl, serverFolder); }
			catch (Exception) when (tries < 10) { }
		}
	}

	/// <summary>Saves a game state for this data folder's device to the server, as a save from
	/// an earlier session: user stats, prizes and table items (JSON fields of the player object).</summary>
	protected void SavePlayer(string stats, string prizes = "", string table = "", string extra = "")
	{
		StartServer();
		Directory.CreateDirectory(dataFolder);
		string device = Utility.GetDeviceId();
		string player = "{\"deviceId\":\"" + device + "\",\"isNewUser\":0,\"userStats\":{" + stats + "},\"prizes\":[" + prizes
			+ "],\"tableState\":[" + table + "]" + extra + "}";
		string answer = server.Answer("{\"method\":\"saveGameStats\",\"deviceId\":\"" + device + "\",\"bodyParams\":{\"gameState\":"
			+ System.Text.Json.JsonSerializer.Serialize("{\"player\":" + player + "}") + "}}");
		Assert.Contains("\"status\":2000", answer);
	}

	/// <summary>Starts the game and plays: the loading scene, the welcome popup, Continue.</summary>
	protected void StartPlaying()
	{
		Start();
		Run("wait 3", "click Continue", "wait 1");
	}

	/// <summary>Ends the game as the process would end, and starts it again on the same data.</summary>
	protected void Restart(params string[] firstCommands)
	{
		Engine.Reset();
		ResetStatics();
		host = new GameHost(serverUrl, dataFolder);
		Run(firstCommands);
	}

	protected string Run(params string[] commands)
	{
		return string.Concat(commands.Select(c => host.Command(c)));
	}

	/// <summary>The text of the active label whose path ends in the given path.</summary>
	protected string Label(string path)
	{
		string line = Run("screen").Split('\n').FirstOrDefault(l => l.StartsWith("label ") && l.Contains("/" + path + ": "));
		return line?.Substring(line.IndexOf(": ") + 2);
	}

	protected GameStateController Game { get { return GameStateController.GetGameStateController(); } }

	public override void Dispose()
	{
		Console.SetOut(console);
		server?.Stop();
		base.Dispose();
		if (Directory.Exists(serverFolder)) Directory.Delete(serverFolder, true);
	}
}

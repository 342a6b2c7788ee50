using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in and the game's singletons are static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from an empty engine and its own data folder.</summary>
public abstract class EngineTest : IDisposable
{
	protected readonly string dataFolder = Path.Combine(Path.GetTempPath(), "coin-pusher-tests", Guid.NewGuid().ToString("N"));

	protected EngineTest()
	{
		// Reset destroys every object, so the lazy singletons that test "== null" are made again.
		Engine.Reset();
		Application.persistentDataPath = dataFolder;
		GameStateController.gameStateController = null;
		DailyChallengeController.dailyChallengeController = null;
		JsonParser.haveCatchDone = false;
		Constants.DEBUG = false;
		GameConfiguration.gameType = string.Empty;
	}

	public void Dispose()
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

// Stand-in for the Unity engine's services: Time, Input, Application, PlayerPrefs, SystemInfo,
// Screen, Debug, Resources, Handheld, Social and the WWW download class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 deltaPosition;
	}

	/// <summary>Input for the coming frame, set by the host; cleared after each frame.</summary>
	public static class Input
	{
		public static bool fire1;
		public static string keyUp;
		public static Vector3 mousePosition;
		public static Vector3 acceleration;
		public static Touch[] touches = new Touch[0];

		public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && fire1; }
		public static bool GetKeyUp(string name) { return name == keyUp; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		internal static void Clear()
		{
			fire1 = false;
			keyUp = null;
			acceleration = Vector3.zero;
			touches = new Touch[0];
		}
	}

	public enum RuntimePlatform { IPhonePlayer, Android }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum ThreadPriority { Low, BelowNormal, Normal, High }

	public static class Application
	{
		static string dataFolder = Path.Combine(Path.GetTempPath(), "coin-pusher-data");

		/// <summary>The data folder the host is given: game files and PlayerPrefs live here.</summary>
		public static string persistentDataPath
		{
			get { return dataFolder; }
			// Settable here so the host can choose the folder; in Unity this property is
			// read-only.
			set { dataFolder = value; Directory.CreateDirectory(value); PlayerPrefs.Load(); }
		}

		/// <summary>
		/// Same folder as persistentDataPath here; in Unity dataPath is the game's own data folder.
		/// </summary>
		public static string dataPath { get { return dataFolder; } }
		/// <summary>
		/// Always Android here, whatever the host runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static ThreadPriority backgroundLoadingPriority = ThreadPriority.Normal;

		/// <summary>
		/// Only logs here; in Unity this opens the URL.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
		public static void LoadLevel(string name) { Engine.RequestLevel(name); }
	}

	/// <summary>Kept in a file in the data folder, so a restart keeps them.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values = new Dictionary<string, JsonElement>();
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		internal static void Load()
		{
			values = File.Exists(FilePath)
				? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
				: new Dictionary<string, JsonElement>();
		}

		static void Set(string key, object value)
		{
			values[key] = JsonSerializer.SerializeToElement(value);
			Save();
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static bool HasKey(string key) { return values.ContainsKey(key); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			return values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
		}
	}

	public static class SystemInfo
	{
		/// <summary>Made once per data folder and kept there.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				string file = Path.Combine(Application.persistentDataPath, "device-id");
				if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
				return File.ReadAllText(file);
			}
		}

		/// <summary>
		/// A fixed value here, unlike Unity, which reports the device's model.
		/// </summary>
		public static string deviceModel { get { return "Host"; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}

	public static class Screen
	{
		public static int height = 800;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>For the host: what Load returns for that path. A GameObject leaves the scene.</summary>
		public static void Register(string path, Object asset)
		{
			if (asset is GameObject go)
			{
				go.isAsset = true;
				Engine.objects.Remove(go);
			}
			assets[path] = asset;
		}

		public static Object Load(string path) { return assets.TryGetValue(path, out Object o) ? o : null; }
		/// <summary>
		/// Does nothing here; in Unity it unloads assets that nothing references.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}

	public static class Handheld
	{
		/// <summary>
		/// Only logs here; in Unity the device vibrates.
		/// </summary>
		public static void Vibrate() { Debug.Log("Handheld.Vibrate"); }
	}

	public static class Social
	{
		public static LocalUser localUser = new LocalUser();
	}

	/// <summary>No sign-in service here: authentication always answers false.</summary>
	public class LocalUser
	{
		public void Authenticate(Action<bool> callback) { callback(false); }
	}

	public class WWWForm
	{
		/// <summary>
		/// Always empty here; in Unity the form's headers include its Content-Type.
		/// </summary>
		public Dictionary<string, string> headers { get { return new Dictionary<string, string>(); } }
	}

	/// <summary>An HTTP POST in the background; a coroutine that yields it resumes when it is done.</summary>
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task task;
		public string text = string.Empty;
		public string error;

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			task = Task.Run(async () =>
			{
				try
				{
					var content = new ByteArrayContent(postData);
					foreach (var h in headers) content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					HttpResponseMessage response = await client.PostAsync(url, content);
					text = await response.Content.ReadAsStringAsync();
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
				catch (Exception e) { error = e.Message; }
			});
		}

		internal void Wait() { task.Wait(); }
	}
}

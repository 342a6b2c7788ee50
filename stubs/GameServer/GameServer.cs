// A stand-in for the game's server: answers the game's POST /state and POST /meta requests from the
// files in a data folder (config.json, metadata.json) and keeps each device's saved game in memory
// and in the folder's states/ subfolder. Every answer is {"status":2000,"data":{...}}; a purchase
// check or an unknown method is refused with status 4001.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

namespace GameServerStub
{
	public class GameServer
	{
		static readonly JsonDocumentOptions FileOptions = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
		static readonly JsonWriterOptions WriterOptions = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		// The user stats of a player the server has no saved game for.
		static readonly (string, int)[] NewUserStats =
		{
			("coins", 30), ("xp", 0), ("level", 1), ("lastLoadTime", 0), ("shakePoints", 0), ("slotCards", 0),
			("btcdDollars", 0), ("wallCoinCount", 0), ("deltaSideWallTime", 0), ("deltaCoinsOnGiant", 0),
			("deltaCoinsOnShower", 0), ("basicToSilverRate", -1),
		};

		readonly HttpListener listener = new HttpListener();
		readonly Thread thread;
		readonly Dictionary<string, string> players = new Dictionary<string, string>();
		readonly object gate = new object();

		// The data folder copied next to the program (and next to anything that references it).
		public static string DefaultDataFolder => Path.Combine(AppContext.BaseDirectory, "data");

		public string Prefix { get; }
		public string DataFolder { get; }
		// Where each request is logged (one line); null logs nothing.
		public TextWriter Log { get; set; }

		public GameServer(string prefix, string dataFolder)
		{
			Prefix = prefix;
			DataFolder = Path.GetFullPath(dataFolder);
			listener.Prefixes.Add(prefix);
			listener.Start();
			thread = new Thread(Serve) { IsBackground = true, Name = "GameServer" };
			thread.Start();
		}

		public static GameServer Start(string prefix, string dataFolder) => new GameServer(prefix, dataFolder);

		public void Stop()
		{
			if (!listener.IsListening) return;
			listener.Stop();
			listener.Close();
			thread.Join(2000);
		}

		void Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				try { context = listener.GetContext(); }
				catch (Exception) { return; }
				try { Reply(context); }
				catch (Exception e)
				{
					Log?.WriteLine("GameServer: " + e.Message);
					try { context.Response.Abort(); } catch (Exception) { }
				}
			}
		}

		void Reply(HttpListenerContext context)
		{
			HttpListenerRequest request = context.Request;
			HttpListenerResponse response = context.Response;
			string path = request.Url.AbsolutePath.TrimEnd('/');
			path = path.Substring(path.LastIndexOf('/') + 1);
			string text;
			if (request.HttpMethod != "POST" || (path != "state" && path != "meta"))
			{
				response.StatusCode = 404;
				text = "{\"status\":4004}";
			}
			else
			{
				using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
					text = Answer(reader.ReadToEnd());
			}
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			response.ContentType = "application/json; charset=utf-8";
			response.ContentLength64 = bytes.Length;
			response.OutputStream.Write(bytes, 0, bytes.Length);
			response.Close();
		}

		// The answer to one request body, as the HTTP handler sends it.
		public string Answer(string body)
		{
			if (!TryParse(body, default, out JsonElement req) || req.ValueKind != JsonValueKind.Object)
				return "{\"status\":4000}";
			string method = Str(req, "method");
			string device = Str(req, "deviceId");
			string answer;
			try { answer = Dispatch(method, device, req); }
			catch (Exception e)
			{
				Log?.WriteLine("GameServer: " + method + " failed: " + e.Message);
				answer = "{\"status\":5000}";
			}
			Log?.WriteLine("GameServer: " + method + (device.Length > 0 ? " " + device : "") + " -> " + answer.Substring(0, Math.Min(answer.Length, 40)));
			return answer;
		}

		string Dispatch(string method, string device, JsonElement req)
		{
			switch (method)
			{
				case "getConfigs":
					JsonElement config = ReadData("config.json");
					return Ok(w =>
					{
						foreach (JsonProperty p in config.EnumerateObject())
						{
							if (p.Name == "serverTime") continue;
							if (p.Value.ValueKind == JsonValueKind.Object || p.Value.ValueKind == JsonValueKind.Array)
								w.WriteString(p.Name, Compact(p.Value));
							else
								p.WriteTo(w);
						}
						// Read by the game with AsInt, so seconds since 1970 rather than ticks.
						w.WriteNumber("serverTime", DateTimeOffset.UtcNow.ToUnixTimeSeconds());
					});
				case "getMetadata":
					JsonElement meta = ReadData("metadata.json");
					return Ok(w =>
					{
						w.WritePropertyName("categories");
						if (Get(meta, "categories").ValueKind == JsonValueKind.Object) Get(meta, "categories").WriteTo(w);
						else w.WriteRawValue("{}");
						w.WriteStartArray("items");
						foreach (JsonElement item in Items(meta, "items"))
							item.WriteTo(w);
						int day = 0;
						foreach (JsonElement challenge in Items(meta, "dailyChallenges"))
						{
							w.WriteStartObject();
							w.WriteNumber("type", 5);
							w.WriteString("date", DateTime.Now.Date.AddDays(day++).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
							foreach (JsonProperty p in challenge.EnumerateObject())
								if (p.Name != "type" && p.Name != "date") p.WriteTo(w);
							w.WriteEndObject();
						}
						w.WriteEndArray();
					});
				case "getGameStats":
					string saved = LoadPlayer(device);
					return Ok(w =>
					{
						w.WritePropertyName("player");
						if (saved != null) w.WriteRawValue(saved);
						else WriteNewPlayer(w, device);
					});
				case "saveGameStats":
					string player = null;
					if (req.TryGetProperty("bodyParams", out JsonElement body) && body.ValueKind == JsonValueKind.Object
						&& body.TryGetProperty("gameState", out JsonElement state))
						player = PlayerOf(state);
					if (player == null) return "{\"status\":4002}";
					// The record goes under the id the device reports now, when the game sends one.
					string newDevice = Str(req, "newDeviceId");
					SavePlayer(newDevice.Length > 0 ? newDevice : device, player);
					return Ok(w => w.WriteString("serverTime", Now()));
				case "getServerTime":
					return Ok(w => w.WriteString("serverTime", Now()));
				case "getUserStats":
					int coins = 0;
					if (TryParse(LoadPlayer(device), default, out JsonElement stats)
						&& Get(Get(stats, "userStats"), "coins") is JsonElement c && c.ValueKind == JsonValueKind.Number)
						coins = (int)c.GetDouble();
					return Ok(w => w.WriteNumber("coins", coins));
				case "receiptConsumed":
					return Ok(w => { });
				default:
					// Purchase verification and anything else: refused, so a purchase stays unverified.
					return "{\"status\":4001}";
			}
		}

		static void WriteNewPlayer(Utf8JsonWriter w, string device)
		{
			w.WriteStartObject();
			w.WriteString("deviceId", device);
			w.WriteString("gameId", "");
			w.WriteString("adId", "");
			w.WriteNumber("isNewUser", 1);
			w.WriteNumber("resetState", 0);
			w.WriteStartObject("userStats");
			foreach ((string name, int value) in NewUserStats) w.WriteNumber(name, value);
			w.WriteEndObject();
			foreach (string name in new[] { "playerConfigurations", "currentLevelMetaData", "previousLevelMetaData", "dailyChallenge" })
			{
				w.WriteStartObject(name);
				w.WriteEndObject();
			}
			foreach (string name in new[] { "prizes", "tableState" })
			{
				w.WriteStartArray(name);
				w.WriteEndArray();
			}
			w.WriteEndObject();
		}

		// The player object in a posted game state. The game sends the state as a string with its
		// quotes escaped once more ({\"player\":{...}}); a whole saved answer ({"data":{"player":…}})
		// or a bare player object is taken too.
		static string PlayerOf(JsonElement state)
		{
			string text = state.ValueKind == JsonValueKind.String ? state.GetString() : state.GetRawText();
			if (!TryParse(text, default, out JsonElement root) && !TryParse(text.Replace("\\\"", "\""), default, out root))
				return null;
			if (root.ValueKind != JsonValueKind.Object) return null;
			if (Get(Get(root, "data"), "player").ValueKind == JsonValueKind.Object) root = Get(Get(root, "data"), "player");
			else if (Get(root, "player").ValueKind == JsonValueKind.Object) root = Get(root, "player");
			return Compact(root);
		}

		string LoadPlayer(string device)
		{
			lock (gate)
			{
				if (players.TryGetValue(device, out string player)) return player;
				string file = StateFile(device);
				if (!File.Exists(file)) return null;
				return players[device] = File.ReadAllText(file);
			}
		}

		void SavePlayer(string device, string player)
		{
			lock (gate)
			{
				players[device] = player;
				Directory.CreateDirectory(Path.Combine(DataFolder, "states"));
				File.WriteAllText(StateFile(device), player);
			}
		}

		string StateFile(string device)
		{
			var name = new StringBuilder();
			foreach (char ch in device) name.Append(char.IsAsciiLetterOrDigit(ch) || ch == '-' || ch == '_' ? ch : '_');
			return Path.Combine(DataFolder, "states", (name.Length > 0 ? name.ToString() : "_") + ".json");
		}

		JsonElement ReadData(string name)
		{
			string text = File.ReadAllText(Path.Combine(DataFolder, name));
			using (JsonDocument doc = JsonDocument.Parse(text, FileOptions)) return doc.RootElement.Clone();
		}

		static string Ok(Action<Utf8JsonWriter> data)
		{
			var stream = new MemoryStream();
			using (var w = new Utf8JsonWriter(stream, WriterOptions))
			{
				w.WriteStartObject();
				w.WriteNumber("status", 2000);
				w.WriteStartObject("data");
				data(w);
				w.WriteEndObject();
				w.WriteEndObject();
			}
			return Encoding.UTF8.GetString(stream.ToArray());
		}

		static string Compact(JsonElement element)
		{
			var stream = new MemoryStream();
			using (var w = new Utf8JsonWriter(stream, WriterOptions)) element.WriteTo(w);
			return Encoding.UTF8.GetString(stream.ToArray());
		}

		static bool TryParse(string text, JsonDocumentOptions options, out JsonElement root)
		{
			root = default;
			if (string.IsNullOrEmpty(text)) return false;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(text, options)) root = doc.RootElement.Clone();
				return true;
			}
			catch (Exception) { return false; }
		}

		// A member of an object, or an undefined element when it is missing or this is no object.
		static JsonElement Get(JsonElement e, string key) =>
			e.ValueKind == JsonValueKind.Object && e.TryGetProperty(key, out JsonElement v) ? v : default;

		static IEnumerable<JsonElement> Items(JsonElement e, string key) =>
			Get(e, key).ValueKind == JsonValueKind.Array ? Get(e, key).EnumerateArray() : new JsonElement[0];

		static string Str(JsonElement e, string key) =>
			Get(e, key) is JsonElement v && v.ValueKind == JsonValueKind.String ? v.GetString() : "";

		static string Now() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
	}
}

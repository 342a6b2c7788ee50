// Stands in for SimpleJSON, the small JSON reader the game bundled as a script library, built on
// System.Text.Json. Written from its callers in src/ (JsonParser, NetworkHandler, Utility): parse
// text into nodes, read them by key or index, print them back as compact JSON.
using System.Globalization;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		/// <summary>Parses one JSON value; empty or malformed text throws.</summary>
		public static JSONNode Parse(string text) { return JSONNode.Wrap(JsonDocument.Parse(text).RootElement); }
	}

	/// <summary>
	/// A parsed value, or a missing one: a missing key, index or JSON null has Value "", AsInt 0,
	/// and gives an empty object or array from AsObject or AsArray. Reading a key or index never
	/// gives null.
	/// </summary>
	public class JSONNode
	{
		static readonly JsonElement emptyObject = JsonDocument.Parse("{}").RootElement;
		static readonly JsonElement emptyArray = JsonDocument.Parse("[]").RootElement;
		static readonly JsonSerializerOptions compact = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
		readonly JsonElement? element;

		internal JSONNode(JsonElement? element) { this.element = element; }

		internal static JSONNode Wrap(JsonElement? element)
		{
			return element?.ValueKind == JsonValueKind.Array ? new JSONArray(element) : new JSONNode(element);
		}

		JsonValueKind Kind { get { return element?.ValueKind ?? JsonValueKind.Undefined; } }

		public JSONNode this[string key]
		{
			get { return Wrap(Kind == JsonValueKind.Object && element.Value.TryGetProperty(key, out JsonElement v) ? v : (JsonElement?)null); }
		}

		public JSONNode this[int index]
		{
			get { return Wrap(index >= 0 && index < Count && Kind == JsonValueKind.Array ? element.Value[index] : (JsonElement?)null); }
		}

		/// <summary>A string's text, a number's text as written, "true" or "false"; else "".</summary>
		public string Value
		{
			get
			{
				if (Kind == JsonValueKind.String) return element.Value.GetString();
				bool plain = Kind == JsonValueKind.Number || Kind == JsonValueKind.True || Kind == JsonValueKind.False;
				return plain ? element.Value.GetRawText() : string.Empty;
			}
		}

		public int Count
		{
			get
			{
				if (Kind == JsonValueKind.Object) return element.Value.EnumerateObject().Count();
				return Kind == JsonValueKind.Array ? element.Value.GetArrayLength() : 0;
			}
		}

		/// <summary>The number in Value, fractions dropped; 0 if Value is not a number.</summary>
		public int AsInt
		{
			get { return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? (int)d : 0; }
		}

		public float AsFloat
		{
			get { return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f; }
		}

		public JSONNode AsObject { get { return Kind == JsonValueKind.Object ? this : new JSONNode(emptyObject); } }

		public JSONArray AsArray { get { return new JSONArray(Kind == JsonValueKind.Array ? element : emptyArray); } }

		/// <summary>Compact JSON text; "" for a missing value.</summary>
		public override string ToString()
		{
			return element == null ? string.Empty : JsonSerializer.Serialize(element.Value, compact);
		}
	}

	public class JSONArray : JSONNode
	{
		internal JSONArray(JsonElement? element) : base(element) { }
	}
}

using System;
using System.Text.Encodings.Web;
using System.Text.Json;


/// <summary>
/// Reads JSON text into a json tree: objects, arrays, strings, numbers, true, false and null.
/// Malformed text throws instead of giving a partial tree.
/// </summary>
public class JSONParse
{
	public static json Parse(string text)
	{
		using (JsonDocument document = JsonDocument.Parse(text))
		{
			return FromElement(document.RootElement);
		}
	}

	private static json FromElement(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				json obj = json._object();
				foreach (JsonProperty property in element.EnumerateObject())
					obj._set(property.Name, FromElement(property.Value));
				return obj;
			case JsonValueKind.Array:
				json array = json._array();
				foreach (JsonElement item in element.EnumerateArray())
					array._push(FromElement(item));
				return array;
			case JsonValueKind.String:
				return json._string(element.GetString());
			case JsonValueKind.Number:
				return json._number(element.GetDouble());
			case JsonValueKind.True:
				return json._true();
			case JsonValueKind.False:
				return json._false();
			default:
				return json._null();
		}
	}
}

/// <summary>
/// The escaping that stringify puts inside quotes: quotes, backslashes and control characters.
/// </summary>
public partial class json
{
	public static string json_encode(string s)
	{
		return s == null ? string.Empty : JsonEncodedText.Encode(s, JavaScriptEncoder.UnsafeRelaxedJsonEscaping).ToString();
	}
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;


/// <summary>
/// Reads JSON text into a json tree: objects, arrays, strings with their escapes (\uXXXX
/// included), numbers, true, false and null, with any whitespace between them. Malformed text
/// throws instead of giving a partial tree; the message names what was expected and where.
/// </summary>
public class JSONParse
{
	/// <summary>
	/// Nesting deeper than this throws, so hostile text cannot exhaust the stack.
	/// </summary>
	private const int MAX_DEPTH = 512;

	private string text;
	private int pos;
	private int depth;


	private JSONParse(string text)
	{
		this.text = text;
		pos = 0;
		depth = 0;
	}

	/// <summary>
	/// Parses one whole JSON text. Any value may stand at the top, so "17" gives a number; text
	/// after that value, other than whitespace, throws.
	/// </summary>
	public static json ce(string text)
	{
		if (text == null)
		{
			throw new Exception("JSONParse error -- no text to parse");
		}
		JSONParse parser = new JSONParse(text);
		parser.skipWhitespace();
		json result = parser.parseValue();
		parser.skipWhitespace();
		if (parser.pos < text.Length)
		{
			parser.fail("unexpected text after the value");
		}
		return result;
	}


	private void fail(string msg)
	{
		string near = string.Empty;
		if (pos < text.Length)
		{
			near = text.Substring(pos, Math.Min(20, text.Length - pos));
		}
		throw new Exception("JSONParse error -- " + msg + " at position " + pos
			+ (near.Length > 0 ? " near: " + near : " (end of text)"));
	}

	private void skipWhitespace()
	{
		while (pos < text.Length)
		{
			char c = text[pos];
			if (c == ' ' || c == '\t' || c == '\n' || c == '\r')
				pos++;
			else
				break;
		}
	}

	private json parseValue()
	{
		if (pos >= text.Length)
		{
			fail("unexpected end of text, expected a value");
		}
		char c = text[pos];
		switch (c)
		{
			case '{':
				return parseObject();
			case '[':
				return parseArray();
			case '"':
				return json._string(parseString());
			case 't':
				parseLiteral("true");
				return json._true();
			case 'f':
				parseLiteral("false");
				return json._false();
			case 'n':
				parseLiteral("null");
				return json._null();
			default:
				if (c == '-' || (c >= '0' && c <= '9'))
				{
					return json._number(parseNumber());
				}
				fail("expected a value");
				break;
		}
		// Only reached in principle, since fail always throws.
		return json._undefined();
	}

	/// <summary>
	/// A repeated key keeps its first position and takes the last value, as json._set does.
	/// </summary>
	private json parseObject()
	{
		enter();
		pos++;
		json result = json._object();
		List<string> keys = new List<string>();
		List<json> values = new List<json>();
		Dictionary<string, int> index = new Dictionary<string, int>();

		skipWhitespace();
		if (pos < text.Length && text[pos] == '}')
		{
			pos++;
			depth--;
			return result;
		}
		while (true)
		{
			if (pos >= text.Length || text[pos] != '"')
			{
				fail("expected a string key");
			}
			string key = parseString();
			skipWhitespace();
			expect(':');
			skipWhitespace();
			json value = parseValue();
			int at;
			if (index.TryGetValue(key, out at))
			{
				values[at] = value;
			}
			else
			{
				index[key] = keys.Count;
				keys.Add(key);
				values.Add(value);
			}
			skipWhitespace();
			if (pos < text.Length && text[pos] == ',')
			{
				pos++;
				skipWhitespace();
				continue;
			}
			if (pos < text.Length && text[pos] == '}')
			{
				pos++;
				break;
			}
			fail("expected ',' or '}' in object");
		}
		result.keys = keys.ToArray();
		result.values = values.ToArray();
		depth--;
		return result;
	}

	private json parseArray()
	{
		enter();
		pos++;
		json result = json._array();
		List<json> values = new List<json>();

		skipWhitespace();
		if (pos < text.Length && text[pos] == ']')
		{
			pos++;
			depth--;
			return result;
		}
		while (true)
		{
			values.Add(parseValue());
			skipWhitespace();
			if (pos < text.Length && text[pos] == ',')
			{
				pos++;
				skipWhitespace();
				continue;
			}
			if (pos < text.Length && text[pos] == ']')
			{
				pos++;
				break;
			}
			fail("expected ',' or ']' in array");
		}
		result.values = values.ToArray();
		depth--;
		return result;
	}

	/// <summary>
	/// Starts on the opening quote and ends past the closing one. Control characters must be
	/// escaped; a \u escape takes exactly four hex digits and a surrogate pair comes through as
	/// its two halves.
	/// </summary>
	private string parseString()
	{
		pos++;
		StringBuilder sb = new StringBuilder();
		while (true)
		{
			int start = pos;
			while (pos < text.Length)
			{
				char p = text[pos];
				if (p == '"' || p == '\\' || p < ' ')
					break;
				pos++;
			}
			if (pos > start)
			{
				sb.Append(text, start, pos - start);
			}
			if (pos >= text.Length)
			{
				fail("unterminated string");
			}
			char c = text[pos];
			if (c == '"')
			{
				pos++;
				return sb.ToString();
			}
			if (c < ' ')
			{
				fail("unescaped control character in string");
			}
			// A backslash escape.
			pos++;
			if (pos >= text.Length)
			{
				fail("unterminated string");
			}
			char e = text[pos];
			switch (e)
			{
				case '"': sb.Append('"'); break;
				case '\\': sb.Append('\\'); break;
				case '/': sb.Append('/'); break;
				case 'b': sb.Append('\b'); break;
				case 'f': sb.Append('\f'); break;
				case 'n': sb.Append('\n'); break;
				case 'r': sb.Append('\r'); break;
				case 't': sb.Append('\t'); break;
				case 'u':
					{
						int code = 0;
						for (int i = 1; i <= 4; i++)
						{
							int digit = (pos + i < text.Length) ? hexValue(text[pos + i]) : -1;
							if (digit < 0)
							{
								pos += i;
								fail("\\u needs four hex digits");
							}
							code = code * 16 + digit;
						}
						sb.Append((char)code);
						pos += 4;
						break;
					}
				default:
					fail("unknown escape \\" + e);
					break;
			}
			pos++;
		}
	}

	private static int hexValue(char c)
	{
		if (c >= '0' && c <= '9') return c - '0';
		if (c >= 'a' && c <= 'f') return c - 'a' + 10;
		if (c >= 'A' && c <= 'F') return c - 'A' + 10;
		return -1;
	}

	/// <summary>
	/// JSON's number form only: an optional minus, no leading zeros, no leading '+' or '.', digits
	/// after a '.' and after an exponent. Read with the invariant culture; a value too large for a
	/// double throws rather than becoming infinity, which stringify could not write back.
	/// </summary>
	private double parseNumber()
	{
		int start = pos;
		if (text[pos] == '-')
		{
			pos++;
		}
		if (pos < text.Length && text[pos] == '0')
		{
			pos++;
		}
		else if (pos < text.Length && text[pos] >= '1' && text[pos] <= '9')
		{
			skipDigits();
		}
		else
		{
			fail("invalid number");
		}
		if (pos < text.Length && text[pos] == '.')
		{
			pos++;
			if (skipDigits() == 0)
			{
				fail("expected a digit after '.'");
			}
		}
		if (pos < text.Length && (text[pos] == 'e' || text[pos] == 'E'))
		{
			pos++;
			if (pos < text.Length && (text[pos] == '+' || text[pos] == '-'))
			{
				pos++;
			}
			if (skipDigits() == 0)
			{
				fail("expected a digit in exponent");
			}
		}
		double d = double.Parse(text.Substring(start, pos - start), NumberStyles.Float, CultureInfo.InvariantCulture);
		if (double.IsInfinity(d))
		{
			pos = start;
			fail("number out of range");
		}
		return d;
	}

	private int skipDigits()
	{
		int count = 0;
		while (pos < text.Length && text[pos] >= '0' && text[pos] <= '9')
		{
			pos++;
			count++;
		}
		return count;
	}

	private void parseLiteral(string word)
	{
		if (pos + word.Length > text.Length || string.CompareOrdinal(text, pos, word, 0, word.Length) != 0)
		{
			fail("expected " + word);
		}
		pos += word.Length;
	}

	private void expect(char c)
	{
		if (pos >= text.Length || text[pos] != c)
		{
			fail("expected '" + c + "'");
		}
		pos++;
	}

	private void enter()
	{
		depth++;
		if (depth > MAX_DEPTH)
		{
			fail("nesting deeper than " + MAX_DEPTH);
		}
	}
}


/// <summary>
/// The writer's half of the text rules, used by json.stringify for strings and keys.
/// </summary>
public partial class json
{
	/// <summary>
	/// Escapes a string's content for a JSON string literal, without the surrounding quotes: quote
	/// and backslash get a backslash, control characters their short escape or \u00XX. Everything
	/// else, non-ASCII included, is kept as it is, so JSONParse.ce reads the text back to the same
	/// string. A null string gives an empty one.
	/// </summary>
	public static string json_encode(string s)
	{
		if (s == null)
		{
			return string.Empty;
		}
		StringBuilder sb = null;
		for (int i = 0; i < s.Length; i++)
		{
			char c = s[i];
			string escaped = null;
			switch (c)
			{
				case '"': escaped = "\\\""; break;
				case '\\': escaped = "\\\\"; break;
				case '\b': escaped = "\\b"; break;
				case '\f': escaped = "\\f"; break;
				case '\n': escaped = "\\n"; break;
				case '\r': escaped = "\\r"; break;
				case '\t': escaped = "\\t"; break;
				default:
					if (c < ' ')
					{
						escaped = "\\u" + ((int)c).ToString("x4", CultureInfo.InvariantCulture);
					}
					break;
			}
			if (escaped != null)
			{
				if (sb == null)
				{
					sb = new StringBuilder(s.Length + 16);
					sb.Append(s, 0, i);
				}
				sb.Append(escaped);
			}
			else if (sb != null)
			{
				sb.Append(c);
			}
		}
		return (sb == null ? s : sb.ToString());
	}
}

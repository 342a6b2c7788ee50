// Stands in for SimpleJSON, the small JSON reader the game bundled as a script library. Written
// from its callers in src/ (JsonParser, NetworkHandler, Utility): parse text into nodes, read
// them by key or index, print them back as compact JSON.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
    public static class JSON
    {
        /// <summary>Parses one JSON value; empty or malformed text throws FormatException.</summary>
        public static JSONNode Parse(string text)
        {
            Parser parser = new Parser(text ?? string.Empty);
            JSONNode node = parser.ParseValue();
            parser.SkipSpace();
            if (parser.pos != parser.text.Length) throw parser.Error("text after the value");
            return node;
        }

        private class Parser
        {
            public readonly string text;
            public int pos;

            public Parser(string text) { this.text = text; }

            public FormatException Error(string what) =>
                new FormatException("JSON parse error: " + what + " at position " + pos);

            public void SkipSpace()
            {
                while (pos < text.Length && char.IsWhiteSpace(text[pos])) pos++;
            }

            private char Next()
            {
                SkipSpace();
                if (pos >= text.Length) throw Error("unexpected end");
                return text[pos];
            }

            private void Expect(char c)
            {
                if (Next() != c) throw Error("expected '" + c + "'");
                pos++;
            }

            public JSONNode ParseValue()
            {
                char c = Next();
                if (c == '{') return ParseObject();
                if (c == '[') return ParseArray();
                if (c == '"') { string s = ParseString(); return new JSONNode(s, Quote(s)); }
                if (c == '-' || char.IsDigit(c)) { string n = ParseNumber(); return new JSONNode(n, n); }
                if (Word("true")) return new JSONNode("true", "true");
                if (Word("false")) return new JSONNode("false", "false");
                if (Word("null")) return new JSONNode(string.Empty, "null");
                throw Error("unexpected '" + c + "'");
            }

            private bool Word(string word)
            {
                if (string.CompareOrdinal(text, pos, word, 0, word.Length) != 0) return false;
                pos += word.Length;
                return true;
            }

            private JSONNode ParseObject()
            {
                JSONObject obj = new JSONObject();
                Expect('{');
                if (Next() == '}') { pos++; return obj; }
                while (true)
                {
                    if (Next() != '"') throw Error("expected a key");
                    string key = ParseString();
                    Expect(':');
                    obj.Set(key, ParseValue());
                    if (Next() == ',') { pos++; continue; }
                    Expect('}');
                    return obj;
                }
            }

            private JSONNode ParseArray()
            {
                JSONArray array = new JSONArray();
                Expect('[');
                if (Next() == ']') { pos++; return array; }
                while (true)
                {
                    array.items.Add(ParseValue());
                    if (Next() == ',') { pos++; continue; }
                    Expect(']');
                    return array;
                }
            }

            private string ParseString()
            {
                pos++; // opening quote
                StringBuilder sb = new StringBuilder();
                while (true)
                {
                    if (pos >= text.Length) throw Error("unterminated string");
                    char c = text[pos++];
                    if (c == '"') return sb.ToString();
                    if (c != '\\') { sb.Append(c); continue; }
                    if (pos >= text.Length) throw Error("unterminated string");
                    char e = text[pos++];
                    switch (e)
                    {
                        case '"': case '\\': case '/': sb.Append(e); break;
                        case 'b': sb.Append('\b'); break;
                        case 'f': sb.Append('\f'); break;
                        case 'n': sb.Append('\n'); break;
                        case 'r': sb.Append('\r'); break;
                        case 't': sb.Append('\t'); break;
                        case 'u':
                            if (pos + 4 > text.Length ||
                                !int.TryParse(text.Substring(pos, 4), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int code))
                                throw Error("bad \\u escape");
                            sb.Append((char)code);
                            pos += 4;
                            break;
                        default: throw Error("bad escape");
                    }
                }
            }

            private string ParseNumber()
            {
                int start = pos;
                if (text[pos] == '-') pos++;
                while (pos < text.Length && "0123456789.eE+-".IndexOf(text[pos]) >= 0) pos++;
                string number = text.Substring(start, pos - start);
                if (!double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out _))
                    throw Error("bad number '" + number + "'");
                return number;
            }
        }

        internal static string Quote(string s)
        {
            StringBuilder sb = new StringBuilder("\"");
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
                        else sb.Append(c);
                        break;
                }
            }
            return sb.Append('"').ToString();
        }
    }

    /// <summary>
    /// A parsed value. This base class is a string, number, true, false or null, or a missing
    /// key: a missing key (and JSON null) has Value "", AsInt 0, and gives an empty object or
    /// array from AsObject or AsArray. Reading any key or index of a node that lacks it gives a
    /// missing node, never null.
    /// </summary>
    public class JSONNode
    {
        private readonly string value = string.Empty;
        private readonly string json = string.Empty;

        internal JSONNode() { }

        internal JSONNode(string value, string json)
        {
            this.value = value;
            this.json = json;
        }

        public virtual JSONNode this[string key] => new JSONNode();

        public virtual JSONNode this[int index] => new JSONNode();

        /// <summary>A string's unescaped text, a number's text as written, "true"/"false"; else "".</summary>
        public virtual string Value => value;

        public virtual int Count => 0;

        /// <summary>The number in Value, fractions dropped; 0 if Value is not a number.</summary>
        public int AsInt =>
            double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? (int)d : 0;

        public float AsFloat =>
            float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f;

        /// <summary>This node if it is an object, else a new empty object.</summary>
        public virtual JSONNode AsObject => new JSONObject();

        /// <summary>This node if it is an array, else a new empty array.</summary>
        public virtual JSONArray AsArray => new JSONArray();

        /// <summary>Compact JSON text; "" for a missing key.</summary>
        public override string ToString() => json;
    }

    public class JSONArray : JSONNode
    {
        internal readonly List<JSONNode> items = new List<JSONNode>();

        internal JSONArray() { }

        public override JSONNode this[int index] =>
            index >= 0 && index < items.Count ? items[index] : new JSONNode();

        public override int Count => items.Count;

        public override JSONArray AsArray => this;

        public override string ToString() => "[" + string.Join(",", items) + "]";
    }

    /// <summary>A JSON object; keys keep their order, a repeated key keeps its last value.</summary>
    internal class JSONObject : JSONNode
    {
        private readonly List<string> keys = new List<string>();
        private readonly Dictionary<string, JSONNode> values = new Dictionary<string, JSONNode>();

        internal void Set(string key, JSONNode node)
        {
            if (!values.ContainsKey(key)) keys.Add(key);
            values[key] = node;
        }

        public override JSONNode this[string key] =>
            key != null && values.TryGetValue(key, out JSONNode node) ? node : new JSONNode();

        public override int Count => keys.Count;

        public override JSONNode AsObject => this;

        public override string ToString()
        {
            List<string> parts = new List<string>();
            foreach (string key in keys) parts.Add(JSON.Quote(key) + ":" + values[key]);
            return "{" + string.Join(",", parts) + "}";
        }
    }
}

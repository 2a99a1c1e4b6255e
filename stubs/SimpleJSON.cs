// Stand-in for the SimpleJSON library, which NuGet does not serve: a small JSON tree with its parser
// and writer, holding only the members that Correlator calls. The enums stay in src/SimpleJSON.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SimpleJSON
{
    public abstract class JSONNode
    {
        public virtual string Value => "";
        public JSONArray AsArray => this as JSONArray;
        public JSONObject AsObject => this as JSONObject;

        /// <summary>
        /// Null when the key is missing.
        /// </summary>
        public virtual JSONNode this[string key] { get { return null; } set { } }

        public virtual void Add(string key, JSONNode item)
        {
        }

        public void Add(JSONNode item)
        {
            Add(null, item);
        }

        public static implicit operator JSONNode(string value) => new JSONValue(value, value != null);

        public static implicit operator JSONNode(int value) => new JSONValue(value.ToString(), false);
    }

    public class JSONArray : JSONNode, IEnumerable<JSONNode>
    {
        readonly List<JSONNode> items = new List<JSONNode>();

        /// <summary>
        /// Appends the item; the key is ignored.
        /// </summary>
        public override void Add(string key, JSONNode item) => items.Add(item);

        public IEnumerator<JSONNode> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => "[" + string.Join(",", items) + "]";
    }

    public class JSONObject : JSONNode
    {
        readonly Dictionary<string, JSONNode> items = new Dictionary<string, JSONNode>();

        public override JSONNode this[string key]
        {
            // A missing key gives an actual null here, whereas SimpleJSON's JSONObject returns a
            // placeholder node that compares equal to null but can still be indexed.
            get { return items.TryGetValue(key, out var item) ? item : null; }
            set { items[key] = value; }
        }

        public override void Add(string key, JSONNode item) => items[key] = item;

        public override string ToString() => "{" + string.Join(",", items.Select(z => JSON.Quote(z.Key) + ":" + z.Value)) + "}";
    }

    /// <summary>
    /// A string, number, true, false or null (whose Value is null).
    /// </summary>
    class JSONValue : JSONNode
    {
        readonly string value;
        readonly bool quoted;

        public JSONValue(string value, bool quoted)
        {
            this.value = value;
            this.quoted = quoted;
        }

        public override string Value => value;

        public override string ToString() => quoted ? JSON.Quote(value) : value ?? "null";
    }

    public static class JSON
    {
        static readonly Regex literal = new Regex(@"\G(-?\d+(\.\d+)?([eE][+-]?\d+)?|true|false|null)");
        const string escapes = "\"\\/bfnrt", escaped = "\"\\/\b\f\n\r\t";

        /// <summary>
        /// Throws a FormatException on malformed text.
        /// </summary>
        public static JSONNode Parse(string text)
        {
            int i = 0;
            var node = Read(text, ref i);
            if (Next(text, ref i, false) != '\0')
                throw new FormatException("Unexpected text at " + i);
            return node;
        }

        static char Next(string text, ref int i, bool required = true)
        {
            while (i < text.Length && char.IsWhiteSpace(text[i]))
                i++;
            if (i < text.Length)
                return text[i];
            if (required)
                throw new FormatException("Unexpected end");
            return '\0';
        }

        static JSONNode Read(string text, ref int i)
        {
            char c = Next(text, ref i);
            if (c == '"')
                return new JSONValue(ReadString(text, ref i), true);
            if (c != '{' && c != '[')
            {
                var match = literal.Match(text, i);
                if (!match.Success)
                    throw new FormatException("Unexpected text at " + i);
                i += match.Length;
                // A null literal gets a null Value here, whereas SimpleJSON's JSONNull reports
                // "null" as its Value.
                return new JSONValue(match.Value == "null" ? null : match.Value, false);
            }

            JSONNode node = c == '{' ? (JSONNode)new JSONObject() : new JSONArray();
            char end = c == '{' ? '}' : ']';
            i++;
            if (Next(text, ref i) == end)
            {
                i++;
                return node;
            }
            while (true)
            {
                string key = null;
                if (c == '{')
                {
                    if (Next(text, ref i) != '"')
                        throw new FormatException("Expected a key at " + i);
                    key = ReadString(text, ref i);
                    Expect(text, ref i, ':');
                }
                node.Add(key, Read(text, ref i));
                if (Next(text, ref i) == end)
                {
                    i++;
                    return node;
                }
                Expect(text, ref i, ',');
            }
        }

        static void Expect(string text, ref int i, char c)
        {
            if (Next(text, ref i) != c)
                throw new FormatException("Expected " + c + " at " + i);
            i++;
        }

        static string ReadString(string text, ref int i)
        {
            var result = new StringBuilder();
            while (true)
            {
                if (++i >= text.Length)
                    throw new FormatException("Unterminated string");
                char c = text[i];
                if (c == '"')
                {
                    i++;
                    return result.ToString();
                }
                if (c == '\\')
                {
                    c = ++i < text.Length ? text[i] : '\0';
                    if (c == 'u' && i + 4 < text.Length)
                    {
                        result.Append((char)Convert.ToInt32(text.Substring(i + 1, 4), 16));
                        i += 4;
                        continue;
                    }
                    int k = escapes.IndexOf(c);
                    if (k < 0)
                        throw new FormatException("Bad escape at " + i);
                    c = escaped[k];
                }
                result.Append(c);
            }
        }

        internal static string Quote(string value)
        {
            var result = new StringBuilder("\"");
            foreach (char c in value)
            {
                int k = c == '/' ? -1 : escaped.IndexOf(c);
                if (k >= 0)
                    result.Append('\\').Append(escapes[k]);
                else if (c < ' ')
                    result.Append("\\u").Append(((int)c).ToString("x4"));
                else
                    result.Append(c);
            }
            return result.Append('"').ToString();
        }
    }
}

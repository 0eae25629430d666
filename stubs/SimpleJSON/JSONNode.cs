// Replacement of the rest of the JSON library whose JSONArray.cs is in src/SimpleJSON: the node
// types and the parser that RankingFacade and JSONArray call, written from those callers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SimpleJSON
{
	public enum JSONBinaryTag : byte { Array = 1, Class = 2, Value = 3 }

	public class JSONNode
	{
		/// <summary>
		/// In this stub, a missing index or key in the base node gives an empty JSONLazyCreator,
		/// whereas SimpleJSON's base JSONNode returns null there.
		/// </summary>
		public virtual JSONNode this[int aIndex] { get { return new JSONLazyCreator(this); } set { } }
		public virtual JSONNode this[string aKey] { get { return new JSONLazyCreator(this); } set { } }
		public virtual string Value { get { return ""; } set { } }
		public virtual int Count { get { return 0; } }
		public virtual void Add(string aKey, JSONNode aItem) { }
		public virtual JSONNode Remove(int aIndex) { return null; }
		public virtual JSONNode Remove(JSONNode aNode) { return aNode; }
		public virtual IEnumerable<JSONNode> Childs { get { yield break; } }
		public virtual void Serialize(BinaryWriter aWriter) { }

		public override string ToString() { return "JSONNode"; }
		public virtual string ToString(string aPrefix) { return ToString(); }

		public virtual int AsInt
		{
			get
			{
				double v;
				return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? (int)v : 0;
			}
		}

		public virtual JSONArray AsArray { get { return this as JSONArray; } }

		internal static string Quote(string s)
		{
			var sb = new StringBuilder("\"");
			foreach (char c in s)
			{
				if (c == '"' || c == '\\') sb.Append('\\').Append(c);
				else if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
				else sb.Append(c);
			}
			return sb.Append('"').ToString();
		}
	}

	/// <summary>A JSON object: keyed children in the order they came.</summary>
	public class JSONClass : JSONNode
	{
		private List<KeyValuePair<string, JSONNode>> m_Dict = new List<KeyValuePair<string, JSONNode>>();

		public override JSONNode this[string aKey]
		{
			get
			{
				int i = m_Dict.FindIndex(kv => kv.Key == aKey);
				return i < 0 ? new JSONLazyCreator(this) : m_Dict[i].Value;
			}
			set { Add(aKey, value); }
		}

		public override void Add(string aKey, JSONNode aItem)
		{
			int i = m_Dict.FindIndex(kv => kv.Key == aKey);
			if (i < 0) m_Dict.Add(new KeyValuePair<string, JSONNode>(aKey, aItem));
			else m_Dict[i] = new KeyValuePair<string, JSONNode>(aKey, aItem);
		}

		public override string ToString()
		{
			var parts = m_Dict.ConvertAll(kv => Quote(kv.Key) + ":" + kv.Value.ToString());
			return "{" + string.Join(", ", parts.ToArray()) + "}";
		}

		public override void Serialize(BinaryWriter aWriter)
		{
			aWriter.Write((byte)JSONBinaryTag.Class);
			aWriter.Write(m_Dict.Count);
			foreach (var kv in m_Dict)
			{
				aWriter.Write(kv.Key);
				kv.Value.Serialize(aWriter);
			}
		}
	}

	/// <summary>A string, number, true, false or null, kept as its text.</summary>
	public class JSONData : JSONNode
	{
		private string m_Data;

		public JSONData(string aData) { m_Data = aData; }

		public override string Value { get { return m_Data; } set { m_Data = value; } }

		public override string ToString() { return Quote(m_Data); }

		public override void Serialize(BinaryWriter aWriter)
		{
			// Always writes the text under the Value tag. SimpleJSON also writes numbers and
			// booleans under tags of their own, which this enum lacks.
			aWriter.Write((byte)JSONBinaryTag.Value);
			aWriter.Write(m_Data);
		}
	}

	/// <summary>What a missing key or index reads as: an empty value.</summary>
	public class JSONLazyCreator : JSONNode
	{
		/// <summary>
		/// In SimpleJSON a missing entry compares equal to null, and assigning into it adds it to
		/// the parent. Here it is never == null, and writes to it are dropped.
		/// </summary>
		private JSONNode m_Node;

		public JSONLazyCreator(JSONNode aNode) { m_Node = aNode; }

		public override string ToString() { return ""; }
	}

	public static class JSON
	{
		/// <summary>Parses JSON text; null when the text is not JSON.</summary>
		public static JSONNode Parse(string aJSON)
		{
			// Gives null for text that is not exact JSON. SimpleJSON's parser accepts much
			// malformed text and throws only on some of it.
			if (aJSON == null) return null;
			int i = 0;
			try
			{
				JSONNode n = parseValue(aJSON, ref i);
				skip(aJSON, ref i);
				return i == aJSON.Length ? n : null;
			}
			catch (FormatException)
			{
				return null;
			}
		}

		static void skip(string s, ref int i)
		{
			while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
		}

		static char next(string s, ref int i)
		{
			skip(s, ref i);
			if (i >= s.Length) throw new FormatException("unexpected end");
			return s[i];
		}

		static void expect(string s, ref int i, char c)
		{
			if (next(s, ref i) != c) throw new FormatException("expected " + c);
			i++;
		}

		static JSONNode parseValue(string s, ref int i)
		{
			char c = next(s, ref i);
			if (c == '{')
			{
				var obj = new JSONClass();
				i++;
				if (next(s, ref i) == '}') { i++; return obj; }
				do
				{
					skip(s, ref i);
					string key = parseString(s, ref i);
					expect(s, ref i, ':');
					obj.Add(key, parseValue(s, ref i));
				} while (separator(s, ref i, '}'));
				return obj;
			}
			if (c == '[')
			{
				var arr = new JSONArray();
				i++;
				if (next(s, ref i) == ']') { i++; return arr; }
				do arr.Add(null, parseValue(s, ref i)); while (separator(s, ref i, ']'));
				return arr;
			}
			if (c == '"') return new JSONData(parseString(s, ref i));
			foreach (string word in new[] { "true", "false", "null" })
				if (string.CompareOrdinal(s, i, word, 0, word.Length) == 0)
				{
					i += word.Length;
					return new JSONData(word);
				}
			int start = i;
			while (i < s.Length && "+-.eE0123456789".IndexOf(s[i]) >= 0) i++;
			double d;
			string number = s.Substring(start, i - start);
			if (!double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) throw new FormatException("bad value");
			return new JSONData(number);
		}

		// true after a comma, false after the closing character.
		static bool separator(string s, ref int i, char close)
		{
			char c = next(s, ref i);
			i++;
			if (c == ',') return true;
			if (c == close) return false;
			throw new FormatException("expected , or " + close);
		}

		static string parseString(string s, ref int i)
		{
			if (i >= s.Length || s[i] != '"') throw new FormatException("expected string");
			var sb = new StringBuilder();
			for (i++; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '"') { i++; return sb.ToString(); }
				if (c != '\\') { sb.Append(c); continue; }
				if (++i >= s.Length) break;
				switch (s[i])
				{
					case 'n': sb.Append('\n'); break;
					case 't': sb.Append('\t'); break;
					case 'r': sb.Append('\r'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u':
						if (i + 4 >= s.Length) throw new FormatException("bad escape");
						sb.Append((char)Convert.ToInt32(s.Substring(i + 1, 4), 16));
						i += 4;
						break;
					default: sb.Append(s[i]); break;
				}
			}
			throw new FormatException("unterminated string");
		}
	}
}

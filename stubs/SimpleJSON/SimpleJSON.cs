// Stand-in for SimpleJSON (the classic API with JSONClass and JSONData): a small JSON reader and writer.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON {

	/// <summary>
	/// A JSON value. A missing key or index reads as a node whose string is null, whose numbers are 0
	/// and whose ToString() is "" (and Parse("") gives such a node again).
	/// </summary>
	public class JSONNode {
		/// <summary>
		/// Only reading works through these indexers in this stub, whereas classic SimpleJSON also
		/// has setters on both indexers and on Value; here new entries go in only through
		/// JSONClass.Add and JSONArray.Add.
		/// </summary>
		public virtual JSONNode this[string aKey] { get { return new JSONNode(); } }
		public virtual JSONNode this[int aIndex] { get { return new JSONNode(); } }
		public virtual int Count { get { return 0; } }

		/// <summary>The text of a value; "" for an object or array, null for a missing node.</summary>
		protected virtual string Value { get { return null; } }

		public virtual int AsInt {
			get {
				int i;
				double d;
				if (int.TryParse(Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
				return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (int)d : 0;
			}
		}
		public virtual float AsFloat {
			get {
				float f;
				return float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : 0f;
			}
		}

		public override string ToString() { return ""; }

		public static implicit operator JSONNode(string s) { return new JSONData(s); }
		public static implicit operator string(JSONNode d) { return (object)d == null ? null : d.Value; }

		internal static string Quote(string s) {
			var sb = new StringBuilder("\"");
			foreach (char c in s ?? "") {
				switch (c) {
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				default:
					if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4"));
					else sb.Append(c);
					break;
				}
			}
			return sb.Append('"').ToString();
		}

		/// <summary>Reads JSON text; blank text gives a missing node, bad text throws.</summary>
		public static JSONNode Parse(string aJSON) {
			if (string.IsNullOrWhiteSpace(aJSON)) return new JSONNode();
			int pos = 0;
			JSONNode node = ReadValue(aJSON, ref pos);
			SkipSpace(aJSON, ref pos);
			if (pos != aJSON.Length) throw new System.FormatException("JSON: unexpected text at " + pos);
			return node;
		}

		static void SkipSpace(string s, ref int pos) {
			while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++;
		}

		static void Expect(string s, ref int pos, char c) {
			SkipSpace(s, ref pos);
			if (pos >= s.Length || s[pos] != c) throw new System.FormatException("JSON: expected '" + c + "' at " + pos);
			pos++;
		}

		static JSONNode ReadValue(string s, ref int pos) {
			SkipSpace(s, ref pos);
			if (pos >= s.Length) throw new System.FormatException("JSON: unexpected end");
			char c = s[pos];
			if (c == '{') {
				var obj = new JSONClass();
				pos++;
				SkipSpace(s, ref pos);
				if (pos < s.Length && s[pos] == '}') { pos++; return obj; }
				while (true) {
					SkipSpace(s, ref pos);
					if (pos >= s.Length || s[pos] != '"') throw new System.FormatException("JSON: expected a key at " + pos);
					string key = ReadString(s, ref pos);
					Expect(s, ref pos, ':');
					obj.Add(key, ReadValue(s, ref pos));
					SkipSpace(s, ref pos);
					if (pos < s.Length && s[pos] == ',') { pos++; continue; }
					Expect(s, ref pos, '}');
					return obj;
				}
			}
			if (c == '[') {
				var arr = new JSONArray();
				pos++;
				SkipSpace(s, ref pos);
				if (pos < s.Length && s[pos] == ']') { pos++; return arr; }
				while (true) {
					arr.Add(null, ReadValue(s, ref pos));
					SkipSpace(s, ref pos);
					if (pos < s.Length && s[pos] == ',') { pos++; continue; }
					Expect(s, ref pos, ']');
					return arr;
				}
			}
			if (c == '"') return new JSONData(ReadString(s, ref pos));
			int start = pos;
			while (pos < s.Length && ",:]} \t\r\n".IndexOf(s[pos]) < 0) pos++;
			string word = s.Substring(start, pos - start);
			if (word == "null") return new JSONNode();
			if (word.Length == 0) throw new System.FormatException("JSON: unexpected '" + c + "' at " + start);
			return new JSONData(word, false);
		}

		static string ReadString(string s, ref int pos) {
			var sb = new StringBuilder();
			pos++;
			while (true) {
				if (pos >= s.Length) throw new System.FormatException("JSON: unterminated string");
				char c = s[pos++];
				if (c == '"') return sb.ToString();
				if (c != '\\') { sb.Append(c); continue; }
				char e = s[pos++];
				switch (e) {
				case 'n': sb.Append('\n'); break;
				case 'r': sb.Append('\r'); break;
				case 't': sb.Append('\t'); break;
				case 'b': sb.Append('\b'); break;
				case 'f': sb.Append('\f'); break;
				case 'u': sb.Append((char)int.Parse(s.Substring(pos, 4), NumberStyles.HexNumber)); pos += 4; break;
				default: sb.Append(e); break;
				}
			}
		}
	}

	/// <summary>A string, number or true/false. Strings (everything built in code) are written quoted.</summary>
	public class JSONData : JSONNode {
		string data;
		bool quoted;

		public JSONData(string aData) : this(aData, true) { }
		internal JSONData(string aData, bool aQuoted) { data = aData; quoted = aQuoted; }

		protected override string Value { get { return data; } }
		/// <summary>
		/// Numbers and true/false read from text are written back bare here, because the parser
		/// makes them with quoted set to false; classic SimpleJSON writes every JSONData in quotes.
		/// </summary>
		public override string ToString() { return quoted ? Quote(data) : data; }
	}

	/// <summary>A JSON object; keys keep their order, and adding a key again replaces its value.</summary>
	public class JSONClass : JSONNode {
		readonly List<KeyValuePair<string, JSONNode>> items = new List<KeyValuePair<string, JSONNode>>();

		public override JSONNode this[string aKey] {
			get {
				foreach (var kv in items)
					if (kv.Key == aKey) return kv.Value;
				return new JSONNode();
			}
		}
		public override JSONNode this[int aIndex] {
			get { return aIndex >= 0 && aIndex < items.Count ? items[aIndex].Value : new JSONNode(); }
		}
		public override int Count { get { return items.Count; } }
		protected override string Value { get { return ""; } }

		public void Add(string aKey, JSONNode aItem) {
			aItem = aItem ?? new JSONNode();
			int i = items.FindIndex(kv => kv.Key == aKey);
			if (i >= 0) items[i] = new KeyValuePair<string, JSONNode>(aKey, aItem);
			else items.Add(new KeyValuePair<string, JSONNode>(aKey, aItem));
		}

		public override string ToString() {
			var sb = new StringBuilder("{");
			foreach (var kv in items) {
				if (sb.Length > 1) sb.Append(',');
				string v = kv.Value.ToString();
				sb.Append(Quote(kv.Key)).Append(':').Append(v.Length == 0 ? "null" : v);
			}
			return sb.Append('}').ToString();
		}
	}

	/// <summary>A JSON array; Add appends and ignores the key.</summary>
	public class JSONArray : JSONNode {
		readonly List<JSONNode> items = new List<JSONNode>();

		public override JSONNode this[int aIndex] {
			get { return aIndex >= 0 && aIndex < items.Count ? items[aIndex] : new JSONNode(); }
		}
		public override int Count { get { return items.Count; } }
		protected override string Value { get { return ""; } }

		public void Add(string aKey, JSONNode aItem) { items.Add(aItem ?? new JSONNode()); }

		public override string ToString() {
			var sb = new StringBuilder("[");
			foreach (var n in items) {
				if (sb.Length > 1) sb.Append(',');
				string v = n.ToString();
				sb.Append(v.Length == 0 ? "null" : v);
			}
			return sb.Append(']').ToString();
		}
	}

	/// <summary>SimpleJSON's static entry point, as CutSceneCtl calls it.</summary>
	public static class JSON {
		public static JSONNode Parse(string aJSON) { return JSONNode.Parse(aJSON); }
	}
}

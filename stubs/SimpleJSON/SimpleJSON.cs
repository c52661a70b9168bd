// Stand-in for the SimpleJSON library (not on this machine): a tree of JSON nodes; parsing is handed to System.Text.Json.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			using (JsonDocument doc = JsonDocument.Parse(text)) {
				return JSONNode.From(doc.RootElement);
			}
		}
	}

	public abstract class JSONNode
	{
		static readonly JsonSerializerOptions quoting = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		public virtual JSONNode this[string key] { get { return null; } set { } }
		public virtual string Value { get { return ""; } }
		public virtual JSONClass AsObject { get { return this as JSONClass; } }

		public bool AsBool
		{
			get {
				bool b;
				// A value other than true or false reads as false here, while SimpleJSON's AsBool
				// counts any other non-empty value as true.
				return bool.TryParse(Value, out b) && b;
			}
		}

		// A missing key reads as a node equal to null, as SimpleJSON's callers test it.
		public static bool operator ==(JSONNode a, object b)
		{
			if (b is null && a is JSONLazyCreator) return true;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return this == obj;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		internal static string Quote(string s)
		{
			return JsonSerializer.Serialize(s, quoting);
		}

		internal static JSONNode From(JsonElement e)
		{
			switch (e.ValueKind) {
			case JsonValueKind.Object:
				JSONClass c = new JSONClass();
				foreach (JsonProperty p in e.EnumerateObject()) c[p.Name] = From(p.Value);
				return c;
			case JsonValueKind.Array:
				JSONArray a = new JSONArray();
				foreach (JsonElement item in e.EnumerateArray()) a.items.Add(From(item));
				return a;
			case JsonValueKind.String:
				return new JSONData(e.GetString());
			default:
				return new JSONData(e.GetRawText(), false);
			}
		}
	}

	public class JSONData : JSONNode
	{
		readonly string value;
		readonly bool quoted;

		public JSONData(string value) : this(value, true) { }

		public JSONData(int value) : this(value.ToString(CultureInfo.InvariantCulture), false) { }

		internal JSONData(string value, bool quoted)
		{
			this.value = value;
			this.quoted = quoted;
		}

		public override string Value { get { return value; } }

		public override string ToString()
		{
			return quoted ? Quote(value) : value;
		}
	}

	public class JSONClass : JSONNode
	{
		readonly Dictionary<string, JSONNode> items = new Dictionary<string, JSONNode>();

		public override JSONNode this[string key]
		{
			get {
				JSONNode node;
				return items.TryGetValue(key, out node) ? node : new JSONLazyCreator(this, key);
			}
			set { items[key] = value; }
		}

		public override string ToString()
		{
			return "{" + string.Join(",", items.Select(p => Quote(p.Key) + ":" + p.Value)) + "}";
		}
	}

	/// <summary>
	/// Only ToString is kept here; SimpleJSON's JSONArray also has an int indexer, Count and Add.
	/// </summary>
	public class JSONArray : JSONNode
	{
		internal readonly List<JSONNode> items = new List<JSONNode>();

		public override string ToString()
		{
			return "[" + string.Join(",", items) + "]";
		}
	}

	// What a missing key reads as: equal to null; asking it for an object puts a new one under that key.
	public class JSONLazyCreator : JSONNode
	{
		readonly JSONNode parent;
		readonly string key;

		internal JSONLazyCreator(JSONNode parent, string key)
		{
			this.parent = parent;
			this.key = key;
		}

		public override JSONClass AsObject
		{
			get {
				JSONClass c = new JSONClass();
				parent[key] = c;
				return c;
			}
		}

		public override string ToString()
		{
			return "";
		}
	}
}

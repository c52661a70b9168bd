// Stand-in for Unity's engine classes (Unity is not on this machine): PlayerPrefs, kept in a JSON file as on a device.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		/// <summary>
		/// Only int and string values are kept. Unity's PlayerPrefs also stores floats.
		/// </summary>
		internal static string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-stand-in", "PlayerPrefs.json");
		static Dictionary<string, object> values;

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null) Load();
				return values;
			}
		}

		internal static void Load()
		{
			values = new Dictionary<string, object>();
			if (!File.Exists(path)) return;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
				foreach (JsonProperty p in doc.RootElement.EnumerateObject())
				{
					values[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : (object)p.Value.GetInt32();
				}
		}

		public static void Save()
		{
			Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path)));
			using (FileStream f = File.Create(path))
			using (var w = new Utf8JsonWriter(f, new JsonWriterOptions { Indented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
			{
				w.WriteStartObject();
				foreach (var kv in Values)
				{
					w.WritePropertyName(kv.Key);
					if (kv.Value is string s) w.WriteStringValue(s);
					else w.WriteNumberValue((int)kv.Value);
				}
				w.WriteEndObject();
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }

		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

		public static void SetInt(string key, int value) { Values[key] = value; }

		public static void SetString(string key, string value) { Values[key] = value; }
	}
}

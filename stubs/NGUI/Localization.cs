// Stand-in for the NGUI toolkit's Localization (outside code, not on this machine).
using System.Collections.Generic;
using UnityEngine;

// Texts from the "Localization" text resource: a header line, then `key,value` per line (a value
// may be quoted to hold commas; \n stands for a line break). A key it lacks comes back unchanged.
public static class Localization
{
	static Dictionary<string, string> mDictionary;

	public static string Get(string key)
	{
		if (mDictionary == null)
			Load();
		string value;
		if (mDictionary != null && mDictionary.TryGetValue(key, out value))
			return value;
		return key;
	}

	static void Load()
	{
		TextAsset asset = Resources.Load<TextAsset>("Localization");
		if (asset == null)
			return;
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		string[] lines = asset.text.Split('\n');
		for (int i = 1; i < lines.Length; i++)
		{
			string line = lines[i].TrimEnd('\r');
			int comma = line.IndexOf(',');
			if (comma <= 0)
				continue;
			string value = line.Substring(comma + 1);
			if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
				value = value.Substring(1, value.Length - 2).Replace("\"\"", "\"");
			dictionary[line.Substring(0, comma)] = value.Replace("\\n", "\n");
		}
		mDictionary = dictionary;
	}
}

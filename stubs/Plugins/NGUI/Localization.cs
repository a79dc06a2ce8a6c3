// Replacement for NGUI's Localization: the texts come from the game's Resources file "Localization",
// a CSV whose first line is "KEY,<language>,<language>,..." and whose other lines are "key,text,text,...";
// a text may be quoted ("...", with "" for a quote) and writes \n for a line break.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	static Dictionary<string, string[]> mDictionary;
	static string[] mLanguages;
	static int mIndex;
	static string mLanguage;

	// the language the texts are in; chosen languages are kept in PlayerPrefs "Language"
	public static string language
	{
		get
		{
			Load();
			return mLanguage;
		}
		set
		{
			Load();
			int index = System.Array.IndexOf(mLanguages, value);
			if (index < 0)
			{
				Debug.LogError("Localization has no language " + value);
				return;
			}
			mIndex = index;
			mLanguage = value;
			PlayerPrefs.SetString("Language", value);
			foreach (GameObject go in Engine.Objects)
			{
				foreach (UILocalize loc in go.GetComponents<UILocalize>())
					loc.SendMessage("OnLocalize", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	// the text of the key in the current language, or the key where there is none
	public static string Get(string key)
	{
		Load();
		if (key != null && mDictionary.TryGetValue(key, out string[] texts) && mIndex < texts.Length && texts[mIndex] != "")
			return texts[mIndex];
		return key;
	}

	static void Load()
	{
		if (mDictionary != null)
			return;
		mDictionary = new Dictionary<string, string[]>();
		mLanguages = new string[0];
		TextAsset asset = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
		if (asset == null)
		{
			Debug.LogError("Localization: no Resources file Localization");
			return;
		}
		bool header = true;
		foreach (string line in asset.text.Split('\n'))
		{
			if (line.Trim().Length == 0)
				continue;
			List<string> cells = ReadCsvLine(line.TrimEnd('\r'));
			if (header)
			{
				header = false;
				mLanguages = cells.GetRange(1, cells.Count - 1).ToArray();
				continue;
			}
			mDictionary[cells[0]] = cells.GetRange(1, cells.Count - 1).ToArray();
		}
		mLanguage = PlayerPrefs.GetString("Language", mLanguages.Length > 0 ? mLanguages[0] : "");
		mIndex = System.Math.Max(0, System.Array.IndexOf(mLanguages, mLanguage));
	}

	static List<string> ReadCsvLine(string line)
	{
		var cells = new List<string>();
		var cell = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (quoted)
			{
				if (c == '"' && i + 1 < line.Length && line[i + 1] == '"')
				{
					cell.Append('"');
					i++;
				}
				else if (c == '"')
					quoted = false;
				else
					cell.Append(c);
			}
			else if (c == '"')
				quoted = true;
			else if (c == ',')
			{
				cells.Add(cell.ToString().Replace("\\n", "\n"));
				cell.Clear();
			}
			else
				cell.Append(c);
		}
		cells.Add(cell.ToString().Replace("\\n", "\n"));
		return cells;
	}
}

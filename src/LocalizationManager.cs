/*
 * Reads the strings file into a map on the first Get, splitting each line at its first '=' and
 * turning a literal \n into a newline. A later duplicate key wins, and an unknown key returns
 * itself.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 文字列ファイル (Resources/Localization/strings.txt, KEY=text の行) からテキストを取得する
/// </summary>
public static class LocalizationManager
{
	static Dictionary<string, string> texts;

	public static string Get(string key)
	{
		if (texts == null)
		{
			texts = new Dictionary<string, string>();
			var asset = Resources.Load<TextAsset>("Localization/strings");
			foreach (var line in asset.text.Split('\n'))
			{
				int eq = line.IndexOf('=');
				if (eq > 0) texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).TrimEnd('\r').Replace("\\n", "\n");
			}
		}
		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}
}

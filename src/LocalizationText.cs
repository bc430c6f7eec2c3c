using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts by key. The table (Resources/Localization.txt) is tab-separated: a header row
/// "KEY" then one column per language name of SettingsMgr.arStrLangName, then one row per key.
/// "\n" in a text stands for a line break.
/// </summary>
public static class LocalizationText
{
	public const string NAME_TABLE_RES = "Localization";

	static Dictionary<string, string> dicText = new Dictionary<string, string>();

	/// <summary>
	/// Loads the texts of that language. A language the table does not hold, and an empty cell,
	/// take the first language's text.
	/// </summary>
	public static void SetLanguage(string strlang)
	{
		dicText.Clear();
		TextAsset textAsset = Resources.Load<TextAsset>(NAME_TABLE_RES);
		string[] arline = textAsset.text.Replace("\r", "").Split('\n');
		int icol = System.Array.IndexOf(arline[0].Split('\t'), strlang);
		for (int i = 1; i < arline.Length; ++i)
		{
			string[] arcell = arline[i].Split('\t');
			if (arcell.Length < 2)
			{
				continue;
			}
			string strtext = (icol > 0 && icol < arcell.Length && arcell[icol].Length > 0) ? arcell[icol] : arcell[1];
			dicText[arcell[0]] = strtext.Replace("\\n", "\n");
		}
	}

	/// <summary>
	/// A key the table does not hold comes back as itself.
	/// </summary>
	public static string GetText(string strkey)
	{
		string strtext;
		return (strkey != null && dicText.TryGetValue(strkey, out strtext)) ? strtext : strkey;
	}
}

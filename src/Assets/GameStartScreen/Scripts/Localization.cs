/*
 * Loads the key-to-phrase pairs for one language from the Localization text resource into a shared
 * static dictionary, and looks phrases up by key. Until Load succeeds, GetPhrase returns each key
 * unchanged.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class Localization : MonoBehaviour
{
	private static Dictionary<string, string> dictionary = new Dictionary<string, string>();

	public static string Language = "ru";

	// Load a language
	public static void Load(string language = "ru")
	{
		dictionary.Clear();
		Language = language;

		// Entries look like [key:phrase]. For [start:Play], the first pattern yields start and the
		// second yields Play.
		Regex lang_regex = new Regex(@"(?<=\[)\w+(?=:)");
		Regex phs_regex = new Regex(@"(?<=:)[^\]]+(?=\])");

		var ts = Resources.Load("Localization") as TextAsset;
		if (ts == null)
		{
			DialogBox.AddDialogBox("<size=20><color=red>\nText load error!!!</color></size>", "OK", null, null, null);
			return;
		}

		var str = new MyUtils.PushString(ts.text);
		var text = str.GetString(language);

		var lang_matches = lang_regex.Matches(text);
		var phs_matches = phs_regex.Matches(text);

		// Keys and phrases are paired by index, so a count mismatch aborts the load and leaves the
		// dictionary empty.
		if (lang_matches.Count != phs_matches.Count || lang_matches.Count == 0)
		{
			DialogBox.AddDialogBox("<size=20><color=red>\n" + language.ToUpper() + " lang load error!!!</color></size>", "OK", null, null, null);
			return;
		}

		for (var i = 0; i < phs_matches.Count; i++)
		{
			// A repeated key keeps its first phrase.
			if (!dictionary.ContainsKey(lang_matches[i].Value))
			{
				dictionary.Add(lang_matches[i].Value, phs_matches[i].Value);
			}
		}
	}
	// Get a phrase by key
	public static string GetPhrase(string key)
	{
		string phrase;

		if (dictionary.TryGetValue(key, out phrase))
		{
			return phrase;
		}

		return key;
	}
}

// Plain stand-in for NGUI's Localization: Get returns the current language's text for a key, or the key
// itself when there is none. The host gives the texts with Set (the stand-in's own way in, replacing
// NGUI's loading of Localization.txt).
using System.Collections.Generic;

public static class Localization
{
	static readonly Dictionary<string, Dictionary<string, string>> mTexts = new Dictionary<string, Dictionary<string, string>>();
	static string mLanguage = "English";

	public static string language
	{
		get { return mLanguage; }
		set { mLanguage = value; }
	}

	// Stand-in only: the text of key in language.
	public static void Set(string language, string key, string text)
	{
		Dictionary<string, string> texts;
		if (!mTexts.TryGetValue(language, out texts))
		{
			texts = new Dictionary<string, string>();
			mTexts[language] = texts;
		}
		texts[key] = text;
	}

	public static bool Exists(string key)
	{
		Dictionary<string, string> texts;
		return mTexts.TryGetValue(mLanguage, out texts) && texts.ContainsKey(key);
	}

	public static string Get(string key)
	{
		Dictionary<string, string> texts;
		string text;
		if (mTexts.TryGetValue(mLanguage, out texts) && texts.TryGetValue(key, out text)) return text;
		return key;
	}
}

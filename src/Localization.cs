using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// UI texts in the system language. Each language has one text asset under Resources/Texts,
/// "Localization_EN" and "Localization_CN", of key=value lines (blank lines and lines starting
/// with '#' are skipped). Traditional Chinese uses the CN texts.
/// </summary>
public class Localization
{
	#region Properties

	private const string TEXTS_PATH = "Texts/Localization_";

	private static Dictionary<string, string> texts;

	private static string textsLanguage;

	#endregion

	#region Private Methods

	private static void Load(string language)
	{
		texts = new Dictionary<string, string>();
		textsLanguage = language;

		TextAsset asset = Resources.Load<TextAsset>(TEXTS_PATH + (language == "EN" ? "EN" : "CN"));
		if (asset == null)
		{
			Debug.LogWarning("Localization texts not found for " + language);
			return;
		}

		foreach (string rawLine in asset.text.Split('\n'))
		{
			string line = rawLine.TrimEnd('\r');
			int split = line.IndexOf('=');
			if (line.Length == 0 || line.StartsWith("#") || split <= 0)
			{
				continue;
			}
			texts[line.Substring(0, split).Trim()] = line.Substring(split + 1);
		}
	}

	#endregion

	#region Public Methods

	public static void Init()
	{
		Load(GetLanguage());
	}

	/// <summary>
	/// "CN" for Simplified (or unspecified) Chinese, "CT" for Traditional Chinese, "EN" otherwise.
	/// </summary>
	public static string GetLanguage()
	{
		switch (Application.systemLanguage)
		{
			case SystemLanguage.Chinese:
			case SystemLanguage.ChineseSimplified:
				return "CN";
			case SystemLanguage.ChineseTraditional:
				return "CT";
			default:
				return "EN";
		}
	}

	/// <summary>
	/// The text for key in the current language; a missing key is logged and returned as is.
	/// </summary>
	public static string GetText(string key)
	{
		string language = GetLanguage();
		if (texts == null || textsLanguage != language)
		{
			Load(language);
		}

		string text;
		if (!texts.TryGetValue(key, out text))
		{
			Debug.LogWarning("Localization text not found: " + key);
			return key;
		}
		return text;
	}

	#endregion
}

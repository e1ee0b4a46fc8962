// Stand-in for the Smart Localization asset (SmartLocalization.LanguageManager): reads the key=value language
// files that ship with the game (Languages/<language>.txt beside the program) and answers GetTextValue.
using System.Collections.Generic;
using System.IO;

namespace SmartLocalization
{
	public class LanguageManager
	{
		public static LanguageManager Instance { get; } = new LanguageManager();
		Dictionary<string, string> texts = new Dictionary<string, string>();

		LanguageManager() { ChangeLanguage("English"); }

		public void ChangeLanguage(string language)
		{
			texts.Clear();
			foreach (var line in File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "Languages", language + ".txt")))
			{
				int eq = line.IndexOf('=');
				if (eq > 0) texts[line.Substring(0, eq)] = line.Substring(eq + 1);
			}
		}

		/// <summary>The text of the key in the current language; a key with no text answers itself.</summary>
		public string GetTextValue(string key) => texts.TryGetValue(key, out var v) ? v : key;
	}
}

using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

// Текст по ключу локализации, выводится в text_target
[System.Serializable]
public class Localization_module
{
	public string key_localization;	// ключ текста в языковом файле
	public string name;				// текущий текст
	public Text[] text_target;		// куда выводить текст

	public void Initialization()
	{
		if (!string.IsNullOrEmpty(key_localization)) name = LanguageManager.Instance.GetTextValue(key_localization);
		for (int i = 0; i < text_target.Length; i++)	{
			text_target[i].text = name;
		}
	}

	// Переключение языка: 0 - английский, 1 - русский
	public void Load_language()
	{
		LanguageManager.Instance.ChangeLanguage(PlayerPrefs.GetInt("language") == 1 ? "Russian" : "English");
	}
}

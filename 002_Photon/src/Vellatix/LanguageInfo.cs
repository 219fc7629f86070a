/*
 * The language item under the name the newer scripts use: a Language, so the catalogue's language
 * items answer to both names. Its calls go through Language and LanguageUtils, and LanguageChanged
 * is the Messenger's LanguageChanged message.
 */
using System;
using System.Collections;
using Vellatix.Json;

namespace Vellatix
{
	public class LanguageInfo : Language
	{
		public static event Action LanguageChanged
		{
			add { Messenger.AddListener(MessageCode.LanguageChanged, value); }
			remove { Messenger.RemoveListener(MessageCode.LanguageChanged, value); }
		}

		public static new LanguageInfo GetCurrentLanguage()
		{
			return Language.GetCurrentLanguage() as LanguageInfo;
		}

		/// <summary>
		/// Stores the choice in the app data and reloads the strings.
		/// </summary>
		public static void SetCurrentLanguage(LanguageInfo language)
		{
			SetCurrenLanguage(language);
			RegistryGame.SaveAppData();
			LanguageUtils.Reset();
		}
	}

	public static class LanguageInfoUtils
	{
		public static string Localize(string key, params object[] args)
		{
			return args.Length == 0 ? key.Localize() : key.Localize(args);
		}

		public static bool IsLocalized(string key)
		{
			return key.HasLocale();
		}

		/// <summary>
		/// Looks the key up in the given language's table alone; a missing key gives the key.
		/// </summary>
		public static string LocalizeByLanguage(string key, LanguageInfo language)
		{
			var table = language != null ? MiniJSON.jsonDecode(language.Load<UnityEngine.TextAsset>("text").text) as IDictionary : null;
			return table != null && table.Contains(key) ? (string)table[key] : key;
		}
	}
}

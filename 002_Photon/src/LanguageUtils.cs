/*
 * Lazily builds one string table from JSON language assets and uses it for lookups and formatting.
 * Load fills the table from the default language and then from the current one. Reset drops the
 * table and announces the change, so the next lookup rebuilds it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vellatix.Json;
using System;

public static class LanguageUtils
{	
	static Dictionary<string, string> locales;

	static void loadLanguage(SystemLanguage lang)
	{
		var language = Assets.GetItem<Language> (lang.ToString ());
		if (language == null) {
			Debug.LogWarning ("No Language File: "+lang);
			return;
		}

		var languageText = language.Load<TextAsset>("text");
		var newLocales = MiniJSON.jsonDecode(languageText.text) as IDictionary; 

		var entries = newLocales != null ? new Hashtable(newLocales) : new Hashtable();
		// Later loads overwrite earlier keys, so current-language entries replace English ones and
		// keys missing from it keep their English text.
		foreach (string key in entries.Keys) {
			locales[key] = (string)entries[key];
		}
	}

	static Dictionary<string, string> getLocales()
	{
		Load ();
		return locales;
	}

	public static bool HasLocale(this string str)
	{
		string val;
		if (getLocales ().TryGetValue (str, out val)) {
			return true;
		}
		return false;
	}

	public static string Localize(this string str)
	{
		string val;
		if (getLocales ().TryGetValue (str, out val)) {
			return val;
		}
		// Missing keys come back unchanged, so the key doubles as fallback text.
		return str;
	}

	public static string Localize(this string str, object arg)
	{
		try {
			return string.Format(str.Localize (), arg);
		} catch (Exception ex) {
			Debug.LogException(ex);
			// A bad format string or too few arguments is logged, and the raw key is returned
			// instead of the translation.
			return str;
		}
	}

	public static string Localize(this string str, params object[] args) 
	{
		try {
			return string.Format(str.Localize (), args);
		} catch (Exception ex) {
			Debug.LogException(ex);
			return str;
		}
	}

	public static void Reset()
	{
		if (locales != null) {
			locales.Clear();
			locales = null;
		}

		Messenger.Invoke (MessageCode.LanguageChanged);
	}

	public static void Load()
	{
		if (locales == null) {
			locales = new Dictionary<string, string>(1000);

			loadLanguage(Language.defaultLanguage);
			loadLanguage(Language.GetCurrentSystemLanguage());
		}
	}
} 

/*
 * Language assets, plus the stored choice of current language kept in app data under "language".
 */
using UnityEngine;

public class Language : Asset
{
	public const SystemLanguage defaultLanguage = SystemLanguage.English;

	public static void SetCurrenLanguage(Language language)
	{
		var appData = RegistryGame.LoadAppData ();

		appData["language"].asset = language;
	}

	public static void SetCurrentSystemLanguage(SystemLanguage sl)
	{
		var appData = RegistryGame.LoadAppData ();
		// FirstOrDefault stores null when no asset has that system language.
		appData ["language"].asset = Assets.GetItems<Language> ().FirstOrDefault (l => l.systemLanguage == sl);
	}

	public static Language GetCurrentLanguage()
	{
		var appData = RegistryGame.LoadAppData ();
		// Resolution order: the stored choice, then the asset named after the device language,
		// then the one named after English; the result is null if none exists.
		var language = appData.GetInChildOrDefault<Language>("language", l => l.GetAsset<Language>(), null);
		if (language != null) {
			return language;
		}

		var deviceLanguage = Assets.GetItem<Language>(Application.systemLanguage.ToString());
		if (deviceLanguage != null) {
			return deviceLanguage;
		}
		return Assets.GetItem<Language>(defaultLanguage.ToString());
	}

	public static SystemLanguage GetCurrentSystemLanguage()
	{
		Language currentLanguage = GetCurrentLanguage ();
		// Falls back to the device language when no asset resolves.
		return currentLanguage != null ? currentLanguage.systemLanguage : Application.systemLanguage;
	}

	public SystemLanguage systemLanguage;
}

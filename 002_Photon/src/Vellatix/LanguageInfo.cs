/*
 * The language item under the name the newer scripts use: the same catalogue item as Language,
 * with its string table.
 */
using System.Collections;
using Vellatix.Json;

namespace Vellatix
{
	public class LanguageInfo : Language
	{
	}

	public static class LanguageInfoUtils
	{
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

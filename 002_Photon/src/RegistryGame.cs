/*
 * Reads and writes the game's local save data as named root nodes in Registry: a global root
 * holding purchases, bought special offers and analytics data, a profile root holding assets, and
 * separate app and social roots. The global and profile roots are read and saved with the flag
 * true, while app and social use false. Each Save overload checks the node's name and logs an
 * error instead of saving a node from another root. The parameterless overloads reload a root and
 * save it back, and the section getters reload their root on every call.
 */
using UnityEngine;

/// <summary>
/// The registry save.
/// </summary>
public static class RegistryGame
{
	/// <summary>
	/// Loads the global game data.
	/// </summary>
	/// <returns>The global game data.</returns>
	public static Node LoadGlobalGameData()
	{
		// Once a global root exists it is returned directly, and the steps below never run.
		if (Registry.HasRoot("cryptGlbl"))
		{
			return Registry.GetRoot("cryptGlbl", true);
		}
		
		// A new, empty root, cached as the one later loads return.
		var result = Registry.GetRoot("cryptGlbl", true);

		// Purchases kept under the standalone cryptPrchs root are copied into the new global
		// node's purchases child, and that root is then deleted.
		if (Registry.HasRoot("cryptPrchs"))
		{
			var purchasesData = Registry.GetRoot("cryptPrchs", true);

			result["purchases"].CopyChildren(purchasesData);

			Registry.Delete("cryptPrchs");
		}

		// Saving right away lets the next call take the early return above.
		Registry.Save(result, true);

		return result;
	}

	/// <summary>
	/// Saves the global data.
	/// </summary>
	public static void SaveGlobalData()
	{
		RegistryGame.SaveGlobalData(RegistryGame.LoadGlobalGameData());
	}

	/// <summary>
	/// Saves the global data.
	/// </summary>
	/// <param name="data">Data.</param>
	public static void SaveGlobalData(Node data)
	{
		if (data.name != "cryptGlbl")
		{
			Debug.LogError("It's not GlobalData\n" + data);
			return;
		}

		Registry.Save(data, true);
	}

	/// <summary>
	/// Gets the purchases data.
	/// </summary>
	/// <returns>The purchases data.</returns>
	public static Node GetPurchasesData()
	{
		// SaveGlobalData accepts only a node named cryptGlbl, so edits to this child are saved by
		// passing the global root it came from.
		return RegistryGame.LoadGlobalGameData()["purchases"];
	}

	/// <summary>
	/// Gets the special offers data.
	/// </summary>
	/// <returns>The special offers data.</returns>
	public static Node GetSpecialOffersData()
	{
		return RegistryGame.LoadGlobalGameData()["boughtSpecialOffers"];
	}

	/// <summary>
	/// Gets the analytics data.
	/// </summary>
	/// <returns>The analytics data.</returns>
	public static Node GetAnalyticsData()
	{
		// SaveAnalyticsData expects a node named analyticsData and saves it with the flag false,
		// separately from the global root.
		return RegistryGame.LoadGlobalGameData()["analyticsData"];
	}

	/// <summary>
	/// Loads the app data.
	/// </summary>
	/// <returns>The app data.</returns>
	public static Node LoadAppData()
	{
		// There is no migration or immediate save here, unlike the global root.
		return Registry.GetRoot("app", false);
	}

	/// <summary>
	/// Saves the app data.
	/// </summary>
	public static void SaveAppData()
	{
		RegistryGame.SaveAppData(RegistryGame.LoadAppData());
	}

	/// <summary>
	/// Saves the app data.
	/// </summary>
	/// <param name="data">Data.</param>
	public static void SaveAppData(Node data)
	{
		if (data.name != "app")
		{
			Debug.LogError("It's not AppData\n" + data);
			return;
		}

		Registry.Save(data, false);
	}

	/// <summary>
	/// Saves the analytics data.
	/// </summary>
	/// <param name="data">Data.</param>
	public static void SaveAnalyticsData(Node data)
	{
		if (data.name != "analyticsData")
		{
			Debug.LogError("It's not Analytics Data\n" + data);
			return;
		}
		
		Registry.Save(data, false);
	}

	/// <summary>
	/// Loads the profile data.
	/// </summary>
	/// <returns>The profile data.</returns>
	public static Node LoadProfileData()
	{
		return Registry.GetRoot("cryptSave", true);
	}

	/// <summary>
	/// Saves the profile data.
	/// </summary>
	public static void SaveProfileData()
	{
		RegistryGame.SaveProfileData(RegistryGame.LoadProfileData());
	}

	/// <summary>
	/// Saves the profile data.
	/// </summary>
	/// <param name="data">Data.</param>
	public static void SaveProfileData(Node data)
	{
		if (data.name != "cryptSave")
		{
			Debug.LogError("It's not SaveData\n" + data);
			return;
		}

		Registry.Save(data, true);
	}

	/// <summary>
	/// Gets the assets data.
	/// </summary>
	/// <returns>The assets data.</returns>
	public static Node GetAssetsData()
	{
		return RegistryGame.LoadProfileData()["assets"];
	}

	/// <summary>
	/// Loads the social data.
	/// </summary>
	/// <returns>The social data.</returns>
	public static Node LoadSocialData()
	{
		return Registry.GetRoot("social", false);
	}

	/// <summary>
	/// Saves the social data.
	/// </summary>
	public static void SaveSocialData()
	{
		RegistryGame.SaveSocialData(RegistryGame.LoadSocialData());
	}

	/// <summary>
	/// Saves the social data.
	/// </summary>
	/// <param name="data">Data.</param>
	public static void SaveSocialData(Node data)
	{
		if (data.name != "social")
		{
			Debug.LogError("It's not SocialData\n" + data);
			return;
		}

		Registry.Save(data, false);
	}
}

/*
 * Loads named Node trees from PlayerPrefs and caches each root, so repeated GetRoot calls share
 * one object. Loading can AES-decode the stored text with an app key and the device identifier,
 * and Save reverses this by writing a node back under its name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Vellatix.Json;

public class Registry
{
	private static readonly Dictionary<string, Node> _roots = new Dictionary<string, Node>();

	//================================================x
	//	
	//	Cache
	//
	//================================================
	public static Node GetRoot(string key, bool decode)
	{
		Node root;
		// On a cache hit the decode flag is ignored.
		if(!_roots.TryGetValue(key, out root))
		{
			root = FromPrefs(key, decode);
			Debug.Log("Load " + key + "\n" + root);
			_roots.AddOrSet(key, root);
		}

		return root;
	}

	public static void Save(Node node, bool encode)
	{
		string saveKey = node.ToJson();

        if (encode)
        {
            // Data encoded here decodes only on a device with the same identifier.
            saveKey = AESUtils.Encode(saveKey, GetAppKey(), GetUniqueKey());
        }

        PlayerPrefs.SetString(node.name, saveKey);
        PlayerPrefs.Save();
	}

	public static void Delete(string key)
	{
		_roots.Remove(key);
		PlayerPrefs.DeleteKey(key);
		PlayerPrefs.Save();
	}

	public static void ClearCache()
	{
		_roots.Clear();
	}

	public static bool HasRoot(string key)
	{
		// Checks stored prefs only, so a cached root that was never saved reports false.
		return PlayerPrefs.HasKey(key);
	}

	//================================================x
	//	
	//	Private
	//
	//================================================
	private static Node FromPrefs(string key, bool decode)
	{
		string json = PlayerPrefs.GetString(key);
		if(string.IsNullOrEmpty(json))
		{
			return new Node(key);
		}

		try
            {

                if (decode)
                {
                    json = AESUtils.Decode(json, GetAppKey(), GetUniqueKey());
                }

                // The decoded top level must be a list; anything else throws into the catch.
                IList o = (IList)MiniJSON.jsonDecode(json);

                return new Node(o);
            }
		catch(System.Exception e)
		{
			// Failures yield an empty root, so a later Save overwrites the unreadable data.
			Debug.LogError("Error for load prefs " + key + " " + e + "\n" + json);
			return new Node(key);
		}
	}

    private static string GetAppKey()
    {
        return "APP_KEY_PLACEHOLDER";
    }

    private static string GetUniqueKey()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }
}

/*
 * Base class for catalogue items. It builds Resources paths and localization keys from the item's
 * fields, loads objects from those paths, and reads or prunes the item's entry in the shared game
 * data tree. Resource paths start with resourcePath, while text keys and data entries use the
 * object's name. Explicit casts convert between an item and its name through the Assets catalogue.
 */
using System;
using System.Text;
using UnityEngine;

public class Asset : ScriptableObject
{
    public string resourcePath;

    public string GetResourcePath(string key)
    {
        // Joins the parts as resourcePath@key: resourcePath "Items/Sword" with key "icon" gives
        // "Items/Sword@icon". The capacity is only a size hint.
        StringBuilder builder = new StringBuilder(resourcePath.Length + 1 + key.Length);
        builder.Append(this.resourcePath);
        builder.Append('@');
        builder.Append(key);
        return builder.ToString();
    }

    public string GetResourcePath(string key, int lod)
    {
        // Adds a level suffix: the same inputs with lod 2 give "Items/Sword@icon@2". The +2 in the
        // capacity covers up to two digits.
        StringBuilder builder = new StringBuilder(resourcePath.Length + 1 + key.Length + 1 + 2);
        builder.Append(this.resourcePath);
        builder.Append('@');
        builder.Append(key);
        builder.Append('@');
        builder.Append(lod);
        return builder.ToString();
    }
    
    public string GetPhotonResourcePath(string key)
    {
        StringBuilder builder = new StringBuilder(resourcePath.Length + 1 + key.Length);
        builder.Append(this.resourcePath);
        builder.Append('@');
        builder.Append(key);
        return builder.ToString();
    }

    public T Load<T>(string key) where T : UnityEngine.Object
    {
        string path = GetResourcePath(key);
        return Resources.Load(path, typeof(T)) as T;
    }
    
    public T LoadLod<T>(string key, int lod) where T : UnityEngine.Object
    {
        string path = GetResourcePath(key, lod);
        return Resources.Load(path, typeof(T)) as T;
    }
    
    /// <summary>
    /// Tries the requested level, then level 1, then the path with no level suffix, and returns the
    /// first hit, or null if all three miss.
    /// </summary>
    public T LoadLodOrDefault<T>(string key, int lod) where T : UnityEngine.Object
    {
        T asset = Resources.Load(GetResourcePath(key, lod), typeof(T)) as T;
        if (asset != null)
        {
            return asset;
        }

        asset = Resources.Load(GetResourcePath(key, 1), typeof(T)) as T;
        if (asset != null)
        {
            return asset;
        }

        asset = Resources.Load(GetResourcePath(key), typeof(T)) as T;
        if (asset != null)
        {
            return asset;
        }

        return null;
    }

    public T GetComponent<T>(string key) where T : Component
    {
        string path = GetResourcePath(key);
        // Loads the prefab asset itself, not an instance, so the returned component belongs to the
        // prefab.
        GameObject prefab = Resources.Load(path, typeof(GameObject)) as GameObject;
        return prefab != null ? prefab.GetComponent<T>() : null;
    }
    
    public string GetTextKey(string key)
    {
        // Uses the object's name, not resourcePath: name "Sword" with key "title" gives
        // "Sword_title".
        StringBuilder builder = new StringBuilder(name.Length + 1 + key.Length);
        builder.Append(name);
        builder.Append('_');
        builder.Append(key);
        return builder.ToString();
    }

    public string GetString(string key)
    {
        return GetTextKey(key).Localize();
    }
    
    public string GetDefaultString(string key)
    {
        string resultKey = GetTextKey(key);
        // Fetches the LanguageInfo item named "English" from the catalogue and localizes the key
        // in that language, whatever the current language is.
        return Vellatix.LanguageInfoUtils.LocalizeByLanguage(resultKey, Assets.GetItem<Vellatix.LanguageInfo>(SystemLanguage.English.ToString()));
    }

    public string Localize()
    {
        return name.Localize();
    }

    protected Node node
    {
        get { return RegistryGame.GetAssetsData()[name]; }
    }
    
    protected bool haveNode
    {
        get { return RegistryGame.GetAssetsData().HaveChildren(name); }
    }
    
    protected T GetInNode<T>(string key, Func<Node, T> getFunc, T defaultValue = default(T))
    {
        // Returns the default when the shared data has no entry under this item's name, without
        // reading node.
        if (!haveNode)
        {
            return defaultValue;
        }

        return node.GetInChildOrDefault(key, getFunc, defaultValue);
    }

    protected void RemoveInNode(string key)
    {
        if (!haveNode)
        {
            return;
        }

        node.Remove(key);
        
        // Drops the item's whole entry once its last child is removed, so haveNode becomes false
        // again.
        if (node.ChildrenCount() == 0)
        {
            RegistryGame.GetAssetsData().Remove(name);
        }
    }

    public static explicit operator string(Asset asset)
    {
        if (asset == null)
        {
            return null;
        }
        
        return asset.name;
    }

    /// <summary>
    /// Looks the name up in the catalogue, which logs a warning and returns null for an empty or
    /// unknown name.
    /// </summary>
    public static explicit operator Asset(string str)
    {
        return Assets.GetItem<Asset>(str);
    }

    public override string ToString()
    {
        return name;
    }
}

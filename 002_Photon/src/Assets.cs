/*
 * Catalogue of all items, loaded on first use from the Resources object named "Assets". Lookups by
 * name go through a name-to-item dictionary. Per-type arrays and per-type singletons are cached in
 * static dictionaries that are filled on first request and never cleared.
 */
using System;
using System.Collections.Generic;
using Vellatix;
using UnityEngine;

public class Assets : Asset
{
    public Asset[] items;
    public Texture defaultTexture;
    public AtlasSpriteInfo defaultSpriteInfo;
    
    private static Assets _instance;
    private static Dictionary<string, Asset> _hash;
    private static readonly Dictionary<Type, Asset> _singletons = new Dictionary<Type, Asset>();
    private static readonly Dictionary<Type, Asset[]> _assetsByType = new Dictionary<Type, Asset[]>();
    
    public static Texture defaultIcon
    {
        get { return getInstance().defaultTexture; }
    }

    public static AtlasSpriteInfo defaultSprite
    {
        get { return getInstance().defaultSpriteInfo; }
    }

    private static Assets getInstance()
    {
        if (_instance == null)
        {
            // Builds the name dictionary at the same time, so GetItem normally finds it ready.
            _instance = Resources.Load("Assets", typeof(Assets)) as Assets;
            _hash = _instance.items.ToUniqueDictionary(i => i.name);
        }

        return _instance;
    }
    
    public static IEnumerable<T> GetItems<T>() where T : Asset
    {
        Asset[] cached;
        if (_assetsByType.TryGetValue(typeof(T), out cached))
        {
            // ToArray created the cached array as a T[], so this cast succeeds even though the
            // array is stored as Asset[].
            return cached as T[];
        }

        T[] items = getInstance().items.SelectNotNull<Asset, T>(asType<T>).ToArray();
        _assetsByType.Add(typeof(T), items);
        return items;
    }
    
    private static T asType<T>(Asset i) where T : Asset
    {
        return i as T;
    }

    public static T GetSingleton<T>() where T : Asset
    {
        Asset instance;
        if (!_singletons.TryGetValue(typeof(T), out instance))
        {
            // The first catalogue item of type T becomes the singleton and stays cached for later
            // calls.
            instance = GetItems<T>().First();
            _singletons.Add(typeof(T), instance);
        }

        return (T)instance;
    }

    public static T GetItem<T>(string name, bool warning = true) where T : Asset
    {
        if (string.IsNullOrEmpty(name))
        {
            if (warning)
            {
                Debug.LogWarning("Can't find asset with empty name");
            }
            return null;
        }
        
        if (_hash == null)
        {
            _hash = getInstance().items.ToUniqueDictionary(i => i.name);
        }

        Asset item;
        if (_hash.TryGetValue(name, out item))
        {
            // A name that exists but belongs to another type is treated like a missing name: a
            // warning and null.
            T resultItem = item as T;
            if (resultItem != null)
            {
                return resultItem;
            }
        }

        if (warning)
        {
            Debug.LogWarning(string.Format("No asset {0} with name {1}", typeof(T), name));
        }

        return null;
    }
    
    private static Asset getAsset(Asset asset)
    {
        // Follows reference chains until it reaches something that is not an AssetReference, which
        // may be null.
        while (asset is AssetReference)
        {
            asset = ((AssetReference) asset).target;
        }

        return asset;
    }
}

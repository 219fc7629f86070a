/*
 * Ties a KeyPoint to an asset: its key is the asset's name followed by GetBaseKey(), and the
 * static finders pass the asset's name to KeyPoint's lookups.
 */
using System.Collections.Generic;
using Vellatix;
using UnityEngine;

using Object = UnityEngine.Object;

public class AssetKeyPoint : KeyPoint
{
    [SerializeField] private Asset _asset;
    
    public Asset asset
    {
        get
        {
            return _asset;
        }
    }
    
    public override string key
    {
        get { return (asset.name + GetBaseKey()); }
    }
    
    public static AssetKeyPoint Find(Asset asset)
    {
        // as returns null when the point found under that name is not an AssetKeyPoint.
        return KeyPoint.Find(asset.name) as AssetKeyPoint;
    }
    
    public static IEnumerable<KeyPoint> FindAll(Asset asset)
    {
        return KeyPoint.FindAll(asset.name);
    }
    
    public static GameObject FindGO(Asset asset)
    {
        return KeyPoint.FindGO(asset.name);
    }
            
    public static IEnumerable<GameObject> FindAllGO(Asset asset)
    {
        return KeyPoint.FindAllGO(asset.name);
    }
}

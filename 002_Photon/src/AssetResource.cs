/*
 * Tags a spawned object with the asset and key it came from. Create clones the prefab stored under
 * the asset's key. GetAsset reads the tag back, following an ImplementationInfo to its target when
 * the stored asset is not of the requested type.
 */
using Vellatix;
using UnityEngine;
using Object = UnityEngine.Object;

public class AssetResource : MonoBehaviour
{
    public Asset asset;
    public string key;
    
    public static GameObject Create(Asset asset, string key)
    {
        // Returns null without loading anything when the asset is missing or the key is empty.
        if (asset == null || string.IsNullOrEmpty(key))
        {
            return null;
        }

        return asset.Load<GameObject>(key).Clone();
    }
}

public static class AssetResourceUtils
{
    public static T GetAsset<T>(this GameObject go) where T : Asset
    {
        AssetResource assetResource = go.GetComponent<AssetResource>();
        if (assetResource == null)
        {
            return null;
        }

        T asset = assetResource.asset as T;
        if (asset != null)
        {
            return asset;
        }
        
        ImplementationInfo implAsset = assetResource.asset as ImplementationInfo;
        if (implAsset != null)
        {
            return implAsset.target as T;
        }

        return null;
    }
    
    public static T GetAsset<T>(this Component component) where T : Asset
    {
        return component.gameObject.GetAsset<T>();
    }
}

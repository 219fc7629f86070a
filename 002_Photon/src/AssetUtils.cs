/*
 * Fixed-key helpers on Asset. Objects are loaded from the item's resource path under the keys
 * "icon", "sprite", "prefab" and "graphics". Titles and descriptions come from the text keys
 * name_title and name_description.
 */
using Vellatix;
using UnityEngine;

public static class AssetUtils
{
    public static Texture LoadTexIcon(this Asset asset)
    {
        AssetReference assetRef = asset as AssetReference;
        if (assetRef != null)
        {
            // Recurses through chains of references, so the icon comes from the asset at the end
            // of the chain.
            return LoadTexIcon(assetRef.target);
        }
        
        return asset.Load<Texture>("icon");
    }
    
    public static Texture LoadTexIconOrDefault(this Asset asset)
    {
        Texture icon = asset.LoadTexIcon();
        // Falls back to the catalogue's default texture when the item has no icon.
        return icon != null ? icon : Assets.defaultIcon;
    }
    
    public static bool HasSprite(this Asset asset)
    {
        // Tests for a sprite by loading it, so this costs as much as LoadSprite.
        return asset.LoadSprite() != null;
    }
    
    public static AtlasSpriteInfo LoadSprite(this Asset asset)
    {
        return asset.Load<AtlasSpriteInfo>("sprite");
    }

    public static AtlasSpriteInfo LoadSpriteOrDefault(this Asset asset)
    {
        AtlasSpriteInfo sprite = asset.LoadSprite();
        return sprite != null ? sprite : Assets.defaultSprite;
    }

    public static GameObject LoadPrefab(this Asset asset)
    {
        return asset.Load<GameObject>("prefab");
    }
    
    public static GameObject LoadGraphics(this Asset asset)
    {
        return asset.Load<GameObject>("graphics");
    }

    public static string GetTitle(this Asset asset)
    { 
        return asset.GetString("title");
    }
    
    public static bool HasTitle(this Asset asset)
    { 
        // Checks that a translation exists for the key rather than fetching the text.
        return LanguageInfoUtils.IsLocalized(asset.GetTextKey("title"));
    }
    
    public static string GetDescription(this Asset asset)
    { 
        return asset.GetString("description");
    }
    
    public static bool HasDescription(this Asset asset)
    { 
        return LanguageInfoUtils.IsLocalized(asset.GetTextKey("description"));   
    }
    
    public static string GetDefaultTitle(this Asset asset)
    { 
        return asset.GetDefaultString("title");
    }
}

/*
 * Puts an item's atlas sprite (or the catalogue's default sprite) on an NGUI sprite.
 */
public static class UIGameUtils
{
	public static void UpdateSpriteByAsset(this UISprite sprite, Asset asset)
	{
		var info = asset.LoadSpriteOrDefault();
		sprite.spriteName = info != null ? info.spriteName : "";
	}
}

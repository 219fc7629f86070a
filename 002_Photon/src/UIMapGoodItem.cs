/*
 * List entry for a good with an amount, showing the icon, title and count taken from a
 * MapGoodItem.
 */
using UnityEngine;

public class UIMapGoodItem : UIListItem
{
	[SerializeField]
	private UISprite _icon;

	[SerializeField]
	private UILabel _header;

	[SerializeField]
	private UILabel _count;

	protected override void UpdateItem()
	{
		MapGoodItem mapGoodItem = (MapGoodItem)base.item;
		GoodInfo good = mapGoodItem.good;
		UIGameUtils.UpdateSpriteByAsset(_icon, good);
		_header.text = AssetUtils.GetTitle(good);
		_count.text = mapGoodItem.count.ToString();
	}

	private void Remove()
	{
		// Passes the remove click up to a ClickRemoveGood handler on a parent object.
		SendMessageUpwards("ClickRemoveGood");
	}
}

/*
 * Shows an avatar choice by loading the texture stored under "icon" in the item's avatar asset.
 */
using UnityEngine;
using Vellatix.Social;

public class UIProfileAvatarItem : UIListItem
{
	[SerializeField]
	private UITexture _icon;

	protected override void UpdateItem()
	{
		ProfileAvatarInfo avatar = (ProfileAvatarInfo)item;
		_icon.mainTexture = avatar.Load<Texture2D>("icon");
	}
}

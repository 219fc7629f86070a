/*
 * Shows one ability's icon and title, with the lock icon visible while the ability is not
 * unlocked.
 */
using UnityEngine;
using Vellatix.Social;

[UIListItemType(typeof(AAbility))]
public class UIProfileAbilityItem : UIListItem
{
	[SerializeField]
	private UISprite _icon;
	[SerializeField]
	private UILabel _header;
	[SerializeField]
	private GameObject _lockedIcon;

	protected override void UpdateItem()
	{
		AAbility ability = (AAbility)item;
		_lockedIcon.SetActive(!ability.isUnlock);
		UIGameUtils.UpdateSpriteByAsset(_icon, ability);
		_header.text = AssetUtils.GetTitle(ability);
	}
}

/*
 * Shows a skill's icon and title. The level comes from the local profile's Skills component, not
 * from the list item.
 */
using UnityEngine;
using Vellatix.Social;

[UIListItemType(typeof(ASkill))]
public class UIProfileSkillItem : UIListItem
{
	[SerializeField]
	private UISprite _icon;
	[SerializeField]
	private UILabel _header;
	[SerializeField]
	private UILabel _level;

	protected override void UpdateItem()
	{
		ASkill skill = (ASkill)item;
		UIGameUtils.UpdateSpriteByAsset(_icon, skill);
		_header.text = AssetUtils.GetTitle(skill);
		Profile profile = Profile.instance;
		Skills skills = profile.GetComponent<Skills>();
		_level.text = skills.GetLevel(skill).ToString();
	}
}

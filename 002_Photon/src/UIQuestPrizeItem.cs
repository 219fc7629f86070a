/*
 * Shows one quest prize: the title, icon and count of its asset, with one of two roots shown
 * depending on whether the asset is an ability.
 */
using UnityEngine;

public class UIQuestPrizeItem : UIListItem
{
	[SerializeField]
	private UISprite _icon;
	[SerializeField]
	private UILabel _header;
	[SerializeField]
	private UILabel _count;
	[SerializeField]
	private GameObject _abilityRoot;
	[SerializeField]
	private GameObject _otherRoot;

	protected override void UpdateItem()
	{
		QuestInfo.PrizeInfo prizeInfo = (QuestInfo.PrizeInfo)item;
		Asset asset = prizeInfo.asset;
		int count = prizeInfo.count;
		_header.text = AssetUtils.GetTitle(asset);
		// Exactly one of the two roots is active afterwards, so ability prizes and other prizes
		// use different layouts.
		if(asset is AAbility)
		{
			GameObjectUtils.ChangeActive(_abilityRoot, true);
			_otherRoot.SetActive(false);
		}
		else
		{
			GameObjectUtils.ChangeActive(_abilityRoot, false);
			_otherRoot.SetActive(true);
		}
		UIGameUtils.UpdateSpriteByAsset(_icon, asset);
		_count.text = count.ToString();
	}
}

/*
 * Port market entry for a good, shown on either the market's side or the player's side, with icon,
 * title, price and count. If an unlocked ability uses this good, its icon and shadow appear with a
 * label. On the market side the label gives the goods per use; on the player's side it gives how
 * many uses the held amount yields.
 */
using UnityEngine;

public class UIPortMarketItem : UIListItem
{
	[SerializeField]
	private GameObject _marketRoot;

	[SerializeField]
	private GameObject _playerRoot;

	[SerializeField]
	private UISprite _icon;

	[SerializeField]
	private UILabel _priceLabel;

	[SerializeField]
	private UILabel _countLabel;

	[SerializeField]
	private UILabel _headerLabel;

	[SerializeField]
	private UISprite _skill;

	[SerializeField]
	private UISprite _skillShadow;

	[SerializeField]
	private UILabel _skillLabel;

	protected override void UpdateItem()
	{
		PortMarketItem marketItem = (PortMarketItem)base.item;
		this._marketRoot.SetActive(marketItem.isMarket);
		this._playerRoot.SetActive(!marketItem.isMarket);
		GoodInfo good = marketItem.good;
		UIGameUtils.UpdateSpriteByAsset(this._icon, good);
		this._headerLabel.text = AssetUtils.GetTitle(good);
		this._priceLabel.text = marketItem.price.ToString();
		this._countLabel.text = marketItem.count.ToString();
		// Takes the first unlocked ability whose good matches this entry's good; when there is
		// none, all skill widgets are hidden.
		AAbility ability = Assets.GetItems<AAbility>()
			.Where(a => a.good == marketItem.good)
			.FirstOrDefault(a => a.isUnlock);
		if (ability)
		{
			UIGameUtils.UpdateSpriteByAsset(this._skill, ability);
			this._skill.gameObject.SetActive(true);
			UIGameUtils.UpdateSpriteByAsset(this._skillShadow, ability);
			this._skillShadow.gameObject.SetActive(true);
			this._skillLabel.gameObject.SetActive(true);
			if (marketItem.isMarket)
			{
				this._skillLabel.text = string.Format("x{0}", ability.goodCount);
			}
			else
			{
				// Integer division counts only whole uses, so 7 goods at goodCount 3 shows 2.
				this._skillLabel.text = string.Format("{0}", marketItem.count / ability.goodCount);
			}
		}
		else
		{
			this._skill.gameObject.SetActive(false);
			this._skillShadow.gameObject.SetActive(false);
			this._skillLabel.gameObject.SetActive(false);
		}
	}
}

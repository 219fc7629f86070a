/*
 * Shows a purchasable resource pack with its title, material icon, best-seller badge and price,
 * and buys it through Purchases on Buy.
 */
using System;
using System.Linq;
using UnityEngine;
using Vellatix;

public class UIPurchaseItem : UIListItem
{
	[SerializeField]
	private UITexture _icon;
	[SerializeField]
	private UILabel _header;
	[SerializeField]
	private UILabel _priceLabel;
	[SerializeField]
	private UISprite _priceIcon;
	[SerializeField]
	private GameObject _bestSellerRoot;

	private PurchaseGameResourceInfo GetItem()
	{
		return (PurchaseGameResourceInfo)item;
	}

	protected override void UpdateItem()
	{
		var purchase = GetItem();
		_header.text = AssetUtils.GetTitle(purchase);
		_icon.material = purchase.resource.Load<Material>("purchase");
		var uvRect = _icon.uvRect;
		var sortedPurchases = Assets.GetItems<PurchaseGameResourceInfo>()
		.Where(a => a.Supported())
		.Where(a => a.resource == purchase.resource)
		.SortToList(a => a.count);
		// Shifts the texture window by the pack's rank among supported packs of the same resource,
		// ordered by count. With 4 packs, the first gets 0.7 × 0.75 = 0.525 and the last gets 0.
		uvRect.y = 0.7f * Mathf.Clamp01(1f - (sortedPurchases.IndexOf(purchase) + 1f) / sortedPurchases.Count);
		_icon.uvRect = uvRect;
		GameObjectUtils.ChangeActive(_bestSellerRoot, purchase.bestSeller);
		_priceLabel.text = PurchasesGame.instance.GetPurchasePrice(purchase);
	}

	private void Buy()
	{
		PurchaseGameResourceInfo purchase = GetItem();
		Purchases.instance.Purchase(purchase);
	}
}

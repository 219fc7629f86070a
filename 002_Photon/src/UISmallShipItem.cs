/*
 * Shows a ship's title and icon, and marks it when it is the target of the current ship special
 * offer. While enabled it listens for offer changes and redraws itself; the listener is removed on
 * disable.
 */
using UnityEngine;

public class UISmallShipItem : UIListItem
{
	[SerializeField]
	private UILabel _header;
	[SerializeField]
	private UISprite _icon;
	[SerializeField]
	private GameObject _offerRoot;

	private void OnEnable()
	{
		Messenger.AddListener(SpecialOffers.EventType.OfferChanged, UpdateItem);
	}

	private void OnDisable()
	{
		Messenger.RemoveListener(SpecialOffers.EventType.OfferChanged, UpdateItem);
	}

	protected override void UpdateItem()
	{
		ShipInfo shipInfo = (ShipInfo)item;
		if(_header != null)
		{
			_header.text = AssetUtils.GetTitle(shipInfo);
		}
		UIGameUtils.UpdateSpriteByAsset(_icon, shipInfo);
		if(_offerRoot != null)
		{
			SpecialOfferShip shipOffer = SpecialOffers.instance.GetSpecialOffer<SpecialOfferShip>();
			// With no ship offer, the badge is hidden.
			if(shipOffer == null)
			{
				GameObjectUtils.ChangeActive(_offerRoot, false);
			}
			else
			{
				GameObjectUtils.ChangeActive(_offerRoot, shipInfo == shipOffer.targetShipInfo);
			}
		}
	}
}

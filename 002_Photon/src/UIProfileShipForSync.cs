/*
 * Shows one ship from profile sync data: the sprite of its ship asset and its skill level as text.
 */
using UnityEngine;

public class UIProfileShipForSync : UIListItem
{
	[SerializeField]
	private UISprite _shipSprite;
	[SerializeField]
	private UILabel _shipLevel;

	protected override void UpdateItem()
	{
		ProfileSyncShips.ShipData shipData = (ProfileSyncShips.ShipData)item;
		UIGameUtils.UpdateSpriteByAsset(_shipSprite, shipData.shipInfo);
		_shipLevel.text = shipData.skillLevel.ToString();
	}
}

/*
 * Shows one sharing option: its reward goes to the reward button, and every listed sprite takes
 * the sharing asset's sprite.
 */
using UnityEngine;

public class UISharingItem : UIListItem
{
	[SerializeField]
	private UIButtonResource _rewardButton;
	[SerializeField]
	private UISprite[] _sprites;
	[SerializeField]
	private Transform _itemRoot;

	protected override void UpdateItem ()
	{
		SharingInfo info = (SharingInfo)item;
		_rewardButton.SetRewardInfo (info.reward);
		_sprites.ForEach (s => UIGameUtils.UpdateSpriteByAsset (s, info));
	}
}

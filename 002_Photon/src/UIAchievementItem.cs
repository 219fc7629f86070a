/*
 * List entry for an achievement that fills in the title, description, reward count and icon. It
 * shows the locked or unlocked root by completion and prints progress as a whole percentage.
 */
using UnityEngine;

public class UIAchievementItem : UIListItem
{
	[SerializeField]
	private UILabel _titleLabel;

	[SerializeField]
	private UILabel _descriptionLabel;

	[SerializeField]
	private GameObject _lockRoot;

	[SerializeField]
	private GameObject _unlockRoot;

	[SerializeField]
	private UILabel _rewardCountLabel;

	[SerializeField]
	private UISprite _iconSprite;

	[SerializeField]
	private UILabel _progressLabel;

	protected override void UpdateItem()
	{
		AAchievment achievement = (AAchievment)base.item;
		_titleLabel.text = AssetUtils.GetTitle(achievement);
		_descriptionLabel.text = AssetUtils.GetDescription(achievement);
		GameObjectUtils.ChangeActive(_lockRoot, !achievement.isCompleted);
		GameObjectUtils.ChangeActive(_unlockRoot, achievement.isCompleted);
		_rewardCountLabel.text = achievement.specialResourceReward.ToString();
		UIGameUtils.UpdateSpriteByAsset(_iconSprite, achievement);
		// Multiplying by 100f first makes the division floating point, and the result is floored,
		// so 7 of 9 shows 77%.
		int percent = Mathf.FloorToInt(100f * achievement.currentValue / achievement.maxValue);
		_progressLabel.text = $"{percent}%";
	}
}

/*
 * A button that shows a reward: its item's sprite and count.
 */
using UnityEngine;

public class UIButtonResource : MonoBehaviour
{
	[SerializeField] private UISprite _icon;
	[SerializeField] private UILabel _count;

	public void SetRewardInfo(QuestInfo.PrizeInfo reward)
	{
		_icon.UpdateSpriteByAsset(reward.asset);
		_count.text = reward.count.ToString();
	}
}

/*
 * One leaderboard row: the player's name and his score.
 */
using Vellatix;
using UnityEngine;

public class UILeaderboardRecordItem : UIListItem
{
	[SerializeField]
	private UILabel _userName;
	[SerializeField]
	private UILabel _score;

	protected override void UpdateItem()
	{
		// The best pirates come as the server's hashes, the endless-battle records decoded.
		var record = item as OnlineLeaderboardRecord ?? JsonUtils.CreateInstance<OnlineLeaderboardRecord>((Hash)item);
		_userName.text = record.userName;
		_score.text = record.score.ToString();
	}
}

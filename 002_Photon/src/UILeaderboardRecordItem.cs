/*
 * One leaderboard row: the player's name and his score, or a best pirate's name and level.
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
		// The best pirates come as the server's hashes (a name and a level), the endless-battle
		// records decoded.
		var hash = item as Hash;
		if (hash != null)
		{
			var pirate = JsonUtils.CreateInstance<LeaderboardItem>(hash);
			_userName.text = pirate.userName;
			_score.text = pirate.level.ToString();
			return;
		}
		var record = (OnlineLeaderboardRecord)item;
		_userName.text = record.userName;
		_score.text = record.score.ToString();
	}
}

/*
 * One row of an online leaderboard: a player and his best score.
 */
public class OnlineLeaderboardRecord : IDecodingJsonHash
{
	public string id;
	public string userName;
	public int score;

	public void Decode(Hash hash)
	{
		hash.TryGet("id", out id, null);
		hash.TryGet("userName", out userName, null);
		hash.TryGet("score", out score, 0);
	}

	public void Encode(Hash hash)
	{
		hash.Set("id", id);
		hash.Set("userName", userName);
		hash.Set("score", score);
	}
}

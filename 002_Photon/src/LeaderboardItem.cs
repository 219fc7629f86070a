/*
 * Holds one leaderboard row filled from a JSON hash by Decode. Encode has an empty body, so this
 * type only reads itself from JSON and writes nothing back.
 */
using Vellatix;
using System;


[Serializable]
public class LeaderboardItem : ICodingJsonHash, IDecodingJsonHash
{
	public string id;
	public string[] identities;
	public string userName;
    public int level;
    public string platform;
	public int experience;
	#region IDecodingJsonHash implementation

	public void Decode (Hash hash)
	{
		hash.TryGet("_id", out id, null);
		// When a key is missing, identities becomes an empty array rather than null, and level and
		// experience become 0.
		hash.TryGet("identities", out identities, new string[0]);
		hash.TryGet("userName", out userName, null);
		hash.TryGet("level", out level, 0);
		hash.TryGet("experience", out experience, 0);
		hash.TryGet("platform", out platform, null);
	}

	#endregion

	#region ICodingJsonHash implementation

	public void Encode (Hash hash)
	{
	}

	#endregion

}

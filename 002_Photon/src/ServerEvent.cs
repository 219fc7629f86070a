/*
 * Something another player did to this one, kept on the game server: its id and the sender's
 * name and country.
 */
public class ServerEvent : IDecodingJsonHash
{
	public string id;
	public string senderName;
	public string senderCountryCode;

	public virtual void Decode(Hash hash)
	{
		hash.TryGet("id", out id, null);
		hash.TryGet("senderName", out senderName, null);
		hash.TryGet("senderCountryCode", out senderCountryCode, null);
	}

	public virtual void Encode(Hash hash)
	{
		hash.Set("id", id);
		hash.Set("senderName", senderName);
		hash.Set("senderCountryCode", senderCountryCode);
	}
}

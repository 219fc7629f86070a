/*
 * A battle the player lost to the sender, and the money he lost; the sender's profile is kept on
 * it once loaded.
 */
public class ServerEventBattle : ServerEvent
{
	public string senderId;
	public int amount;
	public ServerProfile senderProfile;

	public override void Decode(Hash hash)
	{
		base.Decode(hash);
		hash.TryGet("senderId", out senderId, null);
		hash.TryGet("amount", out amount, 0);
	}

	public override void Encode(Hash hash)
	{
		base.Encode(hash);
		hash.Set("senderId", senderId);
		hash.Set("amount", amount);
	}
}

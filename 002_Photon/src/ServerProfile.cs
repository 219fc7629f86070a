/*
 * Another player's profile as the game server shows it: his name and what a victory over him can
 * take.
 */
public class ServerProfile : IDecodingJsonHash
{
	public string userName;
	public int maxSteelMoney;
	public int maxSteelSpecResources;

	public void Decode(Hash hash)
	{
		hash.TryGet("userName", out userName, null);
		hash.TryGet("maxSteelMoney", out maxSteelMoney, 0);
		hash.TryGet("maxSteelSpecResources", out maxSteelSpecResources, 0);
	}

	public void Encode(Hash hash)
	{
		hash.Set("userName", userName);
		hash.Set("maxSteelMoney", maxSteelMoney);
		hash.Set("maxSteelSpecResources", maxSteelSpecResources);
	}
}

/*
 * A player's profile as the game server keeps it, stored on this device: name, level, experience,
 * money, special resource and the social identities.
 */
public class LocalServerProfile
{
	public string userName;
	public int level;
	public int experience;
	public int money;
	public int specialResource;
	public string[] identities = new string[2];
}

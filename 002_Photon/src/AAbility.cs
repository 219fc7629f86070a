/*
 * A catalogue item: an ability a ship uses in battle. Whether the player has unlocked it is kept
 * in the item's profile data.
 */
public class AAbility : Asset
{
	public bool isSpecial;
	public bool unlockedAtStart;

	public bool isUnlock
	{
		get { return GetInNode("unlock", n => n.boolean, unlockedAtStart); }
	}
}

/*
 * A catalogue item: an ability a ship uses in battle, spending goodCount of its good for each use.
 * Whether the player has unlocked it is kept in the item's profile data.
 */
public class AAbility : Asset
{
	public bool isSpecial;
	public bool unlockedAtStart;
	public GoodInfo good;
	public int goodCount = 1;

	public bool isUnlock
	{
		get { return GetInNode("unlock", n => n.boolean, unlockedAtStart); }
	}

	public void Unlock()
	{
		node["unlock"].boolean = true;
	}
}

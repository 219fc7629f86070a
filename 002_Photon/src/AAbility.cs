/*
 * A catalogue item: an ability a ship uses in battle.
 */
public class AAbility : Asset
{
}

/*
 * A catalogue item: a skill of the player's ships.
 */
public class ASkill : Asset
{
}

/*
 * A catalogue item: a group of ships, which the player can buy or not.
 */
public class ShipGroupInfo : Asset
{
	public bool canBuy;
}

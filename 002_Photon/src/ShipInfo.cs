/*
 * A catalogue item: a kind of ship.
 */
public class ShipInfo : Asset
{
}

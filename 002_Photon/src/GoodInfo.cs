/*
 * A catalogue item: a good carried in a ship's hold and traded in ports.
 */
public class GoodInfo : Asset
{
}

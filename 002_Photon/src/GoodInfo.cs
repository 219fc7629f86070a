/*
 * A catalogue item: a good carried in a ship's hold and traded in ports: markets sell it at price
 * (marketCount at a time on show) and buy it at sellPrice.
 */
public class GoodInfo : Asset
{
	public int price;
	public int sellPrice;
	public int marketCount;
}

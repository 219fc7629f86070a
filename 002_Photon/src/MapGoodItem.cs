/// <summary>
/// Plain pairing of a good with an amount, displayed by UIMapGoodItem entries.
/// </summary>
public class MapGoodItem
{
	public GoodInfo good;

	public int count;
}

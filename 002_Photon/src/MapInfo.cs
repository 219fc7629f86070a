/*
 * A catalogue item: a map of cols × rows cells.
 */
public class MapInfo : Asset
{
	public int cols = 1;
	public int rows = 1;
}

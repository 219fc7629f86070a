/*
 * A catalogue item: a map of cols × rows cells. Its active cell, the one the map shows first, is
 * kept in its profile data.
 */
public class MapInfo : Asset
{
	public int cols = 1;
	public int rows = 1;

	public int activeCell
	{
		get { return GetInNode("activeCell", n => int.Parse(n.text), 0); }
		set { node["activeCell"].text = value.ToString(); }
	}

	public int ToIndex(int col, int row)
	{
		return row * cols + col;
	}
}

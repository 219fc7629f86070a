/*
 * A list laid out in a grid of cells, lines of maxPerLine items (one line when 0), placed from
 * its pivot.
 */
using UnityEngine;

public class UIListGrid : UIListBase
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField] private Pivot _pivot = Pivot.TopLeft;
	[SerializeField] private Vector2 _cellSize = new Vector2(100f, 100f);
	[SerializeField] private int _maxPerLine;

	protected override void Reposition()
	{
		int count = listItems.Count;
		int columns = _maxPerLine > 0 ? Mathf.Min(_maxPerLine, count) : count;
		// Rows round up: 7 items in 3 columns give (7 + 2) / 3 = 3 rows. With _maxPerLine 4 and
		// only 2 items, columns is capped at 2. An empty list gives 0 columns and 0 rows.
		int rows = columns > 0 ? (count + columns - 1) / columns : 0;
		float width = columns * _cellSize.x;
		float height = rows * _cellSize.y;
		float left = _pivot.IsLeft() ? 0f : _pivot.IsRight() ? -width : -width / 2f;
		// These place the grid's top-left corner relative to the pivot. A Center pivot on a
		// 300x200 grid gives left -150 and top 100, and rows then step down from top.
		float top = _pivot.IsTop() ? 0f : _pivot.IsBottom() ? height : height / 2f;

		for (int i = 0; i < count; i++)
		{
			int column = columns > 0 ? i % columns : 0;
			int row = columns > 0 ? i / columns : 0;
			listItems[i].transform.localPosition = new Vector3(left + column * _cellSize.x, top - row * _cellSize.y, 0f);
		}
	}
}

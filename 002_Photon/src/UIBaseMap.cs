/*
 * Base of the map views: a grid of map cells drawn at the map's scale, scrolled to a point of the
 * map, with the player's marker on a cell. Showing it places both.
 */
using UnityEngine;

public class UIBaseMap : MonoBehaviour
{
	[SerializeField] private Transform _mapRoot;
	[SerializeField] private Transform _playerTransform;
	[SerializeField] private Vector2 _mapSize = new Vector2(1024f, 768f);

	protected virtual int mapCols
	{
		get { return mapInfo.cols; }
	}

	protected virtual int mapRows
	{
		get { return mapInfo.rows; }
	}

	protected virtual MapInfo mapInfo
	{
		get { return map.mapInfo; }
	}

	protected Map map
	{
		get { return Map.instance; }
	}

	protected Transform playerTransform
	{
		get { return _playerTransform; }
	}

	/// <summary>
	/// The size of one cell on the view.
	/// </summary>
	protected Vector2 mapScale
	{
		get { return new Vector2(_mapSize.x / mapCols, _mapSize.y / mapRows); }
	}

	protected Vector3 CellPosition(int col, int row)
	{
		return new Vector3((col + 0.5f) * mapScale.x, -(row + 0.5f) * mapScale.y, 0f);
	}

	/// <summary>
	/// Scrolls the map to a point given as a fraction of its size.
	/// </summary>
	protected void UpdateMinimap(Vector2 point)
	{
		_mapRoot.localPosition = new Vector3(-point.x * _mapSize.x, point.y * _mapSize.y, 0f);
	}

	protected virtual void InitMinimap()
	{
	}

	public virtual void UpdatePlayerPosition()
	{
	}

	protected virtual void OnShow()
	{
		InitMinimap();
		UpdatePlayerPosition();
	}
}

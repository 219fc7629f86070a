/*
 * The player's ship on the world map: it sails cell by cell (one step each stepTime seconds,
 * along the longer axis first) to its destination, and each step raises ChangePoint. Its cell is
 * kept in the scene data.
 */
using System.Collections;
using UnityEngine;

public class MapPlayerShip : MonoBehaviour
{
	public enum EventType
	{
		ChangePoint,
	}

	[SerializeField] private float _stepTime = 0.25f;

	private int _mapCol;
	private int _mapRow;
	private Coroutine _moving;

	public int mapCol
	{
		get { return _mapCol; }
	}

	public int mapRow
	{
		get { return _mapRow; }
	}

	public bool isMoving
	{
		get { return _moving != null; }
	}

	public void MoveTo(int col, int row)
	{
		StopMoving();
		_moving = StartCoroutine(CoMove(col, row));
	}

	public void StopMoving()
	{
		if (_moving != null)
		{
			StopCoroutine(_moving);
			_moving = null;
		}
	}

	private IEnumerator CoMove(int col, int row)
	{
		while (_mapCol != col || _mapRow != row)
		{
			yield return new WaitForSeconds(_stepTime);
			if (Mathf.Abs(col - _mapCol) >= Mathf.Abs(row - _mapRow))
			{
				_mapCol += System.Math.Sign(col - _mapCol);
			}
			else
			{
				_mapRow += System.Math.Sign(row - _mapRow);
			}
			if (_mapCol == col && _mapRow == row)
			{
				_moving = null;
			}
			Messenger.Invoke(EventType.ChangePoint);
		}
	}

	private void OnEnable()
	{
		Messenger.AddListener<Node>(Scenes.EventType.SceneSaveData, OnSceneSaveData);
		Messenger.AddListener<Node>(Scenes.EventType.SceneLoadData, OnSceneLoadData);
	}

	private void OnDisable()
	{
		Messenger.RemoveListener<Node>(Scenes.EventType.SceneSaveData, OnSceneSaveData);
		Messenger.RemoveListener<Node>(Scenes.EventType.SceneLoadData, OnSceneLoadData);
	}

	private void OnSceneSaveData(Node node)
	{
		node["ship"]["col"].text = _mapCol.ToString();
		node["ship"]["row"].text = _mapRow.ToString();
	}

	private void OnSceneLoadData(Node node)
	{
		_mapCol = node["ship"].GetInChildOrDefault("col", n => int.Parse(n.text), _mapCol);
		_mapRow = node["ship"].GetInChildOrDefault("row", n => int.Parse(n.text), _mapRow);
	}
}

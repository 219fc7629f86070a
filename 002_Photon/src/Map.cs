/*
 * The world map scene: its MapInfo grid and the player's ship. A press on the map (NGUI's last
 * touch, in cells) picks the cell the ship sails to. Each cell sailed costs a travel supply; with
 * none left the ship stops and, off a port's cell, the resource-ended frame opens. A ship that
 * stops at a port's cell enters the port (remembered as the last one visited), and at a map
 * object's cell the map object's frame opens with its quests.
 */
using UnityEngine;

public class Map : MonoBehaviour
{
	private static Map _instance;

	public static Map instance
	{
		get { return _instance; }
	}

	[SerializeField] private MapInfo _mapInfo;
	[SerializeField] private MapPlayerShip _playerShip;
	[SerializeField] private UIFrameInfo _mapObjectFrame;
	[SerializeField] private UIFrameInfo _resourceEndedFrame;

	public MapInfo mapInfo
	{
		get { return _mapInfo; }
	}

	public MapPlayerShip playerShip
	{
		get { return _playerShip; }
	}

	private int pressedCol
	{
		get { return Mathf.FloorToInt(UICamera.lastTouchPosition.x); }
	}

	private int pressedRow
	{
		get { return Mathf.FloorToInt(UICamera.lastTouchPosition.y); }
	}

	private void Awake()
	{
		_instance = this;
	}

	private void OnEnable()
	{
		Messenger.AddListener(MapPlayerShip.EventType.ChangePoint, OnChangePoint);
	}

	private void OnDisable()
	{
		Messenger.RemoveListener(MapPlayerShip.EventType.ChangePoint, OnChangePoint);
	}

	private void OnChangePoint()
	{
		var profile = Profile.instance;
		profile.travelRes = Mathf.Max(0, profile.travelRes - 1);
		if (profile.travelRes == 0)
		{
			_playerShip.StopMoving();
		}
		if (_playerShip.isMoving)
		{
			return;
		}

		var port = Assets.GetItems<PortCellInfo>().FirstOrDefault(p => p.cell.col == _playerShip.mapCol && p.cell.row == _playerShip.mapRow);
		if (port != null)
		{
			BackToPort(port);
			return;
		}
		if (profile.travelRes == 0)
		{
			UI.instance.Show(_resourceEndedFrame, true);
			return;
		}

		var mapObject = Assets.GetItems<MapObjectInfo>().FirstOrDefault(o => o.cell.col == _playerShip.mapCol && o.cell.row == _playerShip.mapRow);
		if (mapObject != null)
		{
			UI.instance.Show(_mapObjectFrame, true, mapObject, true);
		}
	}

	private Node lastPortData
	{
		get { return RegistryGame.LoadProfileData()["map"]["lastPort"]; }
	}

	public PortCellInfo GetLastVisitedPort()
	{
		return lastPortData.GetAsset<PortCellInfo>() ?? Assets.GetSingleton<PortCellInfo>();
	}

	/// <summary>
	/// Enters the port, which becomes the last one visited.
	/// </summary>
	public void BackToPort(PortCellInfo port)
	{
		lastPortData.asset = port;
		ScenesGame.instance.LoadSceneWithArgs("Port", port);
	}

	private void OnDestroy()
	{
		if (_instance == this)
		{
			_instance = null;
		}
	}

	/// <summary>
	/// The ship may sail when the pressed cell is on the map and not its own; force allows any.
	/// </summary>
	public bool CanPlayerMove(bool force)
	{
		bool onMap = pressedCol >= 0 && pressedCol < _mapInfo.cols && pressedRow >= 0 && pressedRow < _mapInfo.rows;
		return force || (onMap && (pressedCol != _playerShip.mapCol || pressedRow != _playerShip.mapRow));
	}

	public void UpdatePressedCell()
	{
		_playerShip.MoveTo(pressedCol, pressedRow);
	}
}

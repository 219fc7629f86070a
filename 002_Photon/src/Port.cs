/*
 * Builds the harbour view for one port cell and saves and restores that choice with the camera
 * pose. A port cell is chosen by scene parameters, by loaded save data, or after one second by the
 * test cell. Choosing it replaces any existing port prefab and switches each active object under
 * the objects root on or off. Scene show loads the cell and scene hide saves it, then destroys the
 * prefab. The listeners for these scene messages are added in OnEnable and removed in OnDisable.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Port : MonoBehaviour {
	public enum EventType {
		Enter
	}

	public QuestInfo shipyardUnlock;
	public Motion cameraMotion;

	[SerializeField] PortCellInfo _testPortCell;
	[SerializeField] QuestInfo[] _questsForSave;
	[SerializeField] Camera _camera;
	[SerializeField] Transform _objectsRoot;
	[SerializeField] Asset _disableUIState;
	[SerializeField] Transform _uiRoot;
	[SerializeField] Asset[] _defaultObjects;

	static Port _instance;
	public static Port instance { get { return _instance; } }

	PortCellInfo _portCellInfo;
	public PortCellInfo portCellInfo { get { return _portCellInfo; } }

	PortPrefab _portPrefab;
	public PortPrefab portPrefab { get { return _portPrefab; } }

	/// <summary>
	/// Only children whose isActiveObject is true are returned, and the search runs again on every
	/// read.
	/// </summary>
	public IEnumerable<PortActiveObject> activeObjects { get {
			return _objectsRoot.GetComponentsInChildren<PortActiveObject>().Where(o => o.isActiveObject);
		}
	}

	void Awake() {
		MonoBehaviourUtils.CheckInstance<Port>(this, ref _instance);
	}

	void Start() {
		// The test cell is used only if neither scene parameters nor save data chose a cell within
		// the first second.
		MonoBehaviourUtils.StartWaitTime(this, 1.0f, () => {
			if (_portCellInfo == null) {
				SetPortCell(_testPortCell);
			}
		});

		Profile.instance.UpdateGameResources();
	}

	void OnSceneParams(object[] args) {
		SetPortCell((PortCellInfo)args[0]);
	}

	void OnSceneShow() {
		// Without scene parameters or save data the test cell comes only after a second.
		if (_portCellInfo != null)
			_portCellInfo.Load();
	}

	void OnSceneHide() {
		if (_portCellInfo == null) {
			Debug.LogError("No port prefab");
			return;
		}

		// The cell is saved before its prefab is destroyed.
		_portCellInfo.Save();

		Destroy(_portPrefab.gameObject);
	}
	
	public bool IsShipyardLock() {
		return !shipyardUnlock.isComplted;
	}

	void SetPortCell(PortCellInfo portCell) {
		_portCellInfo = portCell;

		// The prefab built earlier is destroyed, and so is any PortPrefab that Find.First returns,
		// before a new clone is made.
		if (_portPrefab != null)
			Destroy(_portPrefab.gameObject);

		_portPrefab = Find.First<PortPrefab>();

		if (_portPrefab != null)
			Destroy(_portPrefab.gameObject);

		_portPrefab = ObjectUtils.Clone(AssetUtils.LoadPrefab(_portCellInfo.port)).GetComponent<PortPrefab>();
		
		// Union drops duplicates, so default objects are always active even when the cell does not
		// list them.
		var activeAssets = _portCellInfo.enabledObjects.Union(_defaultObjects).ToArray();
		var prefabObjects = _portPrefab.portObjects;

		foreach(var o in _objectsRoot.GetComponentsInChildren<PortActiveObject>()) {
			var portObjectAsset = o.GetComponent<AssetKeyPoint>().asset;
			// First throws if the new prefab has no key point with this asset, so every active
			// object's asset must exist in each port prefab.
			var prefabObject = prefabObjects.First(kp => kp.asset == portObjectAsset);

			o.SetActiveGraphics(prefabObject.gameObject);
			o.SetPortObjectActive(activeAssets.Contains(portObjectAsset));
		}

		// Enter is sent only after every object's graphics and active flag are set.
		Messenger.Invoke(EventType.Enter, _portCellInfo);
	}

	void OnEnable() {
		Messenger.AddListener<Node>(Scenes.EventType.SceneSaveData, OnSceneSaveData);
		Messenger.AddListener<Node>(Scenes.EventType.SceneLoadData, OnSceneLoadData);
		Messenger.AddListener<object[]>(Scenes.EventType.SceneParams, OnSceneParams);
		Messenger.AddListener(Scenes.EventType.SceneShow, OnSceneShow);
		Messenger.AddListener(Scenes.EventType.SceneHide, OnSceneHide);
	}

	void OnDisable() {
		Messenger.RemoveListener<Node>(Scenes.EventType.SceneSaveData, OnSceneSaveData);
		Messenger.RemoveListener<Node>(Scenes.EventType.SceneLoadData, OnSceneLoadData);
		Messenger.RemoveListener<object[]>(Scenes.EventType.SceneParams, OnSceneParams);
		Messenger.RemoveListener(Scenes.EventType.SceneShow, OnSceneShow);
		Messenger.RemoveListener(Scenes.EventType.SceneHide, OnSceneHide);
	}

	void OnSceneSaveData(Node node) {
		if (Profile.instance.loading) {
			Debug.LogWarning("Profile loading");
			return;
		}

		if (!_canSave) {
			Debug.LogWarning("Can't save");
			return;
		}

		if (_portPrefab == null) {
			Debug.LogError("No port prefab");
			return;
		}

		// The camera pose is written only when every quest in the save list is complete.
		if (SetPortCellSaveData(node))
			SetCameraSaveData(node);

		Profile.instance.Save();
	}

	void OnSceneLoadData(Node node) {
		if (!TryGetPortCellSaveData(node)) {
			Debug.LogWarning("No save (port cell)");
			// After a failed load, save requests return early until a later load finds a port
			// cell.
			_canSave = false;
			return;
		}

		SetCameraLoadData(node);

		_canSave = true;
	}

	public void Exit() {
		var profile = Profile.instance;

		// Battle resources are checked before travel resources, and a value of zero or below
		// blocks leaving the port.
		if (profile.battleRes <= 0) {
			Debug.Log("u need travel re");
			UIGame.instance.ShowMessage(TextGame.NeedBattleRes(), ShowOptions.Force);
			return;
		}

		if (profile.travelRes <= 0) {
			Debug.Log("u need travel res");
			UIGame.instance.ShowMessage(TextGame.NeedTravelRes(), ShowOptions.Force);
			return;
		}

		ScenesGame.instance.LoadPrevGameScene(null);
	}

	public void SetActiveUI(bool active) {
		// The state is set to the inverse of active, so showing the UI clears the disable state.
		StatesContainer.SetState(_disableUIState.name, !active);
	}

	#region SaveData

	private bool _canSave = true;

	bool SetPortCellSaveData(Node node) {
		node["portCellInfo"].asset = _portCellInfo;
		_portCellInfo.Save();

		bool anyQuestNotCompleted = _questsForSave.Any(q => !q.isComplted);

		if (anyQuestNotCompleted) {
			// When any listed quest is not complete, the sibling "ui" node is cleared and false is
			// returned, so the camera pose is not saved.
			node.parent["ui"].RemoveAll();
			return false;
		}

		return true;
	}

	void SetCameraSaveData(Node node) {
		var t = _camera.transform;

		node["cameraPosition"].vector3 = t.position;
		node["cameraRotation"].quaternion = t.rotation;
	}
	
	bool TryGetPortCellSaveData(Node node) {
		var portCell = node["portCellInfo"].GetAsset<PortCellInfo>();

		if (portCell == null)
			return false;

		SetPortCell(portCell);

		return true;
	}
	
	void SetCameraLoadData(Node node) {
		var position = node["cameraPosition"].vector3;
		var rotation = node["cameraRotation"].quaternion;

		// The camera moves to the saved pose over 0.5 instead of jumping there.
		cameraMotion.MoveTo(position, rotation, 0.5f);
	}

	#endregion
}

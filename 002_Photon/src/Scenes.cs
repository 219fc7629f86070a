/*
 * Moves the game between scenes. Leaving a scene raises SceneSaveData with the scene's node in the
 * profile data and saves it, then SceneHide; entering one raises SceneLoadData with its saved
 * node, SceneParams with the arguments and SceneShow. Quitting saves the current scene.
 */
using UnityEngine;

public class Scenes : MonoBehaviour
{
	public enum EventType
	{
		SceneSaveData,
		SceneLoadData,
		SceneParams,
		SceneShow,
		SceneHide,
	}

	private static Scenes _instance;

	public static Scenes instance
	{
		get { return _instance; }
	}

	[SerializeField] private string _firstScene = "Main";

	private string _current;

	public string current
	{
		get { return _current; }
	}

	private void Awake()
	{
		this.CheckGlobalInstance(ref _instance);
	}

	private void Start()
	{
		LoadScene(_firstScene);
	}

	public void LoadScene(string scene)
	{
		LoadSceneWithArgs(scene);
	}

	public void LoadSceneWithArgs(string scene, params object[] args)
	{
		if (_current != null)
		{
			SaveScene();
			Messenger.Invoke(EventType.SceneHide);
		}

		_current = scene;
		Messenger.Invoke(EventType.SceneLoadData, GetSceneData(scene));
		Messenger.Invoke(EventType.SceneParams, args);
		Messenger.Invoke(EventType.SceneShow);
	}

	public void SaveScene()
	{
		Messenger.Invoke(EventType.SceneSaveData, GetSceneData(_current));
		RegistryGame.SaveProfileData();
	}

	private Node GetSceneData(string scene)
	{
		return RegistryGame.LoadProfileData()["scenes"][scene];
	}

	private void OnApplicationQuit()
	{
		if (_current != null)
		{
			SaveScene();
		}
	}
}

/*
 * Moves the game between scenes, behind the loading screen, keeping the scenes left on a stack.
 * Leaving a scene raises SceneSaveData with the scene's data node in the profile data (beside it,
 * "ui" keeps the scene's frame) and saves it, raises SceneHide and destroys the scene's objects;
 * entering one clones its objects (the prefab Scenes/<name>), raises SceneLoadData with its data
 * node when it comes without arguments (restored), else SceneParams with them (a first entry), then
 * SceneShow. Quitting saves the current scene.
 */
using System.Collections;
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

	private GameObject _sceneObjects;

	private readonly System.Collections.Generic.Stack<string> _stack = new System.Collections.Generic.Stack<string>();

	public string current
	{
		get { return _current; }
	}

	/// <summary>
	/// The current scene's objects.
	/// </summary>
	public GameObject sceneObjects
	{
		get { return _sceneObjects; }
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
		StartCoroutine(CoLoadScene(scene, args));
	}

	private IEnumerator CoLoadScene(string scene, object[] args)
	{
		var loadScreen = LoadScreen.Create();
		if (loadScreen != null)
		{
			yield return StartCoroutine(loadScreen.CoShow());
			loadScreen.Progress(0f);
		}

		// The old scene stays while the new one is read.
		var request = Resources.LoadAsync("Scenes/" + scene, typeof(GameObject));
		while (!request.isDone)
		{
			if (loadScreen != null)
			{
				loadScreen.Progress(request.progress);
			}
			yield return null;
		}

		if (_current != null)
		{
			SaveScene();
			Messenger.Invoke(EventType.SceneHide);
			// Gone at once, as when Unity loads a level, so the old scene's objects don't hear the
			// new scene's events.
			DestroyImmediate(_sceneObjects);
			_stack.Push(_current);
		}

		_current = scene;
		var prefab = request.asset as GameObject;
		_sceneObjects = prefab != null ? prefab.Clone() : null;
		if (args.Length == 0)
		{
			Messenger.Invoke(EventType.SceneLoadData, GetSceneData(scene));
		}
		else
		{
			Messenger.Invoke(EventType.SceneParams, args);
		}
		Messenger.Invoke(EventType.SceneShow);

		if (loadScreen != null)
		{
			loadScreen.Progress(1f);
			yield return StartCoroutine(loadScreen.CoHide());
		}
	}

	/// <summary>
	/// Takes the scene left before the current one off the stack; the first scene when there is
	/// none.
	/// </summary>
	protected string PopScene()
	{
		return _stack.Count > 0 ? _stack.Pop() : _firstScene;
	}

	/// <summary>
	/// Forgets the scenes left before the current one.
	/// </summary>
	public void ClearStack()
	{
		_stack.Clear();
	}

	public void SaveScene()
	{
		Messenger.Invoke(EventType.SceneSaveData, GetSceneData(_current));
		RegistryGame.SaveProfileData();
	}

	private Node GetSceneData(string scene)
	{
		return RegistryGame.LoadProfileData()["scenes"][scene]["data"];
	}

	private void OnApplicationQuit()
	{
		if (_current != null)
		{
			SaveScene();
		}
	}
}

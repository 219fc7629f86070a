/*
 * Shows the UI's frames one at a time, under this object, each named after its frame item. Show
 * clones the frame's prefab, sends it OnParams with the arguments and OnShow, and hides the frame
 * it replaces (OnHide, then destroyed). Every shown frame goes on a history that ShowPrev walks
 * back. A scene keeps its current frame in the "ui" node beside its data, and the frame gets
 * OnSaveData and OnLoadData with its own node there; leaving a scene closes its frames.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Flags]
public enum ShowOptions
{
	None = 0,
	HideImmediate = 1,
	ShowImmediate = 2,
	/// <summary>Shows the frame again even when it is the current one.</summary>
	Force = 4,
	CallbackEndHideAnimation = 8,
	ForceWithHideImmediate = Force | HideImmediate,
}

public class UI : MonoBehaviour
{
	private class Shown
	{
		public UIFrameInfo info;
		public object[] args;
	}

	private static UI _instance;

	public static UI instance
	{
		get { return _instance; }
	}

	private readonly List<Shown> _history = new List<Shown>();
	private GameObject _currentFrame;

	public UIFrameInfo currentFrameInfo
	{
		get { return _history.Count > 0 ? _history[_history.Count - 1].info : null; }
	}

	private void Awake()
	{
		this.CheckGlobalInstance(ref _instance);
	}

	private void OnEnable()
	{
		Messenger.AddListener<Node>(Scenes.EventType.SceneSaveData, OnSceneSaveData);
		Messenger.AddListener<Node>(Scenes.EventType.SceneLoadData, OnSceneLoadData);
		Messenger.AddListener(Scenes.EventType.SceneHide, OnSceneHide);
	}

	private void OnDisable()
	{
		Messenger.RemoveListener<Node>(Scenes.EventType.SceneSaveData, OnSceneSaveData);
		Messenger.RemoveListener<Node>(Scenes.EventType.SceneLoadData, OnSceneLoadData);
		Messenger.RemoveListener(Scenes.EventType.SceneHide, OnSceneHide);
	}

	private void OnSceneSaveData(Node node)
	{
		var ui = node.parent["ui"];
		ui.RemoveAll();
		if (_currentFrame != null)
		{
			ui["frame"].asset = currentFrameInfo;
			_currentFrame.BroadcastMessage("OnSaveData", ui["data"], SendMessageOptions.DontRequireReceiver);
		}
	}

	private void OnSceneLoadData(Node node)
	{
		var ui = node.parent["ui"];
		var frameInfo = ui["frame"].GetAsset<UIFrameInfo>();
		if (frameInfo != null)
		{
			_history.Add(new Shown { info = frameInfo, args = new object[0] });
			Open(frameInfo, new object[0], ui["data"]);
		}
	}

	private void OnSceneHide()
	{
		CloseCurrentFrame(true);
		_history.Clear();
	}

	public void Show(UIFrameInfo frameInfo, bool force, params object[] args)
	{
		Show(frameInfo, force ? ShowOptions.Force : ShowOptions.None, args);
	}

	public void Show(UIFrameInfo frameInfo, params object[] args)
	{
		Show(frameInfo, ShowOptions.None, args);
	}

	/// <summary>
	/// Returns the frame opened, or null when it is shown already; a routine may yield it.
	/// </summary>
	public GameObject Show(UIFrameInfo frameInfo, ShowOptions options, params object[] args)
	{
		if (frameInfo == currentFrameInfo && (options & ShowOptions.Force) == 0)
		{
			return null;
		}

		_history.Add(new Shown { info = frameInfo, args = args });
		Open(frameInfo, args, null);
		return _currentFrame;
	}

	public void ShowPrev(bool force)
	{
		ShowPrev(force ? ShowOptions.Force : ShowOptions.None);
	}

	/// <summary>
	/// Goes back to the frame shown before the current one; with none, the current one is closed.
	/// </summary>
	public void ShowPrev(ShowOptions options)
	{
		if (_history.Count > 0)
		{
			_history.RemoveAt(_history.Count - 1);
		}

		if (_history.Count == 0)
		{
			CloseCurrentFrame(true);
			return;
		}

		var prev = _history[_history.Count - 1];
		Open(prev.info, prev.args, null);
	}

	/// <summary>
	/// Closes the current frame for good: going back doesn't reopen it.
	/// </summary>
	public void DestroyCurrentFrame(bool hide)
	{
		if (_currentFrame == null)
		{
			return;
		}
		_history.RemoveAt(_history.Count - 1);
		CloseCurrentFrame(hide);
	}

	private void CloseCurrentFrame(bool hide)
	{
		if (_currentFrame == null)
		{
			return;
		}

		if (hide)
		{
			_currentFrame.BroadcastMessage("OnHide", SendMessageOptions.DontRequireReceiver);
		}
		_currentFrame.SetActive(false);
		Destroy(_currentFrame);
		_currentFrame = null;
	}

	/// <summary>
	/// Opens the frame: OnParams with the arguments, OnLoadData with its saved node, then OnShow.
	/// </summary>
	private void Open(UIFrameInfo frameInfo, object[] args, Node data)
	{
		CloseCurrentFrame(true);

		_currentFrame = frameInfo.LoadPrefab().Clone();
		_currentFrame.name = frameInfo.name;
		_currentFrame.transform.SetParent(transform, false);
		if (args.Length > 0)
		{
			_currentFrame.BroadcastMessage("OnParams", args, SendMessageOptions.DontRequireReceiver);
		}
		if (data != null)
		{
			_currentFrame.BroadcastMessage("OnLoadData", data, SendMessageOptions.DontRequireReceiver);
		}
		_currentFrame.BroadcastMessage("OnShow", SendMessageOptions.DontRequireReceiver);
	}
}

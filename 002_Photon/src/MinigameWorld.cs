/*
 * Singleton that plays a random win or lose clip through one event audio source whenever the
 * minigame win or lose event is broadcast.
 */
using UnityEngine;

public class MinigameWorld : MonoBehaviour
{
	private static MinigameWorld _instance;

	[SerializeField]
	AudioClip[] _winGameClips;
	[SerializeField]
	AudioClip[] _loseGameClips;

	[SerializeField]
	private AudioSource _eventAudioSource;

	#region Accessors

	public static MinigameWorld instance
	{
		get { return _instance; }
	}

	#endregion

	private void Awake()
	{
		MonoBehaviourUtils.CheckInstance(this, ref _instance);
	}

	/// <summary>
	/// It listens only while enabled, so a disabled world plays no result clips.
	/// </summary>
	private void OnEnable()
	{
		Messenger.AddListener(MiniGameController.EventType.MiniGameWin, OnMiniGameWin);
		Messenger.AddListener(MiniGameController.EventType.MiniGameLose, OnMiniGameLose);
	}

	private void OnDisable()
	{
		Messenger.RemoveListener(MiniGameController.EventType.MiniGameWin, OnMiniGameWin);
		Messenger.RemoveListener(MiniGameController.EventType.MiniGameLose, OnMiniGameLose);
	}


	private void OnMiniGameWin()
	{
		_eventAudioSource.PlayRandomClip(_winGameClips);
	}

	private void OnMiniGameLose()
	{
		_eventAudioSource.PlayRandomClip(_loseGameClips);
	}
}

/*
 * Scene-wide singleton for dice-game audio: a cup rotation sound that Gamecap starts and stops
 * around the shake, and random dice bump clips played at a given point.
 */
using UnityEngine;

public class GamecapWorld : MonoBehaviour
{
	[SerializeField]
	private AudioSource _capRotateAudioSource;
	[SerializeField]
	AudioClip[] _capRotateClips;
	[SerializeField]
	AudioClip[] _diceBimpClips;

	private static GamecapWorld _instance;

	#region Accessors

	public static GamecapWorld instance
	{
		get { return _instance; }
	}

	#endregion

	private void Awake()
	{
		MonoBehaviourUtils.CheckInstance(this, ref _instance);
	}

	public void PlayCapRotate()
	{
		_capRotateAudioSource.PlayRandomClip(_capRotateClips);
	}

	public void StopCapRotate()
	{
		_capRotateAudioSource.Stop();
	}

	public void PlayDiceBump(Vector3 point)
	{
		Sfx.PlayRandomClipAtPoint(_diceBimpClips, point);
	}
}

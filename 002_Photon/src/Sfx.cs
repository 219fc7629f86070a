/*
 * Holds the global sound-effect switches and applies them to the AudioSource of each Sfx
 * component. Enabled is loaded from app data and defaults to on. Changing Enabled or Mute makes
 * every Sfx in the scene recompute, either toggling its source or setting its volume to 1 or 0.
 * Static helpers play one-shot clips only while effects are enabled.
 */
using UnityEngine;

public class Sfx : MonoBehaviour {
	public bool disableAudio = false;
	public bool playOnStart = false;

	public enum EventType {
		SfxEnableChanged,
	}

	private const string key = "com.fennerel.sfx";
	private static bool mute = false;
	private static bool? _enabled = null;
	private static bool _wasEnabled = false;
	private static bool _paused = false;

	public static bool Mute {
		get {
			return mute;
		}
		set {
			if(mute != value) {
				mute = value;
				// Mute changes volume only; it leaves Enabled as it is and is not saved.
				foreach(Sfx sfx in FindObjectsOfType(typeof(Sfx))) {
					sfx.OnSfxEnabledChanged();
				}
			}
		}
	}

	public static bool Enabled {
		get {
			if(_enabled == null) {
				// Defaults to true when app data has no entry for the key.
				_enabled = RegistryGame.LoadAppData().GetInChildOrDefault<bool>(key, (n) => n.boolean, true);
			}
			return _enabled.Value;
		}
		set {
			if(Enabled != value) {
				_enabled = value;
                RegistryGame.LoadAppData()[key].boolean = value;
				foreach(Sfx sfx in FindObjectsOfType(typeof(Sfx))) {
					sfx.OnSfxEnabledChanged();
				}
				Messenger.Invoke<bool>(EventType.SfxEnableChanged, value);

				if(!_paused) {
					_wasEnabled = value;
				}
			}
		}
	}

	public static bool Pause {
		get {
			return _paused;
		}
		set {
			// Pausing twice would save the switch already turned off.
			if(_paused == value) {
				return;
			}
			_paused = value;
			if(value) {
				_wasEnabled = Enabled;
				// Pausing turns effects off; unpausing restores them only if they were on before.
				Enabled = !value;
			} else {
				if(_wasEnabled) {
					Enabled = _wasEnabled;
				}
			}
		}
	}

	public static void PlayRandomClip(AudioClip[] clips) {
		PlayRandomClipAtPoint(clips, Vector3.zero, 1f);
	}
	
	public static void PlayRandomClipAtPoint(AudioClip[] clips, Vector3 point) {
		PlayRandomClipAtPoint(clips, point, 1f);
	}
	
	/// <summary>
	/// A null array plays nothing; otherwise one clip is picked from it at random.
	/// </summary>
	public static void PlayRandomClipAtPoint(AudioClip[] clips, Vector3 point, float volume) {
		if(clips != null) {
			PlayClipAtPoint(clips.RandomItem(), point, volume);
		}
	}
	
	public static void PlayClipAtPoint(AudioClip clip, Vector3 point) {
		PlayClipAtPoint(clip, point, 1f);
	}
	
	public static void PlayClipAtPoint(AudioClip clip, Vector3 point, float volume) {
		if(Enabled && clip) {
			AudioSource.PlayClipAtPoint(clip, point, volume);
		}
	}

	protected void Start() {
		OnSfxEnabledChanged();
		AudioSource src = audio;
		if(playOnStart && src != null) {
			src.Play();
		}
	}
	
	protected void OnSfxEnabledChanged() {
		AudioSource src = audio;
		if(disableAudio) {
			if(Enabled) {
				src.enabled = true;
			} else {
				src.enabled = false;
			}
		} else {
			if(src != null) {
				// Mute sets the volume to zero without stopping, so looping sources keep running.
				src.volume = Enabled && !mute ? 1 : 0;
			}
		}
	
		// Restarts looping sources that stopped or never started once effects are enabled.
		if(src != null && src.loop && Enabled && !src.isPlaying) {
			src.Play();
		}
	}
}

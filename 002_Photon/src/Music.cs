/*
 * Keeps one persistent Music object that loops a clip and fades between tracks. playMusic adds a
 * silent AudioSource and makes it current. Update raises the current source toward maxVolume,
 * fades the others out and destroys them once silent. Enabled is stored inverted in app data, and
 * Pause saves the prior state so it can be restored.
 */
using UnityEngine;

public class Music : MonoBehaviour {
	public enum EventType {
		MusicEnableChanged,
	}
	
	private const string key = "com.fennerel.music_mute";
	private const float maxVolume = 0.95f;
	private static bool? _enabled = null;
	private static Music instance;
	private static bool _wasEnabled = false;
	private static bool _paused = false;
	private AudioSource current = null;
	private bool needUpdate = false;
	
	public static bool Enabled {
		get {
			// Read once from app data; the stored flag means muted, hence the negation.
			if(_enabled == null) {
				_enabled = !RegistryGame.LoadAppData()[key].boolean;
			}
			
			return _enabled.Value;
		}
		set {
			if(Enabled != value) {
				_enabled = value;
				RegistryGame.LoadAppData()[key].boolean = !value;
				if(instance) {
					instance.needUpdate = true;
				}
				Messenger.Invoke<bool>(EventType.MusicEnableChanged, value);
				
				// While paused, _wasEnabled keeps the state from before the pause.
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
				Enabled = !value;
			} else {
				// Unpausing only re-enables; if music was off before the pause, it stays off.
				if(_wasEnabled) {
					Enabled = _wasEnabled;
				}
			}
		}
	}
	
	public static Music Instance {
		get {
			if(!instance) {
				var go = new GameObject("Music");
				instance = go.AddComponent<Music>();
			}
			return instance;
		}
	}

	public static void PlayMusic(AudioClip clip) {
		Instance.playMusic(clip);
	}
	
	public static void StopMusic() {
		Instance.stopMusic();
	}

	protected void Awake() {
		// Keeps the first instance across scene loads; later copies destroy themselves.
		if(!instance) {
			instance = this;
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(gameObject);
		}
		useGUILayout = false;
	}
	
	protected void Update() {
		if(needUpdate) {
			float deltaTime = Time.fixedDeltaTime;
			needUpdate = false;
			
			foreach(AudioSource src in gameObject.GetComponents<AudioSource>()) {
				if(Enabled && src == current) {
					// At a step of 0.02 each update adds 0.019, so reaching full volume takes
					// about 50 updates.
					src.volume += deltaTime * maxVolume;
					if(src.volume < maxVolume) {
						needUpdate = true;
					}
				} else {
					src.volume -= deltaTime * maxVolume;
					
					if(src.volume > 0) {
						needUpdate = true;
					} else if(src != current) {
						Destroy(src);
					}
				}
			}
		}
	}

	private void playMusic(AudioClip clip) {
		if(current == null || clip != current.clip) {
			AudioSource src = gameObject.AddComponent<AudioSource>();
			
			src.volume = 0;
			src.clip = clip;
			current = src;
			needUpdate = true;
			
			src.Play();
			src.loop = true;
		}
	}
	
	private void stopMusic() {
		current = null;
		needUpdate = true;
	}
}

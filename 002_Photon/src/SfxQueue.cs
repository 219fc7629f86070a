/*
 * Plays one-shot effects through a pool of up to 20 reusable child AudioSources. Each source
 * carries an Sfx component so the global switches apply to it. A clip started less than minDelay
 * seconds ago is skipped. Once the pool is full, the oldest source is taken back and restarted
 * with the new clip.
 */
using System.Collections.Generic;
using UnityEngine;

public class SfxQueue : MonoBehaviour {
	
	private const float minDelay = 0.1f;
	private static SfxQueue instance;
	
	private int size = 20;
	private Dictionary<AudioClip, float> _lastPlayTimes = new Dictionary<AudioClip, float>();
    private Queue<AudioSource> sources = new Queue<AudioSource>();
	
	public static SfxQueue Instance {
		get {
			if(!instance) {
				var go = new GameObject("SfxQueue");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<SfxQueue>();
			}
			return instance;
		}
	}
	
	
	public static void PlayClipAtPoint(AudioClip[] clips, Vector3 point) {
		if(Sfx.Enabled && clips != null) {
			Instance.Play(clips.RandomItem(), point);
		}
	}
	
	public static void PlayClipAtPoint(AudioClip clip, Vector3 point) {
		Instance.Play(clip, point);
	}
	
	//======================================================================
	// 
	// Private
	// 
	//======================================================================
	private bool canPlay(AudioClip clip) {
		float time;
		if(_lastPlayTimes.TryGetValue(clip, out time)) {
			// For example, a clip played at 5.00 is refused at 5.05 and allowed at 5.12.
			if(time + minDelay > Time.time) {
				return false;
			}
		}
		return true;
	}
	
	//======================================================================
	// 
	// Public
	// 
	//======================================================================
	public void Play(AudioClip clip, Vector3 point) {
		if(Sfx.Enabled && canPlay(clip)) {
			_lastPlayTimes[clip] = Time.time;
			
			AudioSource source;
			// Reused sources are queued again, so the one dequeued is the least recently started,
			// and its sound is cut off.
			if(sources.Count >= size) {
				source = sources.Dequeue();
			} else {
				var go = new GameObject("AudioSource");
				go.transform.parent = transform;
				source = go.AddComponent<AudioSource>();
				go.AddComponent<Sfx>();
			}
			
			source.playOnAwake = false;
			source.transform.position = point;
			source.clip = clip;
			source.Play();
			
			sources.Enqueue(source);
		}
	}
}

// Stand-in for the Unity engine (UnityEngine): audio as data; nothing is heard. Not Unity's code.
//
// An AudioSource plays from Play() until Stop(), or until its clip's length has passed (unscaled
// game time, as Unity's audio doesn't follow Time.timeScale) unless it loops. playOnAwake is only
// kept: a source starts with Play().
namespace UnityEngine
{
    public class AudioClip : Object
    {
        // A placeholder clip (no resource) lasts one second; a resource may give "length".
        public float length { get; private set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] float m_volume = 1f;
        bool m_playing;
        float m_startTime;

        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;

        public float volume { get => m_volume; set => m_volume = Mathf.Clamp01(value); }

        public bool isPlaying => m_playing && isActiveAndEnabled && clip != null && (loop || Time.unscaledTime - m_startTime < clip.length);

        public void Play()
        {
            m_playing = true;
            m_startTime = Time.unscaledTime;
        }

        public void Stop() => m_playing = false;

        /// <summary>A temporary "One shot audio" object that plays the clip and is destroyed after it.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.Play();
            Object.Destroy(go, clip.length * Mathf.Max(Time.timeScale, 0.01f));
        }
    }

    public class AudioListener : Behaviour { }
}

// Stand-in for the Unity engine (UnityEngine): the legacy particles (ParticleEmitter,
// ParticleAnimator), ParticleSystem and LineRenderer, as data; nothing is drawn. Not Unity's code.
namespace UnityEngine
{
    public class ParticleEmitter : Component
    {
        public bool emit = true;
        public Vector3 worldVelocity;
        // How long a particle lives, in seconds.
        public float maxEnergy = 3f;
    }

    public class ParticleAnimator : Component
    {
        bool m_autodestruct;

        // Set while the emitter has stopped, the object goes once the particles it emitted have lived.
        public bool autodestruct
        {
            get => m_autodestruct;
            set
            {
                m_autodestruct = value;
                var emitter = particleEmitter;
                if (value && (emitter == null || !emitter.emit)) Object.Destroy(gameObject, emitter != null ? emitter.maxEnergy : 0f);
            }
        }
    }

    public class ParticleSystem : Component
    {
        bool m_playing = true;

        public bool isPlaying => m_playing;
        public void Stop() => m_playing = false;
    }

    public class LineRenderer : Renderer
    {
        readonly Vector3[] m_positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) => m_positions[index] = position;
        public Vector3 GetPosition(int index) => m_positions[index];
    }
}

// Stand-in for the Unity engine (UnityEngine): rigidbodies, colliders and collisions. Not Unity's code.
namespace UnityEngine
{
    // Only its type is asked for so far (RequireComponent).
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
    }

    public class Collider : Component
    {
        [SerializeField] bool m_enabled = true;

        public bool enabled { get => m_enabled; set => m_enabled = value; }
        public bool isTrigger;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider != null ? collider.gameObject : null;
        public Transform transform => collider != null ? collider.transform : null;
    }
}

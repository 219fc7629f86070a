// Stand-in for the Unity engine (UnityEngine): rigidbodies, colliders and collisions. Not Unity's code.
//
// Physics, plainly: once a frame, after FixedUpdate, each rigidbody that isn't kinematic falls by
// gravity, slows by its drag, moves by its velocity and turns by its angular velocity; forces and
// torques change them at once (no inertia tensor). A body touching a collider without a rigidbody
// (neither a trigger) stops there and rests while it touches. Colliders are spheres and boxes by their bounds (no rotation); a pair that starts to
// overlap, with a rigidbody on at least one side, gets OnTriggerEnter (either is a trigger) or
// OnCollisionEnter, and OnTriggerExit/OnCollisionExit when they part. Bodies pass through each
// other. Physics.Raycast hits those bounds, not one the ray starts inside.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1 }

    [System.Flags]
    public enum RigidbodyConstraints { None = 0, FreezePositionY = 4 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public Vector3 centerOfMass;
        public bool isKinematic;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;

        public void AddForce(Vector3 force, ForceMode mode) => velocity += Change(force, mode);

        public void AddTorque(Vector3 torque, ForceMode mode) => angularVelocity += Change(torque, mode);

        Vector3 Change(Vector3 force, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: return force * (Time.deltaTime / mass);
                case ForceMode.Acceleration: return force * Time.deltaTime;
                case ForceMode.Impulse: return force / mass;
                default: return force;
            }
        }

        // No rotation here: the point doesn't matter.
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) => AddForce(force, mode);

        internal void Step(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity += Physics.gravity * dt;
            velocity *= Mathf.Clamp01(1f - drag * dt);
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0f;
            transform.position += velocity * dt;
            angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
            if (angularVelocity != Vector3.zero) transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }

    public abstract class Collider : Component
    {
        [SerializeField] bool m_enabled = true;

        public bool enabled { get => m_enabled; set => m_enabled = value; }
        public bool isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public abstract Bounds bounds { get; }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
                return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * r));
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)));
            }
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
    }

    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts = new ContactPoint[0];
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        static HashSet<(Collider, Collider)> s_touching = new HashSet<(Collider, Collider)>();
        static HashSet<Rigidbody> s_resting = new HashSet<Rigidbody>();

        static Collider[] Live() => Engine.FindAll(typeof(Collider)).Cast<Collider>().Where(c => c.enabled).ToArray();

        // The frame's physics: bodies move, then the pairs that start or stop overlapping are told.
        internal static void Step(float dt)
        {
            foreach (Rigidbody body in Engine.FindAll(typeof(Rigidbody)).ToArray())
                if (!s_resting.Contains(body)) body.Step(dt);
            s_resting = new HashSet<Rigidbody>();

            var colliders = Live();
            var touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.attachedRigidbody == b.attachedRigidbody || !Overlap(a, b)) continue;
                    touching.Add((a, b));
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (!a.isTrigger && !b.isTrigger && (ra == null || rb == null)) Rest(ra ?? rb);
                    if (!s_touching.Contains((a, b))) Tell(a, b, "Enter");
                }
            foreach (var (a, b) in s_touching)
                if (!touching.Contains((a, b)) && colliders.Contains(a) && colliders.Contains(b)) Tell(a, b, "Exit");
            s_touching = touching;
        }

        static void Rest(Rigidbody body)
        {
            body.velocity = body.angularVelocity = Vector3.zero;
            s_resting.Add(body);
        }

        static bool Overlap(Collider a, Collider b)
        {
            Bounds ba = a.bounds, bb = b.bounds;
            if (a is SphereCollider && b is SphereCollider) return Vector3.Distance(ba.center, bb.center) <= ba.extents.x + bb.extents.x;
            return ba.Intersects(bb);
        }

        static void Tell(Collider a, Collider b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            Send(a, trigger ? b : Contact(a, b), "On" + (trigger ? "Trigger" : "Collision") + phase);
            Send(b, trigger ? a : Contact(b, a), "On" + (trigger ? "Trigger" : "Collision") + phase);
        }

        static void Send(Collider to, object what, string message)
        {
            if (Object.Alive(to)) Messages.Send(new[] { to.gameObject }, message, what, SendMessageOptions.DontRequireReceiver);
        }

        // What self is told about touching other: the point of other nearest to self's centre.
        static Collision Contact(Collider self, Collider other)
        {
            Vector3 center = self.bounds.center, point = other.bounds.ClosestPoint(center);
            return new Collision { collider = other, contacts = new[] { new ContactPoint { point = point, normal = (center - point).normalized } } };
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            bool hit = false;
            foreach (var collider in Live())
            {
                float distance;
                Vector3 normal;
                if (Enter(collider.bounds, origin, d, out distance, out normal) && distance <= maxDistance && (!hit || distance < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { point = origin + d * distance, normal = normal, distance = distance, collider = collider };
                    hit = true;
                }
            }
            return hit;
        }

        // Where a ray from outside enters the box (the slab test), with the face's normal.
        static bool Enter(Bounds box, Vector3 o, Vector3 d, out float enter, out Vector3 normal)
        {
            float exit = float.PositiveInfinity;
            enter = float.NegativeInfinity;
            normal = Vector3.zero;
            Vector3 min = box.min, max = box.max;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return false;
                    continue;
                }
                float t0 = (min[i] - o[i]) / d[i], t1 = (max[i] - o[i]) / d[i];
                if (t0 > t1) (t0, t1) = (t1, t0);
                if (t0 > enter)
                {
                    enter = t0;
                    normal = Vector3.zero;
                    normal[i] = -Mathf.Sign(d[i]);
                }
                exit = Mathf.Min(exit, t1);
            }
            return enter >= 0f && enter <= exit;
        }
    }
}

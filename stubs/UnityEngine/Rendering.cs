// Stand-in for the Unity engine (UnityEngine): cameras, renderers and meshes as data; nothing is
// drawn, gizmos neither.
// Not Unity's code.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;

        /// <summary>The first enabled camera tagged MainCamera on an active object.</summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        // Viewport: (0, 0) bottom left to (1, 1) top right of the screen; z is the depth in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var p = transform.InverseTransformPoint(position);
            var half = HalfSize(p.z);
            return new Vector3(0.5f + p.x / (2f * half.x), 0.5f + p.y / (2f * half.y), p.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var half = HalfSize(position.z);
            return transform.TransformPoint(new Vector3((position.x - 0.5f) * 2f * half.x, (position.y - 0.5f) * 2f * half.y, position.z));
        }

        // Half the view's width and height at that depth.
        Vector2 HalfSize(float depth)
        {
            float h = orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * Screen.width / Screen.height, h);
        }
    }

    public class Renderer : Component
    {
        [SerializeField] Material[] m_materials = new Material[0];

        public Material[] sharedMaterials
        {
            get => (Material[])m_materials.Clone();
            set => m_materials = (Material[])(value ?? new Material[0]).Clone();
        }

        public Material sharedMaterial
        {
            get => m_materials.Length > 0 ? m_materials[0] : null;
            set { if (m_materials.Length == 0) m_materials = new Material[1]; m_materials[0] = value; }
        }

        // Like Unity, the first read of material gives this renderer its own copy.
        public Material material
        {
            get
            {
                if (m_materials.Length > 0 && m_materials[0] is not null && !m_materials[0].name.EndsWith(" (Instance)"))
                {
                    m_materials[0] = new Material(m_materials[0]) { name = m_materials[0].name + " (Instance)" };
                }
                return sharedMaterial;
            }
            set => sharedMaterial = value;
        }
    }

    public class MeshRenderer : Renderer { }

    // Mesh data as set, copied in and out as Unity does. Like Unity, it refuses triangles that
    // point past the vertices, and new vertices that are too few for the triangles it has.
    public class Mesh : Object
    {
        Vector3[] m_vertices = new Vector3[0];
        Color[] m_colors = new Color[0];
        Vector2[] m_uv = new Vector2[0];
        int[] m_triangles = new int[0];

        public Vector3[] vertices
        {
            get => (Vector3[])m_vertices.Clone();
            set
            {
                if (Fits(m_triangles, value.Length, "Mesh.vertices is too small. The supplied vertex array has less vertices than are referenced by the triangles array."))
                    m_vertices = (Vector3[])value.Clone();
            }
        }

        public Color[] colors { get => (Color[])m_colors.Clone(); set => m_colors = (Color[])value.Clone(); }
        public Vector2[] uv { get => (Vector2[])m_uv.Clone(); set => m_uv = (Vector2[])value.Clone(); }

        public int[] triangles
        {
            get => (int[])m_triangles.Clone();
            set
            {
                if (Fits(value, m_vertices.Length, "Failed setting triangles. Some indices are referencing out of bounds vertices."))
                    m_triangles = (int[])value.Clone();
            }
        }

        public void Clear()
        {
            m_vertices = new Vector3[0];
            m_colors = new Color[0];
            m_uv = new Vector2[0];
            m_triangles = new int[0];
        }

        static bool Fits(int[] triangles, int vertexCount, string error)
        {
            if (triangles.All(i => i >= 0 && i < vertexCount)) return true;
            Debug.LogError(error);
            return false;
        }
    }

    public class MeshFilter : Component
    {
        [SerializeField] Mesh m_mesh;
        bool m_ownMesh;

        public Mesh sharedMesh { get => m_mesh; set { m_mesh = value; m_ownMesh = false; } }

        // Like Unity, the first read of mesh gives this filter its own copy, or a new mesh when it has none.
        public Mesh mesh
        {
            get
            {
                if (!m_ownMesh)
                {
                    m_mesh = m_mesh == null ? new Mesh() : Object.Instantiate(m_mesh);
                    m_ownMesh = true;
                }
                return m_mesh;
            }
        }
    }

    // Editor drawing, which a player never sees.
    public static class Gizmos
    {
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}

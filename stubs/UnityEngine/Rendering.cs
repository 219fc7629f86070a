// Stand-in for the Unity engine (UnityEngine): cameras and renderers as data; nothing is drawn.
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
    }

    public class Renderer : Component
    {
        [SerializeField] Material[] m_materials = new Material[0];
        [SerializeField] bool m_enabled = true;

        public bool enabled { get => m_enabled; set => m_enabled = value; }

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
}

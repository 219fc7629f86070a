/*
 * Draws a flat annular sector in the object's local XY plane, between innerRadius and outerRadius,
 * starting at startAngle degrees and sweeping angle degrees. Setting a geometry property only
 * marks the mesh dirty, and Update rebuilds it at most once per frame. Start also marks the mesh
 * dirty, so the first frame always builds it. Directions come from a child transform rotated about
 * Z: 0° points along local +Y, and positive angles turn toward local −X.
 */
using System.Collections.Generic;
using UnityEngine;

public class Sector : MonoBehaviour
{
    /// <summary>
    /// Largest angular step, in degrees, between two edges of the mesh.
    /// </summary>
    public const float maxAngle = 10f;
    
    public Material material;
    public float startAngle
    {
        get
        {
            return _startAngle;
        }
        set
        {
            if (_startAngle != value)
            {
                _startAngle = value;
                _meshNeedsUpdate = true;
            }
        }
    }

    public float innerRadius
    {
        get
        {
            return _innerRadius;
        }
        set
        {
            if (innerRadius != value)
            {
                _innerRadius = value;
                _meshNeedsUpdate = true;
            }
        }
    }
    
    public float outerRadius
    {
        get
        {
            return _outerRadius;
        }
        set
        {
            if (_outerRadius != value)
            {
                _outerRadius = value;
                _meshNeedsUpdate = true;
            }
        }
    }
    
    public float angle
    {
        get { return _angle; }
        set
        {
            if (_angle != value)
            {
                // The new value is compared before clamping, then stored clamped to [-360, 360].
                _angle = Mathf.Clamp(value, -360f, 360f);
                _meshNeedsUpdate = true;
            }
        }
    }

    private bool _meshNeedsUpdate = false;

    private Renderer _renderer;
    private MeshFilter _filter;
    private Mesh _mesh;

    private Transform _serviceTransform;
    private Transform _transform;

    [SerializeField] private float _startAngle = -30f;
    [SerializeField] private float _angle = 30f;
    /// <summary>
    /// A plain field: changing it alone does not mark the mesh dirty, so the new color shows only
    /// after the next rebuild.
    /// </summary>
    public Color color = Color.white;
    [SerializeField] private float _innerRadius = 5f;
    [SerializeField] private float _outerRadius = 10f;

    void Awake()
    {
        _transform = transform;
        
        // Always adds a filter and a renderer. position and rotation use _transform, which is set
        // here, so they need Awake to have run.
        _filter = gameObject.AddComponent<MeshFilter>();
        _renderer = gameObject.AddComponent<MeshRenderer>();
    }

    public Vector3 position
    {
        get
        {
            return _transform.position;
        }
        set
        {
            _transform.position = value;
        }
    }
    
    public Quaternion rotation
    {
        get
        {
            return _transform.rotation;
        }
        set
        {
            _transform.rotation = value;
        }
    }
    
    void Start()
    {
        // Reading mesh gives this filter its own mesh instance, which updateMesh then refills.
        _mesh = _filter.mesh;
        _renderer.material = material;
        _meshNeedsUpdate = true;
    }

    void Update()
    {
        if (_meshNeedsUpdate)
        {
            _meshNeedsUpdate = false;
            updateMesh();
        }
    }

    private void updateMesh()
    {
        // The Service child is created once and kept at the local origin; only its rotation is
        // used.
        if (!_serviceTransform)
        {
            GameObject service = new GameObject("Service");
            _serviceTransform = service.transform;
            _serviceTransform.parent = transform;
            _serviceTransform.localPosition = Vector3.zero;
        }

        List<Vector3> verts = new List<Vector3>(50);

        float sign = Mathf.Sign(_angle);
        // Emits an inner and an outer vertex every maxAngle degrees in the sweep's direction, then
        // one final pair exactly at the end angle. With startAngle -30 and angle 30, the pairs sit
        // at -30, -20, -10 and 0, giving 8 vertices. With angle 25, the last segment spans only 5
        // degrees.
        for (float currAngle = 0; Mathf.Abs(_angle) > currAngle; currAngle += maxAngle)
        {
            _serviceTransform.localEulerAngles = new Vector3(0, 0, _startAngle + sign * currAngle);
            
            // Converts the child's world up direction back into this object's local space, where
            // the mesh vertices live.
            Vector3 direction = _transform.InverseTransformDirection(_serviceTransform.up);
            verts.Add(direction * _innerRadius);
            verts.Add(direction * _outerRadius);
        }

        _serviceTransform.localEulerAngles = new Vector3(0, 0, _startAngle + _angle);

        Vector3 lastDirection = _transform.InverseTransformDirection(_serviceTransform.up);
        verts.Add(lastDirection * _innerRadius);
        verts.Add(lastDirection * _outerRadius);

        //UVs
        Vector2[] uvs = new Vector2[verts.Count];
        
        for (int i = 0; i < verts.Count; i += 2)
        {
            //Left side of the UV
            uvs[i] = new Vector2(0, i / 2);
                
            //Right side of the UV
            uvs[i + 1] = new Vector2(1, i / 2);
        }

        //Triangles
        int[] tris = new int[(verts.Count - 1) * 6];
        
        // Each pass joins pair i, i+1 to the next pair i+2, i+3 with two triangles, so 8 vertices
        // give 3 segments.
        for (int i = 0; i < verts.Count - 3; i += 2)
        {
            int tl = i * 6; //top left

            //upper tri
            tris[tl + 0] = i;
            tris[tl + 1] = i + 1;
            tris[tl + 2] = i + 2;
            //lower tri
            tris[tl + 3 ] = i + 1;
            tris[tl + 4] = i + 3;
            tris[tl + 5] = i + 2;
        }

        _mesh.Clear();
        _mesh.vertices = verts.ToArray();
        _mesh.uv = uvs;
        _mesh.triangles = tris;
        _mesh.colors = _mesh.vertices.Select(v => color).ToArray();
    }
}

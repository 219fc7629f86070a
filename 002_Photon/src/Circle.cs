/*
 * Builds a flat ring mesh centred on the object in its local XZ plane. Vertex colors are white
 * along the centre line and clear at the inner and outer edges, so a material that uses vertex
 * alpha fades at both edges. Start builds the mesh, CreateMeshObject can be called again to
 * rebuild it after radius or width change, and the mesh is destroyed on disable and built again
 * on enable.
 */
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class Circle : MonoBehaviour
{
    
    public Material material;

    public float radius = 100;
    public float width = 3;
    
    private MeshFilter _meshFilter;
    private MeshRenderer _meshRenderer;
    private Mesh _mesh;
    
    public void CreateMeshObject()
    {
        if (_mesh == null)
        {
            _mesh = new Mesh();
        }
        
        if (_meshFilter == null)
        {
            _meshFilter = gameObject.GetComponent<MeshFilter>(true);
        }

        _meshFilter.sharedMesh = _mesh;

        if (_meshRenderer == null)
        {
            _meshRenderer = gameObject.GetComponent<MeshRenderer>(true);
            // The material is set only when the renderer is first fetched, so a later change to
            // material is not applied by a rebuild.
            _meshRenderer.sharedMaterial = material;
        }
        
        List<Vector3> verts =  new List<Vector3>(50);
        List<Vector2> uvs = new List<Vector2>(50);
        List<Color> colors = new List<Color>(50);
        List<int> tris = new List<int>(100);
        
        //build vertex and uv array
        float radStep = Mathf.PI / 32f;

        float repeatScale = 0.2f;
        float texCoord = 0f;

        // Walks from 2π down to zero in 64 steps of π/32, adding an inner, centre and outer vertex
        // at each step. The -0.01 bound keeps the final step near zero despite float rounding.
        for (float rad = Mathf.PI * 2f; rad > -0.01f; rad -= radStep)
        {
            float sin = Mathf.Sin(rad);
            float cos = Mathf.Cos(rad);
            // U grows with arc length, so the texture repeats more often on bigger rings: radius
            // 100 spans about 125.7 units of U per turn.
            texCoord = -repeatScale * rad * radius;
            
            verts.Add(new Vector3(sin, 0f, cos) * (radius - width / 2f));
            uvs.Add(new Vector2(texCoord, 0f));
            colors.Add(Color.clear);
            
            verts.Add(new Vector3(sin,  0f, cos) * radius);
            // V is 0, width/4 and width/2 across the band, for example 0, 0.75 and 1.5 for width
            // 3.
            uvs.Add(new Vector2(texCoord, width * 0.25f));
            colors.Add(Color.white);
            
            verts.Add(new Vector3(sin,  0f, cos) * (radius + width / 2f));
            uvs.Add(new Vector2(texCoord, width * 0.5f));
            colors.Add(Color.clear);

        }
        verts.Add(verts[0]);
        verts.Add(verts[1]);
        verts.Add(verts[2]);
        uvs.Add(uvs[0]);
        uvs.Add(uvs[1]);
        uvs.Add(uvs[2]);
        colors.Add(colors[0]);
        colors.Add(colors[1]);
        colors.Add(colors[2]);
        
        // Each pass joins the previous column of three vertices to the current one with four
        // triangles, two for each half of the band.
        for (int i = 3; i < verts.Count - 3; i += 3)
        {
            tris.Add(i);        tris.Add(i - 2);    tris.Add(i - 3);
            tris.Add(i);        tris.Add(i + 1);    tris.Add(i - 2);
            tris.Add(i + 1);    tris.Add(i - 1);    tris.Add(i - 2);
            tris.Add(i + 1);    tris.Add(i + 2);    tris.Add(i - 1);
        }
        
        // Clearing first keeps the old triangle indices from conflicting with the new vertex
        // count.
        _mesh.Clear();
        _mesh.vertices = verts.ToArray();
        _mesh.colors = colors.ToArray();
        _mesh.uv = uvs.ToArray();
        _mesh.triangles = tris.ToArray();
    }
    
    void Start()
    {
        CreateMeshObject();
    }
    
    void OnEnable()
    {
        // Enabled again after a disable, the ring gets a new mesh.
        if (_meshFilter != null)
        {
            CreateMeshObject();
        }
    }

    void OnDisable()
    {
        if (_mesh)
        {
            Object.Destroy(_mesh);
            _mesh = null;
        }
    }
    
	void OnDrawGizmosSelected()
	{
		Gizmos.DrawWireSphere(transform.position, radius);
	}
}

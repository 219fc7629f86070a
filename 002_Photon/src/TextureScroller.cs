/*
 * Slides a material's main texture by velocity UV units per second. With no assigned material it
 * edits the renderer's shared material, which every object using it shares.
 */
using UnityEngine;

public class TextureScroller : MonoBehaviour
{
	// scroll main texture based on time

	public Material material;
	public Vector2 velocity;
    
	private Vector2 offset = Vector2.zero;
	
	void Start()
	{
        if (material == null)
        {
            material = renderer.sharedMaterial;
        }
		material.mainTextureOffset = offset;
	}

	void Update()
	{
		offset += velocity * Time.deltaTime;
		material.mainTextureOffset = offset;
	}
}

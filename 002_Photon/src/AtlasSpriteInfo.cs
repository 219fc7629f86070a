/*
 * A sprite in an NGUI atlas, loaded as an item's "sprite" resource.
 */
using UnityEngine;

public class AtlasSpriteInfo : ScriptableObject
{
	public string spriteName;
}

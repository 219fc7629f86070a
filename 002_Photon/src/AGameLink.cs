/*
 * A catalogue item: a link to another game, listed in "more games" by index.
 */
using UnityEngine;

public class AGameLink : Asset
{
	public string appURL;
	public Texture appTexture;
	public bool enabled = true;
	public int index;

	public bool hasUrl
	{
		get { return !string.IsNullOrEmpty(appURL); }
	}
}

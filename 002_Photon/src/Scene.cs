/*
 * Objects made at run time joined to the current scene, so they go when it does.
 */
using UnityEngine;

public static class Scene
{
	public static void AttachToScene(this Transform transform)
	{
		transform.SetParent(Scenes.instance.sceneObjects.transform, true);
	}
}

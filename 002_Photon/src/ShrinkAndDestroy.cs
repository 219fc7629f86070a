/*
 * Shrinks its object to nothing over time seconds when run backward, and then, if asked,
 * destroys it.
 */
using System.Collections;
using UnityEngine;

public class ShrinkAndDestroy : MonoBehaviour
{
	public float time = 0.3f;

	public void RunBackward(bool destroy)
	{
		StartCoroutine(CoShrink(destroy));
	}

	private IEnumerator CoShrink(bool destroy)
	{
		var scale = transform.localScale;
		for (float left = time; left > 0; left -= Time.deltaTime)
		{
			transform.localScale = scale * (left / time);
			yield return null;
		}

		transform.localScale = Vector3.zero;
		if (destroy)
		{
			Destroy(gameObject);
		}
	}
}

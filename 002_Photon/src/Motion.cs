/*
 * Moves its object to a pose (a position and a rotation, or a transform's) over a time, evenly; a
 * new move stops the one under way.
 */
using System.Collections;
using UnityEngine;

public class Motion : MonoBehaviour
{
	public void MoveTo(Transform target, float time)
	{
		MoveTo(target.position, target.rotation, time);
	}

	public void MoveTo(Vector3 position, Quaternion rotation, float time)
	{
		StopAllCoroutines();
		StartCoroutine(coMoveTo(position, rotation, time));
	}

	IEnumerator coMoveTo(Vector3 position, Quaternion rotation, float time)
	{
		var startPosition = transform.position;
		var startRotation = transform.rotation;

		for (float t = 0f; t < time; t += Time.deltaTime) {
			transform.position = Vector3.Lerp(startPosition, position, t / time);
			transform.rotation = Quaternion.Slerp(startRotation, rotation, t / time);
			yield return null;
		}

		transform.position = position;
		transform.rotation = rotation;
	}
}

/*
 * Gives the object a random whole-degree yaw from 0 to 359, then removes itself.
 */
using UnityEngine;

public class RandomRotationY : MonoBehaviour
{
	void Start()
	{
		transform.eulerAngles = new Vector3(0, Random.Range(0, 360), 0);
		Destroy(this);
	}
}

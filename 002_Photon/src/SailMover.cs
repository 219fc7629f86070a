/*
 * Sails its object forward at speed and turns it when asked: Turn(-1) to port (left), Turn(1) to
 * starboard (right), for one frame's worth of turning.
 */
using UnityEngine;

public class SailMover : MonoBehaviour
{
	[SerializeField] private float _speed = 5f;
	[SerializeField] private float _turnSpeed = 60f;

	private void Update()
	{
		transform.position += transform.forward * (_speed * Time.deltaTime);
	}

	public void Turn(float side)
	{
		transform.Rotate(0f, side * _turnSpeed * Time.deltaTime, 0f);
	}
}

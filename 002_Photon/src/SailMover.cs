/*
 * What sails a ship in a battle: forward at speed, turning when asked (Turn(-1) to port,
 * Turn(1) to starboard, one frame's worth). A stunned ship (a hook's catch) waits until the stun
 * is over. No ship leaves the sailing area (SailController's radius).
 */
using UnityEngine;

public class SailMover : MonoBehaviour
{
	[SerializeField] private float _speed = 5f;
	[SerializeField] private float _turnSpeed = 60f;

	private float _stunnedUntil;

	public bool isStunned
	{
		get { return Time.time < _stunnedUntil; }
	}

	/// <summary>
	/// Stuns the ship for seconds more (a longer stun already on stays), or ends its stun.
	/// </summary>
	public void SetStunned(bool stunned, float seconds)
	{
		_stunnedUntil = stunned ? Mathf.Max(_stunnedUntil, Time.time + seconds) : 0f;
	}

	private void Update()
	{
		if (!isStunned)
		{
			transform.position += transform.forward * (_speed * Time.deltaTime);
		}

		// The sailing area (round the origin) holds the ship.
		var sail = SailController.instance;
		if (sail != null && transform.position.magnitude > sail.radius)
		{
			transform.position = transform.position.normalized * sail.radius;
		}
	}

	public void Turn(float side)
	{
		if (!isStunned)
		{
			transform.Rotate(0f, side * _turnSpeed * Time.deltaTime, 0f);
		}
	}
}

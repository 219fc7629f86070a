/*
 * A ship in a sailing battle: its Target (me), and whether a hook or a blow has stunned it.
 */
using UnityEngine;

public class SailShip : MonoBehaviour
{
	private float _stunnedUntil;

	public Target me
	{
		get { return GetComponent<Target>(); }
	}

	public bool isStunned
	{
		get { return Time.time < _stunnedUntil; }
	}

	public void SetStunned(float seconds)
	{
		_stunnedUntil = Mathf.Max(_stunnedUntil, Time.time + seconds);
	}
}

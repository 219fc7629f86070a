/*
 * What sails a ship in a battle; here only its stun (a hook's catch): a stunned ship waits until
 * the stun is over.
 */
using UnityEngine;

public class SailMover : MonoBehaviour
{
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
}

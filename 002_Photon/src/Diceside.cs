/*
 * One die of the tavern dice cup, which Gamecap throws. Once it has landed and lies still, the
 * face turned up is its value; every bump plays a dice sound.
 */
using UnityEngine;

public class Diceside : MonoBehaviour
{
	/// <summary>
	/// The die's own directions of the faces 1 to 6, so opposite faces add up to 7.
	/// </summary>
	private static readonly Vector3[] _sides = { Vector3.up, Vector3.forward, Vector3.right, Vector3.left, Vector3.back, Vector3.down };

	private bool _landed;

	private void OnCollisionEnter(Collision collision)
	{
		_landed = true;
		GamecapWorld.instance.PlayDiceBump(collision.contacts[0].point);
	}

	public bool GetStay()
	{
		return _landed && rigidbody.velocity == Vector3.zero && rigidbody.angularVelocity == Vector3.zero;
	}

	public int GetRez()
	{
		int rez = 0;
		float top = -1f;
		for (int i = 0; i < _sides.Length; i++)
		{
			float up = transform.TransformDirection(_sides[i]).y;
			if (up > top)
			{
				top = up;
				rez = i + 1;
			}
		}
		return rez;
	}
}

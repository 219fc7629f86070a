/*
 * A battery of a ship's guns, firing along its forward direction within arc degrees either side.
 * A volley empties it and it recharges over rechargeTime (rechargeProgress from 0 to 1). Loaded, it
 * fires at the first enemy of its ship within range and arc, with the power of the Damage skill;
 * its range is the CannonRange skill's. Aiming leads a moving target by the ball's flight time.
 */
using UnityEngine;

public class Battery : MonoBehaviour
{
	[SerializeField] private float _rechargeTime = 3f;
	[SerializeField] private float _arc = 30f;
	[SerializeField] private float _ballSpeed = 40f;

	private float _firedAt = float.NegativeInfinity;

	public SailShip ship
	{
		get { return this.GetParentComponent<SailShip>(); }
	}

	public float range
	{
		get { return ASkill.CannonRange.GetK(this.GetParentComponent<Ship>()); }
	}

	public float rechargeProgress
	{
		get { return Mathf.Clamp01((Time.time - _firedAt) / _rechargeTime); }
	}

	/// <summary>
	/// Where a ball fired now meets the target; true when that point is within the arc.
	/// </summary>
	public bool GetAimingPoint(Vector3 targetPosition, Vector3 targetVelocity, out Vector3 point)
	{
		Vector3 position = transform.position;
		point = targetPosition + targetVelocity * (Vector3.Distance(position, targetPosition) / _ballSpeed);
		return Vector3.Angle(transform.forward.ChangeY(0f), (point - position).ChangeY(0f)) <= _arc;
	}

	/// <summary>
	/// The aiming point, when the battery is also loaded.
	/// </summary>
	public bool GetFirePoint(Vector3 targetPosition, Vector3 targetVelocity, out Vector3 point)
	{
		return GetAimingPoint(targetPosition, targetVelocity, out point) && rechargeProgress >= 1f;
	}

	public void Fire()
	{
		if (rechargeProgress < 1f)
		{
			return;
		}
		_firedAt = Time.time;
		Target me = ship.me;
		Vector3 point;
		Target enemy = me.GetEnemies(range).FirstOrDefault(t => GetAimingPoint(t.position, t.velocity, out point));
		if (enemy != null)
		{
			enemy.SendMessageUpwards("OnDamage", new Damage { power = ASkill.Damage.GetK(this.GetParentComponent<Ship>()), sender = me });
		}
	}
}

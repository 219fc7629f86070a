/*
 * A shot. Reset sends it from a point, at a time, with a velocity; while moving it flies under
 * gravity. The first collider on its way sets it off (Explode, by default TargetContact: the
 * effect, a push to the body hit, the shot's power as damage to what it hit, then it is gone);
 * reaching the water (y 0) first calls WaterContact, by default a splash, and it is gone.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
	public float power;
	public Target sender;
	public bool moving;

	private Vector3 _startPosition;
	private float _startTime;
	private Vector3 _startVelocity;

	/// <summary>
	/// Kinds of shot set themselves up here; a shot waits until Reset.
	/// </summary>
	protected virtual void Awake()
	{
	}

	public void Reset(Vector3 position, float time, Vector3 velocity)
	{
		this.transform.position = position;
		_startPosition = position;
		_startTime = time;
		_startVelocity = velocity;
		this.moving = true;
	}

	void Update()
	{
		if (!this.moving)
		{
			return;
		}

		var t = Time.time - _startTime;
		var next = _startPosition + _startVelocity * t + Physics.gravity * (t * t / 2);
		var step = next - this.transform.position;

		RaycastHit hit;
		if (Physics.Raycast(this.transform.position, step, out hit, step.magnitude))
		{
			this.transform.position = hit.point;
			this.Explode(hit);
		}
		else if (next.y <= 0)
		{
			this.transform.position = new Vector3(next.x, 0, next.z);
			this.WaterContact(this.transform.position);
		}
		else
		{
			this.transform.position = next;
		}
	}

	protected virtual void Explode(RaycastHit hit)
	{
		this.TargetContact(hit.collider, hit.point, hit.normal);
	}

	/// <summary>
	/// Sets the shot off on the collider: the effect, the push along -normal, the damage.
	/// </summary>
	protected void TargetContact(Collider collider, Vector3 point, Vector3 normal)
	{
		this.OnTargetContactEffect(SailWorld.instance, collider, point);

		var body = collider.attachedRigidbody;
		if (body)
		{
			this.OnRigidbodyContact(body, point, normal);
		}

		var damage = new Damage {power = this.power, sender = this.sender, point = point};
		collider.SendMessageUpwards("OnDamage", damage, SendMessageOptions.DontRequireReceiver);

		this.Destroy();
	}

	protected virtual void WaterContact(Vector3 point)
	{
		SailWorld.instance.WaterSplash(point);

		this.Destroy();
	}

	protected virtual void OnTargetContactEffect(SailWorld world, Collider collider, Vector3 point)
	{
		world.BigExplode(point);
	}

	/// <summary>
	/// A plain shot doesn't push.
	/// </summary>
	protected virtual void OnRigidbodyContact(Rigidbody body, Vector3 point, Vector3 normal)
	{
	}

	protected virtual void Destroy()
	{
		Destroy(this.gameObject);
	}
}

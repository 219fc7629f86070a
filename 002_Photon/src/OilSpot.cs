/*
 * Burning oil on the water, left by an oil barrel. A target that sails into it catches fire: a
 * flame burns damage a second for damageTime seconds, sent by sender. The spot is gone after
 * lifeTime seconds.
 */
using UnityEngine;

public class OilSpot : MonoBehaviour
{
	public float damage;
	public float lifeTime;
	public float damageTime;
	public Target sender;

	[SerializeField]
	private Flame _flame;

	void Start()
	{
		Destroy(this.gameObject, this.lifeTime);
	}

	void OnTriggerEnter(Collider other)
	{
		var target = other.GetParentComponent<Target>();

		if (target)
		{
			var flame = _flame.Clone();

			flame.transform.parent = target.transform;
			flame.transform.localPosition = Vector3.zero;
			flame.sender = this.sender;
			flame.power = this.damage;
			flame.life = this.damageTime;
		}
	}
}

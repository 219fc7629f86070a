/*
 * A target's hit points: life is the most it takes, damage what it has taken. OnDamage (the
 * message a hit sends) adds the hit's power; when damage reaches life it dies: OnDie is sent to
 * its object and children, and its Target leaves the battle.
 */
using UnityEngine;

public class Life : MonoBehaviour
{
	public float life = 100f;
	public float damage;

	public bool isAlive
	{
		get { return damage < life; }
	}

	/// <summary>
	/// The life left, from 1 down to 0.
	/// </summary>
	public float lifebar
	{
		get { return Mathf.Clamp01(1f - damage / life); }
	}

	private void OnDamage(Damage hit)
	{
		if (!isAlive)
		{
			return;
		}

		damage = Mathf.Min(life, damage + hit.power * hit.critRateK);
		if (!isAlive)
		{
			BroadcastMessage("OnDie", SendMessageOptions.DontRequireReceiver);
			var target = GetComponent<Target>();
			if (target != null)
			{
				target.enabled = false;
			}
		}
	}
}

/*
 * An ability in battle, the AAbility of its AssetResource. Each use spends the ability's goods
 * from the hold (goodCount of its good), or first the extra uses bought in this battle; one that
 * needs no good is always usable. After a use it is ready again in cooldown seconds. A use raises
 * UseAbility and launches the item's effect (its prefab, if any) from the current ship at the
 * nearest enemy within range, or else straight ahead: a shot flies there in flightTime seconds, a
 * hook is thrown there, anything else (a bomb) sails off on the launcher's side.
 */
using UnityEngine;

public class Ability : MonoBehaviour
{
	public enum EventType
	{
		UseAbility,
	}

	[SerializeField] private float _cooldown = 10f;
	[SerializeField] private float _range = 40f;
	[SerializeField] private float _flightTime = 1f;

	private float _firedAt = float.NegativeInfinity;

	public int extraCount { get; set; }

	private AAbility asset
	{
		get { return this.GetAsset<AAbility>(); }
	}

	private ProfileCargo cargo
	{
		get { return Profile.instance.GetComponent<ProfileCargo>(); }
	}

	public GoodInfo good
	{
		get { return asset.good; }
	}

	public int goodCount
	{
		get { return asset.goodCount; }
	}

	public float cooldown
	{
		get { return _cooldown; }
	}

	public float percentToReady
	{
		get { return Mathf.Clamp01((Time.time - _firedAt) / _cooldown); }
	}

	public bool canUse
	{
		get { return goodCount == 0 || extraCount > 0 || cargo.GetCount(good) >= goodCount; }
	}

	/// <summary>
	/// Uses the ability, when it can be used and is ready.
	/// </summary>
	public void Fire()
	{
		if (!canUse || percentToReady < 1f)
		{
			return;
		}
		if (extraCount > 0)
		{
			extraCount--;
		}
		else if (goodCount > 0)
		{
			cargo.Remove(good, goodCount);
		}
		_firedAt = Time.time;
		Messenger.Invoke(EventType.UseAbility, this);
		Launch();
	}

	private void Launch()
	{
		GameObject prefab = asset.LoadPrefab();
		if (prefab == null)
		{
			return;
		}
		SailShip ship = ProfileSailShips.instance.currentPlayerShip;
		Vector3 from = ship.transform.position;
		Target enemy = ship.me.GetEnemies(_range).MaxElementOrDefault(t => -(int)Vector3.Distance(t.position, from));
		Vector3 to = enemy != null ? enemy.position : from + ship.transform.forward * _range;
		Transform effect = SailWorld.instance.Launch(prefab.transform, from, Quaternion.LookRotation((to - from).ChangeY(0f)));
		var projectile = effect.GetComponent<Projectile>();
		var hook = effect.GetComponent<HookScript>();
		if (projectile != null)
		{
			projectile.sender = ship.me;
			projectile.Reset(from, Time.time, (to - from) / _flightTime - Physics.gravity * (_flightTime / 2f));
		}
		else if (hook != null)
		{
			hook.Launch(to, ship);
		}
		else
		{
			effect.GetComponent<Target>().party = ship.me.party;
		}
	}
}

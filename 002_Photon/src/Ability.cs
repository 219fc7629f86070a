/*
 * An ability in battle, the AAbility of its AssetResource. Each use spends the ability's goods
 * from the hold (goodCount of its good), or first the extra uses bought in this battle; one that
 * needs no good is always usable. After a use it is ready again in cooldown seconds. A use raises
 * UseAbility, which its effect hears.
 */
using UnityEngine;

public class Ability : MonoBehaviour
{
	public enum EventType
	{
		UseAbility,
	}

	[SerializeField] private float _cooldown = 10f;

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
	}
}

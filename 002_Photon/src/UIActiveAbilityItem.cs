/*
 * Battle button for one ability that shows its icon, title, remaining uses and a cooldown sweep,
 * and lets the player fire it or buy extra uses with the special resource. UpdateItem and the
 * UseAbility and CargoChanged messages all go through UpdateActive. UpdateActive recomputes the
 * use count from cargo and toggles the active and inactive roots. RefreshCooldown restarts both
 * the sweep and the countdown.
 */
using UnityEngine;

public class UIActiveAbilityItem : UIListItem
{
	[SerializeField]
	private UISprite _icon;

	[SerializeField]
	private UILabel _header;

	[SerializeField]
	private BaseSmoothValue _coolDownValue;

	[SerializeField]
	private BaseSmoothValue _coolDownCount;

	[SerializeField]
	private UILabel _count;

	[SerializeField]
	private UILabel _getMorePrice;

	[SerializeField]
	private GameObject _activeRoot;

	[SerializeField]
	private GameObject _inactiveRoot;

	private void Awake()
	{
		// Starts with an empty cooldown sweep and a hidden countdown until the first refresh runs.
		_coolDownValue.ChangeTo(0f, 0f);
		_coolDownCount.gameObject.SetActive(value: false);
	}

	protected override void UpdateItem()
	{
		Ability ability = (Ability)base.item;
		AAbility asset = AssetResourceUtils.GetAsset<AAbility>(ability);
		if (_icon != null)
		{
			UIGameUtils.UpdateSpriteByAsset(_icon, asset);
		}
		if (_header != null)
		{
			_header.text = AssetUtils.GetTitle(asset);
		}
		_getMorePrice.text = Profile.instance.getMoreAbilityPrice.ToString();
		_coolDownCount.gameObject.SetActive(value: false);
		UpdateActive();
	}

	private void Fire()
	{
		Ability ability = (Ability)base.item;
		// When canUse is false, the tap becomes a purchase instead. It spends getMoreAbilityPrice
		// from specRes and sets extraCount to getMoreAbilityCount. If the player cannot afford it,
		// the battle is paused and the screen for getting more of the resource opens.
		if (ability.canUse)
		{
			ability.Fire();
			return;
		}
		AAbility asset = AssetResourceUtils.GetAsset<AAbility>(ability);
		Profile profile = Profile.instance;
		int getMoreAbilityPrice = profile.getMoreAbilityPrice;
		int getMoreAbilityCount = profile.getMoreAbilityCount;
		if (profile.specRes >= getMoreAbilityPrice)
		{
			profile.specRes -= getMoreAbilityPrice;
			AnalyticsHelper.SpendCurrency(GACurrencuSpending.ActionType.Trophies, "Get More Special weapons in battle", getMoreAbilityPrice);
			ability.extraCount = getMoreAbilityCount;
			UpdateActive();
		}
		else
		{
			SailController.instance.PauseBattle();
			UIGame.instance.ShowGetMoreSpecRes(ShowOptions.None);
		}
	}

	private void OnUseAbility(Ability ability)
	{
		// Reacts only when the fired ability is the one this entry shows.
		if ((object)ability == base.item)
		{
			OnFire();
		}
	}

	private void OnFire()
	{
		UpdateActive(refresh: true);
	}

	private void OnCargoChange()
	{
		UpdateActive();
	}

	private void CooldownEnd()
	{
		_coolDownCount.gameObject.SetActive(value: false);
	}

	private void OnEnable()
	{
		Messenger.AddListener<Ability>(Ability.EventType.UseAbility, OnUseAbility);
		Messenger.AddListener(Profile.EventType.CargoChanged, OnCargoChange);
	}

	private void OnDisable()
	{
		Messenger.RemoveListener<Ability>(Ability.EventType.UseAbility, OnUseAbility);
		Messenger.RemoveListener(Profile.EventType.CargoChanged, OnCargoChange);
	}

	private void UpdateActive(bool refresh = false)
	{
		Profile profile = Profile.instance;
		bool active = false;
		if (profile != null)
		{
			ProfileCargo cargo = profile.GetComponent<ProfileCargo>();
			Ability ability = (Ability)base.item;
			if (ability.goodCount > 0)
			{
				// Uses are the whole batches of the good in cargo plus the bought extras. For
				// example, 7 goods at goodCount 3 with extraCount 1 give 2 + 1 = 3.
				int uses = cargo.GetCount(ability.good) / ability.goodCount + ability.extraCount;
				_count.text = uses.ToString();
				active = uses > 0;
			}
			else
			{
				// An ability that needs no good shows no count and always counts as active.
				_count.text = string.Empty;
				active = true;
			}
		}
		else
		{
			active = true;
			_count.text = string.Empty;
		}
		// Restarts the cooldown when ChangeActive returns true while the entry is active, or
		// whenever a fire requests a refresh.
		if ((GameObjectUtils.ChangeActive(_activeRoot, active) && active) || refresh)
		{
			RefreshCooldown();
		}
		_inactiveRoot.SetActive(!active);
	}

	private void RefreshCooldown()
	{
		Ability ability = (Ability)base.item;
		float percentToReady = ability.percentToReady;
		// The remaining seconds scale with the part that is not yet ready. With cooldown 10 and
		// percentToReady 0.3 this gives 7. The sweep then runs from 0.7 to 0 and the counter from
		// 7 to 0, with 7 passed as the length of both changes.
		float seconds = ability.cooldown * (1f - percentToReady);
		_coolDownValue.ChangeFromTo(1f - percentToReady, 0f, seconds);
		_coolDownCount.gameObject.SetActive(value: true);
		_coolDownCount.ChangeFromTo(seconds, 0f, seconds);
	}
}

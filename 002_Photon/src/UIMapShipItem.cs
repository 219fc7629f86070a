/*
 * Fleet list entry for a ship, showing its icon, level, mobility, vitality, damage, battle
 * resource, cargo capacity and whether it is the active ship. While the ship is still being built,
 * a wait panel is shown, and CoWait hides it once the build time is up. MakeActive switches the
 * active ship only for a finished ship, then redraws the list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIMapShipItem : UIListItem
{
	[SerializeField]
	private UISprite _icon;

	[SerializeField]
	private UILabel _shipLevelLabel;

	[SerializeField]
	private UILabel _mobilityLabel;

	[SerializeField]
	private UILabel _vitalityLabel;

	[SerializeField]
	private UILabel _damageLabel;

	[SerializeField]
	private UILabel _battleResLabel;

	[SerializeField]
	private UILabel _capacityLabel;

	[SerializeField]
	private GameObject _mainShipRoot;

	[SerializeField]
	private GameObject _waitRoot;

	protected override void UpdateItem()
	{
		Ship ship = (Ship)base.item;
		ShipInfo shipInfo = AssetResourceUtils.GetAsset<ShipInfo>(ship);
		UIGameUtils.UpdateSpriteByAsset(_icon, AssetResourceUtils.GetAsset<ShipInfo>(ship));
		ASkill sails = ASkill.Sails;
		_mobilityLabel.text = sails.GetPrint(sails.GetK(ship, 0f));
		ASkill life = ASkill.Life;
		_vitalityLabel.text = life.GetPrint(life.GetK(ship, 0f));
		ASkill damage = ASkill.Damage;
		_damageLabel.text = damage.GetPrint(damage.GetK(ship, 0f));
		_battleResLabel.text = shipInfo.battleRes.ToString();
		_capacityLabel.text = ship.GetComponent<ShipCargo>().capacity.ToString();
		_mainShipRoot.SetActive(Profile.instance.GetActiveShip() == ship);
		// Restarting drops any wait still running for a ship this entry showed earlier.
		MonoBehaviourUtils.RestartCoroutine(this, CoWait);
		_shipLevelLabel.text = ship.GetComponent<ShipSkills>().shipLevel.ToString();
	}

	private IEnumerator CoWait()
	{
		Ship ship = (Ship)base.item;
		WaitTime wait = ship.createTime;
		_waitRoot.SetActive(!wait.ready);
		if (!wait.ready)
		{
			_waitRoot.SendMessage("SetShip", ship);
			// Sleeps for the reported time left, then polls every frame in case the timer is not
			// yet ready when it wakes.
			yield return new WaitForSeconds(wait.secondsLeft);
			while (!wait.ready)
			{
				yield return null;
			}
			_waitRoot.SetActive(false);
		}
	}

	private void MakeActive()
	{
		Ship ship = (Ship)base.item;
		if (!ship.createTime.ready)
		{
			return;
		}
		Ship activeShip = Profile.instance.GetActiveShip();
		if (activeShip != ship)
		{
			Profile.instance.SetActiveShip(ship);
			list.UpdateViews();
		}
	}
}

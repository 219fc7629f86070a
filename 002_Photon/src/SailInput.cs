/*
 * What the player's current ship does with the battle's controls: Left and Right turn it for a
 * frame, Fire fires its enabled batteries.
 */
using UnityEngine;

public class SailInput : MonoBehaviour
{
	public enum EventType
	{
		Left,
		Right,
		Fire,
	}

	private void OnEnable()
	{
		Messenger.AddListener(EventType.Left, OnLeft);
		Messenger.AddListener(EventType.Right, OnRight);
		Messenger.AddListener(EventType.Fire, OnFire);
	}

	private void OnDisable()
	{
		Messenger.RemoveListener(EventType.Left, OnLeft);
		Messenger.RemoveListener(EventType.Right, OnRight);
		Messenger.RemoveListener(EventType.Fire, OnFire);
	}

	private SailShip ship
	{
		get { return ProfileSailShips.instance.currentPlayerShip; }
	}

	private void OnLeft()
	{
		ship.GetComponent<SailMover>().Turn(-1f);
	}

	private void OnRight()
	{
		ship.GetComponent<SailMover>().Turn(1f);
	}

	private void OnFire()
	{
		foreach (Battery battery in ship.GetComponentsInChildren<Battery>())
		{
			if (battery.enabled)
			{
				battery.Fire();
			}
		}
	}
}

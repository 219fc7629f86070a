/*
 * Keeps local reminders in step with game state. On every pause or resume, all scheduled
 * notifications are removed and one is rescheduled for each unfinished ship; on pause a daily
 * bonus reminder is added as well. It also turns remote messages carrying an mpInvite key into a
 * multiplayer invitation event that carries the sender name.
 */
using System;
using System.Collections.Generic;
using System.Linq;



using UnityEngine;

public class GameNotifications : MonoBehaviour
{
	public static event Action<string> notifiedMultiplayerInvitation;

	private NotificationController _notificationController;

	private void Awake()
	{
		_notificationController = GetComponent<NotificationController>();
	}

	private void OnEnable()
	{
		NotificationController.remoteNotificationReceived += OnRemoteNotificationReceived;
	}

	private void OnDisable()
	{
		NotificationController.remoteNotificationReceived -= OnRemoteNotificationReceived;
	}

	private void OnRemoteNotificationReceived(object notification)
	{
		var dict = (Dictionary<string, object>)notification;
		if (dict.ContainsKey("mpInvite"))
		{
			string senderName = dict["senderName"].ToString();
			notifiedMultiplayerInvitation.SafeInvoke(senderName);
		}
	}

	public void ShipNotReadyNotification(Ship ship, int timeToBuild)
	{
		_notificationController.ShowNotification(timeToBuild, 
			TextGame.ShipNotificationTitle(), 
			TextGame.ShipNotificationText(AssetUtils.GetTitle(AssetResourceUtils.GetAsset<ShipInfo>(ship))), 
			TextGame.ShipNotificationMessage(), 
			string.Empty);
	}

	private void ScheduleShipNotifications()
	{
		var profile = Profile.instance;
		// Each ship whose creation timer is not ready gets a reminder that fires after its
		// remaining seconds, cut down to whole seconds.
		var ships = profile.ships.Where(s => !s.createTime.ready).ToList();
		foreach (var ship in ships)
		{
			ShipNotReadyNotification(ship, (int)ship.createTime.secondsLeft);
		}
	}

	public void DailyBonusNotification()
	{
		DailyBonus dailyBonus = Vellatix.AppModules.GetInstance<DailyBonus>();
		if (dailyBonus == null)
		{
			Debug.LogWarning("No DailyBonus");
			return;
		}
		
		// Cut down to whole seconds; 0 or less means the bonus is ready now, so no reminder is
		// set.
		int seconds = (int)dailyBonus.timeToDailyBonus;
		if (seconds <= 0)
		{
			Debug.Log("DailyBonus ready");
			return;
		}
		
		_notificationController.ShowNotification(
			seconds, 
			TextGame.DailyBonusNotificationTitle(), 
			TextGame.DailyBonusNotificationText(),
			TextGame.DailyBonusNotificationMessage(), 
			string.Empty);
	}

	private void OnApplicationPause(bool pause)
	{
		// Clearing first keeps reminders from piling up, because ship reminders are rescheduled on
		// both pause and resume.
		_notificationController.RemoveNotifications();
		ScheduleShipNotifications();
		if (pause)
		{
			DailyBonusNotification();
		}
	}

	private void OnApplicationQuit()
	{
		// Quitting is handled like a pause, so the daily bonus reminder is scheduled too.
		OnApplicationPause(true);
	}
}

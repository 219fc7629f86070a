/*
 * Schedules Android local notifications through Etcetera and stores every returned id in saved app
 * data under NOTIFICATION/List, so RemoveNotifications can cancel them later, even in a later
 * session. It also forwards Google Cloud Messaging payloads to remoteNotificationReceived.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NotificationController : MonoBehaviour
{
	public string smallIcon;
	public string largeIcon;
	private bool _isInited;
	private static string NOTIFICATION = "NOTIFICATION";
	public static event Action<object> remoteNotificationReceived;

	private IEnumerable<int> GetNotificationIds()
	{
		return RegistryGame.LoadAppData()[NOTIFICATION]["List"].int32Array;
	}
	
	private void ClearNotificationIds()
	{
		RegistryGame.LoadAppData()[NOTIFICATION]["List"].int32Array = new int[0];
		RegistryGame.SaveAppData();
	}

	/// <summary>
	/// Copies the stored array, appends the id and saves it, so ids build up until
	/// ClearNotificationIds empties the list.
	/// </summary>
	private void AddNotificationId(int id)
	{
		List<int> ids = new List<int>();

		ids.AddRange(RegistryGame.LoadAppData()[NOTIFICATION]["List"].int32Array);
		ids.Add(id);		
		RegistryGame.LoadAppData()[NOTIFICATION]["List"].int32Array = ids.ToArray();
		RegistryGame.SaveAppData();
	}
	
	private void Start()
	{
		// Checks for pending notifications only once for each component instance.
		if(!_isInited)
		{
			EtceteraAndroid.checkForNotifications();
			_isInited = true;
		}
	}

	private void OnEnable()
	{
		GoogleCloudMessagingManager.notificationReceivedEvent += OnNotificationReceivedEvent;
	}

	private void OnDisable()
	{
		GoogleCloudMessagingManager.notificationReceivedEvent -= OnNotificationReceivedEvent;
	}

	private void OnNotificationReceivedEvent(Dictionary<string, object> payload)
	{
		remoteNotificationReceived.SafeInvoke(payload);
	}

	public void ShowNotification(int seconds, string title, string subtitle, string tickerText, string extraData)
	{
		ScheduleNotification(seconds, title, subtitle, tickerText, extraData);
	}

	private void ScheduleNotification(int seconds, string title, string subtitle, string tickerText, string extraData)
	{
		Debug.Log(string.Format("Notification:: time: {0}; title: {1}; subtitle: {2}; ticker: {3}; extra: {4}", 
			seconds, title, subtitle, tickerText, extraData));
			
		// The returned id is saved right away so it can be cancelled later.
		var notificationId = EtceteraAndroid.scheduleNotification(seconds, title, subtitle, tickerText, extraData, smallIcon, largeIcon, -1);
		AddNotificationId(notificationId);
	}

	public void RemoveNotifications()
	{
		// Cancels everything, then each stored id, and then empties the saved list.
		EtceteraAndroid.cancelAllNotifications();
		foreach (var id in GetNotificationIds())
		{
			EtceteraAndroid.cancelNotification(id);
		}
		ClearNotificationIds();
	}
}

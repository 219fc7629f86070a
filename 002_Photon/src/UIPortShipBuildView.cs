/*
 * Shows how long a ship still takes to build.
 */
using System;
using UnityEngine;

public class UIPortShipBuildView : MonoBehaviour
{
	[SerializeField] private UILabel _timeLabel;

	public static string TimeToText(TimeSpan time)
	{
		return string.Format("{0:00}:{1:00}:{2:00}", (int)time.TotalHours, time.Minutes, time.Seconds);
	}

	private void SetShip(Ship ship)
	{
		_timeLabel.text = TimeToText(TimeSpan.FromSeconds(ship.createTime.secondsLeft));
	}
}

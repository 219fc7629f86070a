/*
 * The player's control settings: whether the ship is steered by tilting the device (the
 * accelerometer) instead of the on-screen buttons. Kept in PlayerPrefs; off unless set.
 */
using UnityEngine;

public static class InputSettings
{
	public static bool accelEnabled
	{
		get { return PlayerPrefs.GetInt("accelEnabled", 0) != 0; }
	}
}

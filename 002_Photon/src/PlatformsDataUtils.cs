/*
 * Platform filter: enabled is true when all is set or when the running platform appears in
 * platforms; Supported reads it through IPlatformed.
 */
using System;
using UnityEngine;

[Serializable]
public class PlatformsData
{
	public bool editor;
	public bool all;
	public RuntimePlatform[] platforms;

	public bool enabled 
	{
		get {
			if(all) {
				return true;
			}

			return platforms.Contains(Application.platform);
		}
	}
}

public static class PlatformsDataUtils
{
	public static bool Supported(this IPlatformed platformed)
	{
		return platformed.GetPlatformsData().enabled;
	}
}

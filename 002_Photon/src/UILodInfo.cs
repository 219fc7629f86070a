/*
 * Describes a level of detail by its minimum screen height and resource code. The current lod is
 * the supported one with the greatest height.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class UILodInfo : Asset
{
	public bool isDefault;
	public string resourceCode;
	public int screenHeight;

	public bool supported
	{
		get
		{
			// Default lods qualify on any screen. On a 900-pixel screen, a 720 lod qualifies and a
			// 1080 lod does not.
			return Screen.height >= screenHeight || isDefault;
		}
	}

	public static UILodInfo GetCurrentLod()
	{
		var lod = GetSupportedLods().MaxElement(l => l.screenHeight);
		Debug.LogWarning("CurrentLod: " + lod);
		return lod;
	}

	public static IEnumerable<UILodInfo> GetSupportedLods()
	{
		return Assets.GetItems<UILodInfo>()
		.Where(l => l.supported);
	}
}

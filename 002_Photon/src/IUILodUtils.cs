/*
 * Loads an asset's resource at the best level of detail: the supported lod with the greatest
 * screen height, or the smallest lod when none is supported.
 */
using System;
using System.Linq;
using UnityEngine;

public static class IUILodUtils
{
	public static T LoadLod<T>(this IUILod asset, string key) where T : UnityEngine.Object
	{
		var lod = asset.lods.Where(l => l.supported).MaxElementOrDefault(l => l.screenHeight);
		if(lod == null)
		{
			lod = asset.lods.MinElement(l => l.screenHeight);
		}
		return ((Asset)asset).Load<T>(key + "$" + lod.resourceCode);
	}
}

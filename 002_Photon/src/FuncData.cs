/*
 * Returns baseValue + ratio × curve(percent), mirroring percent to 1 − percent first when inverse
 * is set.
 */
using System;
using UnityEngine;

[Serializable]
public class FuncData
{
	public float baseValue;
	public AnimationCurve func = AnimationCurve.Linear (0, 0, 1, 1);
	public float ratio = 1.0f;
	public bool inverse;
	
	public float GetValue(float percent)
	{
		if (inverse) {
			percent = 1 - percent;
		}

		return baseValue + ratio * func.Evaluate(percent);
	}
}

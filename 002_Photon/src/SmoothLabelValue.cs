/*
 * A smooth value shown on a label in whole numbers, rounded up (a countdown).
 */
using UnityEngine;

public class SmoothLabelValue : BaseSmoothValue
{
	[SerializeField] private UILabel _label;

	protected override void ShowValue(float value)
	{
		_label.text = Mathf.CeilToInt(value).ToString();
	}
}

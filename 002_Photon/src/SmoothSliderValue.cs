/*
 * A smooth value shown on a slider (a cooldown sweep).
 */
using UnityEngine;

public class SmoothSliderValue : BaseSmoothValue
{
	[SerializeField] private UISlider _slider;

	protected override void ShowValue(float value)
	{
		_slider.sliderValue = value;
	}
}

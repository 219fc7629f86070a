/*
 * Fills an assigned slider with loading progress during the running phase, starting it empty on
 * Awake.
 */
using UnityEngine;

public class LseProgressBar : LoadScreenElement
{
	[SerializeField] private UISlider _slider = null;

	private void Awake()
	{
		_slider.sliderValue = 0f;
	}

	public override void UpdateShow(float percent)
	{
	}

	public override void UpdateHide(float percent)
	{
	}

	public override void UpdatePlay(float percent)
	{
		_slider.sliderValue = percent;
	}
}

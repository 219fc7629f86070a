/*
 * Fades one widget in on show and out on hide along an editable curve; running changes nothing.
 */
using UnityEngine;

public class LseAlpha : LoadScreenElement
{
	[SerializeField] private UIWidget _widget = null;
	[SerializeField] private AnimationCurve _alphaCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

	private void Awake()
	{
		if (_widget == null)
		{
			_widget = GetComponentInChildren<UIWidget>();
		}
	}

	public override void UpdateShow(float percent)
	{
		_widget.alpha = _alphaCurve.Evaluate(percent);
	}

	public override void UpdateHide(float percent)
	{
		// Inverts the show curve: with the default linear curve, 0.25 gives alpha 0.75.
		_widget.alpha = 1f - _alphaCurve.Evaluate(percent);
	}

	public override void UpdatePlay(float percent)
	{
	}
}

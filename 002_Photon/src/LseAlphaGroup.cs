/*
 * Fades every child widget together, evaluating the curve once per update and applying one shared
 * alpha.
 */
using UnityEngine;

public class LseAlphaGroup : LoadScreenElement
{
	/// <summary>
	/// Not serialized, so Awake always collects the widgets from this object and its children.
	/// </summary>
	private UIWidget[] _widgets = null;
	[SerializeField] private AnimationCurve _alphaCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);

	private void Awake()
	{
		if (_widgets == null)
		{
			_widgets = GetComponentsInChildren<UIWidget>();
		}
	}

	public override void UpdateShow(float percent)
	{
		var alpha = _alphaCurve.Evaluate(percent);
		foreach (var w in _widgets)
		{
			w.alpha = alpha;
		}
	}

	public override void UpdateHide(float percent)
	{
		var alpha = 1f - _alphaCurve.Evaluate(percent);
		foreach (var w in _widgets)
		{
			w.alpha = alpha;
		}
	}

	public override void UpdatePlay(float percent)
	{
	}
}

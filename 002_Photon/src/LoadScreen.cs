/*
 * The loading screen Scenes shows while a scene loads: the prefab of a LoadScreenInfo item, with
 * the item's title and description in the current language, whose LoadScreenElements are shown,
 * played with the loading progress and hidden, each phase timed in real (unscaled) time so a
 * paused game still loads.
 */
using System;
using System.Collections;
using UnityEngine;

public class LoadScreen : MonoBehaviour
{
	[SerializeField] private float _showTime = 0.5f;
	[SerializeField] private float _hideTime = 0.5f;
	[SerializeField] private UILabel _title;
	[SerializeField] private UILabel _description;

	private LoadScreenElement[] _elements;

	/// <summary>
	/// Opens one of the catalogue's loading screens, or none when it has none.
	/// </summary>
	public static LoadScreen Create()
	{
		var infos = Assets.GetItems<LoadScreenInfo>().ToArray();
		if (infos.Length == 0)
		{
			return null;
		}

		var info = infos.RandomItem();
		var prefab = info.LoadPrefab();
		if (prefab == null)
		{
			return null;
		}
		var loadScreen = prefab.Clone().GetComponent<LoadScreen>();
		loadScreen._title.text = info.GetTitle();
		loadScreen._description.text = info.GetDescription();
		return loadScreen;
	}

	private void Awake()
	{
		_elements = GetComponentsInChildren<LoadScreenElement>(true);
	}

	public IEnumerator CoShow()
	{
		foreach (var element in _elements)
		{
			element.Play();
		}
		return CoPhase(_showTime, (e, p) => e.UpdateShow(p));
	}

	public void Progress(float percent)
	{
		foreach (var element in _elements)
		{
			element.UpdatePlay(percent);
		}
	}

	public IEnumerator CoHide()
	{
		yield return StartCoroutine(CoPhase(_hideTime, (e, p) => e.UpdateHide(p)));
		foreach (var element in _elements)
		{
			element.Stop();
		}
		Destroy(gameObject);
	}

	private IEnumerator CoPhase(float time, Action<LoadScreenElement, float> update)
	{
		for (float passed = 0f; passed < time; passed += Time.unscaledDeltaTime)
		{
			foreach (var element in _elements)
			{
				update(element, passed / time);
			}
			yield return null;
		}
		foreach (var element in _elements)
		{
			update(element, 1f);
		}
	}
}

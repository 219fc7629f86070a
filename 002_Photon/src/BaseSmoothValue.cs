/*
 * A value shown as it changes smoothly from one number to another over a time; subclasses show
 * it. At the end of a change it sends its end message, if it has one, up the hierarchy.
 */
using UnityEngine;

public abstract class BaseSmoothValue : MonoBehaviour
{
	[SerializeField] private string _endMessage;
	[SerializeField] private float _changeTime = 1f;

	private float _from;
	private float _to;
	private float _time;
	private float _elapsed;
	private bool _changing;

	/// <summary>
	/// Changes to the value over the object's change time.
	/// </summary>
	public float targetValue
	{
		set { ChangeTo(value, _changeTime); }
	}

	public void ChangeTo(float value, float time)
	{
		ChangeFromTo(_to, value, time);
	}

	public void ChangeFromTo(float from, float to, float time)
	{
		_from = from;
		_to = to;
		_time = time;
		_elapsed = 0f;
		_changing = true;
		Step(0f);
	}

	private void Update()
	{
		if (_changing)
		{
			Step(Time.deltaTime);
		}
	}

	private void Step(float deltaTime)
	{
		_elapsed += deltaTime;
		float t = _time > 0f ? _elapsed / _time : 1f;
		ShowValue(Mathf.Lerp(_from, _to, t));
		if (t >= 1f)
		{
			_changing = false;
			if (!string.IsNullOrEmpty(_endMessage))
			{
				SendMessageUpwards(_endMessage, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	protected abstract void ShowValue(float value);
}

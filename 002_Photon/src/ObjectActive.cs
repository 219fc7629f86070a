/*
 * An object shown or hidden as its source (an IGetActive) says. The source calls RefreshActive
 * when its answer may have changed, and each ObjectActive that asks it takes the answer.
 */
using UnityEngine;

public interface IGetActive
{
	bool GetActive(ObjectActive objActive);
}

public class ObjectActive : MonoBehaviour
{
	[SerializeField] private MonoBehaviour _source;

	public IGetActive source
	{
		get { return _source as IGetActive; }
	}

	public void Refresh()
	{
		gameObject.SetActive(source.GetActive(this));
	}
}

public static class ObjectActiveUtils
{
	/// <summary>
	/// Refreshes the objects under the source that ask it, inactive ones too.
	/// </summary>
	public static void RefreshActive(this IGetActive source)
	{
		foreach (ObjectActive objActive in ((Component)source).GetComponentsInChildren<ObjectActive>(true))
		{
			if (objActive.source == source)
			{
				objActive.Refresh();
			}
		}
	}
}

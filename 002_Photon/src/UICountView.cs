/*
 * A count picker from 1 (0 when there is nothing) to maxCount, shown on its label.
 */
using UnityEngine;

public class UICountView : MonoBehaviour
{
	[SerializeField] private UILabel _label;

	public int maxCount;
	public int count = 1;

	public void UpdateCount()
	{
		count = Mathf.Clamp(count, Mathf.Min(1, maxCount), maxCount);
		_label.text = count + "/" + maxCount;
	}

	private void Increase()
	{
		count++;
		UpdateCount();
	}

	private void Decrease()
	{
		count--;
		UpdateCount();
	}
}

/*
 * A tab of a screen: its page shows while the tab is active, and hears OnShow when it opens.
 */
using UnityEngine;

public class UITab : MonoBehaviour
{
	[SerializeField] private GameObject _page;

	public void SetActive(bool active)
	{
		_page.SetActive(active);
		if (active)
		{
			_page.BroadcastMessage("OnShow", SendMessageOptions.DontRequireReceiver);
		}
	}
}

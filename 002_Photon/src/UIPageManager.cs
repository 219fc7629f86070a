/*
 * The UI's standard pages: the message box frame.
 */
using UnityEngine;

public class UIPageManager : MonoBehaviour
{
	private static UIPageManager _instance;

	public static UIPageManager instance
	{
		get { return _instance; }
	}

	public UIFrameInfo messageBoxView;

	private void Awake()
	{
		this.CheckGlobalInstance(ref _instance);
	}
}

/*
 * The world map's link to the game server: it loads the player's server events every few seconds
 * unless a screen blocks the loading.
 */
using System.Collections;
using UnityEngine;

public class MapGameServer : MonoBehaviour
{
	private static MapGameServer _instance;

	public static MapGameServer instance
	{
		get { return _instance; }
	}

	[SerializeField] private float _period = 30f;

	public bool blockEventsLoading;

	private void Awake()
	{
		this.CheckInstance(ref _instance);
	}

	private void Start()
	{
		StartCoroutine(CoLoadEvents());
	}

	private IEnumerator CoLoadEvents()
	{
		while (true)
		{
			if (!blockEventsLoading)
			{
				yield return GameServerManager.instance.LoadProfileEvents();
			}
			yield return new WaitForSeconds(_period);
		}
	}
}

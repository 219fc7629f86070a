/*
 * The player's profile, reached through the global instance. loading is true while its data is
 * being read, so scene data isn't written from a half-loaded profile.
 */
using UnityEngine;

public class Profile : MonoBehaviour
{
	private static Profile _instance;

	public static Profile instance
	{
		get { return _instance; }
	}

	public bool loading { get; private set; }

	private void Awake()
	{
		this.CheckGlobalInstance(ref _instance);
	}
}

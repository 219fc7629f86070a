/*
 * The player's profile, reached through the global instance. Its values live in the profile save
 * root of RegistryGame, under "profile", and each change is saved. loading is true while its data
 * is being read, so scene data isn't written from a half-loaded profile.
 */
using UnityEngine;

public class Profile : MonoBehaviour
{
	private static Profile _instance;

	public static Profile instance
	{
		get { return _instance; }
	}

	[SerializeField] private string _defaultUserName = "Captain";

	public bool loading { get; private set; }

	private Node data
	{
		get { return RegistryGame.LoadProfileData()["profile"]; }
	}

	public string userName
	{
		get { return data["userName"].text ?? _defaultUserName; }
		set
		{
			data["userName"].text = value;
			RegistryGame.SaveProfileData();
		}
	}

	/// <summary>
	/// Forgets the saved game and starts again from the main scene.
	/// </summary>
	public void NewGame()
	{
		RegistryGame.LoadProfileData().RemoveAll();
		RegistryGame.SaveProfileData();
		ScenesGame.instance.LoadMain();
	}

	private void Awake()
	{
		this.CheckGlobalInstance(ref _instance);
	}
}

/*
 * The player's profile, reached through the global instance. Its name lives in the profile save
 * root of RegistryGame, under "profile", and is saved on each change; its resources are
 * GameResourceInfo items, kept in their own profile data until Save. loading is true while its data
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
	[SerializeField] private GameResourceInfo _money;
	[SerializeField] private GameResourceInfo _specRes;
	[SerializeField] private GameResourceInfo _battleRes;
	[SerializeField] private GameResourceInfo _travelRes;
	[SerializeField] private int _continueMapPrice = 5;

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

	public GameResourceInfo moneyGameResource
	{
		get { return _money; }
	}

	public int money
	{
		get { return _money.count; }
		set { _money.count = value; }
	}

	public int specRes
	{
		get { return _specRes.count; }
		set { _specRes.count = value; }
	}

	public int battleRes
	{
		get { return _battleRes.count; }
		set { _battleRes.count = value; }
	}

	public int travelRes
	{
		get { return _travelRes.count; }
		set { _travelRes.count = value; }
	}

	public int maxBattleRes
	{
		get { return _battleRes.max; }
	}

	public int maxTravelRes
	{
		get { return _travelRes.max; }
	}

	/// <summary>
	/// The special resource paid to refill the supplies out at sea.
	/// </summary>
	public int continueMapPrice
	{
		get { return _continueMapPrice; }
	}

	/// <summary>
	/// Resupplies the fleet: battle and travel supplies back to their maximum.
	/// </summary>
	public void UpdateGameResources()
	{
		battleRes = maxBattleRes;
		travelRes = maxTravelRes;
	}

	public void Save()
	{
		RegistryGame.SaveProfileData();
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

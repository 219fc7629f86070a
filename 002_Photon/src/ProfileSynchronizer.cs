/*
 * Takes a player's profile from another device: its values become the local profile's, and the
 * game starts again from the main scene.
 */
public static class ProfileSynchronizer
{
	public static void ImportAndRestart(LocalServerProfile profile)
	{
		var local = Profile.instance;
		local.userName = profile.userName;
		local.money = profile.money;
		local.specRes = profile.specialResource;
		local.Save();
		ScenesGame.instance.LoadMain();
	}
}

/*
 * The game's scenes: the main menu and the others a player moves between.
 */
public class ScenesGame : Scenes
{
	public const string Main = "Main";

	public static new ScenesGame instance
	{
		get { return (ScenesGame)Scenes.instance; }
	}

	public bool NowMain()
	{
		return current == Main;
	}

	public void LoadMain()
	{
		ClearStack();
		LoadScene(Main);
	}

	/// <summary>
	/// Goes back to the scene left before this one, restored from its data unless an argument is given.
	/// </summary>
	public void LoadPrevGameScene(object arg)
	{
		LoadSceneWithArgs(PopScene(), arg == null ? new object[0] : new[] { arg });
	}

	public void LoadBattle(BattleInfo quest)
	{
		LoadSceneWithArgs("Battle", quest);
	}

	/// <summary>
	/// A battle against another player's server profile: a revenge when the event is given.
	/// </summary>
	public void LoadBattleServerProfile(ServerProfile profile, ServerEventBattle serverEvent)
	{
		LoadSceneWithArgs("Battle", profile, serverEvent);
	}
}

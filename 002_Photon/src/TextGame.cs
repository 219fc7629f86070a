/*
 * The game's texts for its messages and questions, in the current language.
 */
public static class TextGame
{
	public static string StartNewGame()
	{
		return "pr_start_new_game".Localize();
	}

	public static string MapExit()
	{
		return "pr_map_exit".Localize();
	}
}

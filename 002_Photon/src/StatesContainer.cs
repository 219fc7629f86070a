/*
 * Named on/off states of the game's UI, such as the port's "UI disabled" state.
 */
using System.Collections.Generic;

public static class StatesContainer
{
	static readonly Dictionary<string, bool> _states = new Dictionary<string, bool>();

	public static void SetState(string name, bool value)
	{
		_states[name] = value;
	}
}

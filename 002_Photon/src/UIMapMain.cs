/*
 * Map presses either stop a moving ship or pick a destination cell; exit asks for confirmation
 * before quitting.
 */
using UnityEngine;

public class UIMapMain : MonoBehaviour {

	private Map _map;

	private void OnShow() {
		_map = Map.instance;

		if (App.instance.pause) {
			Debug.LogError("App was in pause");
			App.instance.Unpause();
		}
	}

	/// <summary>
	/// _map is only set in OnShow, so this relies on the screen having been shown first.
	/// </summary>
	private void MapPressed() {
		if (_map.playerShip.isMoving) {
			_map.playerShip.StopMoving();
		}
		else if (_map.CanPlayerMove(Application.isEditor)) {
			_map.UpdatePressedCell();
		}
	}

	private void Exit()
    {
        UIGame.instance.ShowQuestion(TextGame.MapExit(), new game.registry.msgPack.StaticCodingCommand(ExitContinue), null);
	}

	public static void ExitContinue() {
		Debug.Log("App quit");
		Application.Quit();
	}

}

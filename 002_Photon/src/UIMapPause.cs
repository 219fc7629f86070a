/*
 * Pauses the game while shown and resumes it on hide, unless the frame's data was saved, in which
 * case the pause is kept.
 */
using UnityEngine;

public class UIMapPause : MonoBehaviour
{
	private bool _saved;

	private void OnShow()
	{
		App.instance.Pause();
	}

	private void OnSaveData(Node node)
	{
		_saved = true;
	}

	private void OnHide()
	{
		if (!_saved)
		{
			App.instance.Unpause();
		}
	}

	private void Exit()
	{
		UI.instance.ShowPrev(ShowOptions.ShowImmediate | ShowOptions.HideImmediate | ShowOptions.Force);
		App.instance.Unpause();
		ScenesGame.instance.LoadMain();
	}
}

/*
 * The message frame: shows the text; its button goes back.
 */
using UnityEngine;

public class UIMessage : MonoBehaviour
{
	[SerializeField] private UILabel _text;

	private void OnParams(object[] args)
	{
		_text.text = (string)args[0];
	}

	private void Close()
	{
		UI.instance.ShowPrev(true);
	}
}

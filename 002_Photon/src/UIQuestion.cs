/*
 * The question frame: shows the text, and its Yes and No buttons go back and run their command.
 */
using game.registry.msgPack;
using UnityEngine;

public class UIQuestion : MonoBehaviour
{
	[SerializeField] private UILabel _text;

	private StaticCodingCommand _yes;
	private StaticCodingCommand _no;

	private void OnParams(object[] args)
	{
		_text.text = (string)args[0];
		_yes = (StaticCodingCommand)args[1];
		_no = (StaticCodingCommand)args[2];
	}

	private void Yes()
	{
		Answer(_yes);
	}

	private void No()
	{
		Answer(_no);
	}

	private void Answer(StaticCodingCommand command)
	{
		UI.instance.ShowPrev(true);
		if (command != null)
		{
			command.Execute();
		}
	}
}

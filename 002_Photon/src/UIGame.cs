/*
 * The game's own UI calls on top of UI: a question with yes and no commands, shown in the
 * question frame (UIQuestion), and a message, shown in the message frame (UIMessage).
 */
using game.registry.msgPack;
using UnityEngine;

public class UIGame : MonoBehaviour
{
	private static UIGame _instance;

	public static UIGame instance
	{
		get { return _instance; }
	}

	[SerializeField] private UIFrameInfo _questionFrame;
	[SerializeField] private UIFrameInfo _messageFrame;

	private void Awake()
	{
		this.CheckGlobalInstance(ref _instance);
	}

	public void ShowQuestion(string text, StaticCodingCommand yes, StaticCodingCommand no)
	{
		UI.instance.Show(_questionFrame, ShowOptions.Force, text, yes, no);
	}

	public void ShowMessage(string text, ShowOptions options)
	{
		UI.instance.Show(_messageFrame, options | ShowOptions.Force, text);
	}
}

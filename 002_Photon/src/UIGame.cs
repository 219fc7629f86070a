/*
 * The game's own UI calls on top of UI: a question with yes and no commands (UIQuestion), a
 * message (UIMessage, the page manager's message box), a quest's start screen (UIStartQuest), the
 * rewards of a quest (given to the profile while their frame shows) and the screens to get more
 * money or special resource, the revenge panel of a server event and a waiting overlay.
 */
using System.Collections;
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
	[SerializeField] private UIFrameInfo _startQuestFrame;
	[SerializeField] private UIFrameInfo _rewardsFrame;
	[SerializeField] private UIFrameInfo _getMoreMoneyFrame;
	[SerializeField] private UIFrameInfo _getMoreSpecResFrame;
	[SerializeField] private UIFrameInfo _startBattleServerEventFrame;
	[SerializeField] private GameObject _waitingPrefab;

	private GameObject _waiting;

	private void Awake()
	{
		if (this.CheckGlobalInstance(ref _instance))
		{
			_waiting = _waitingPrefab.Clone();
			_waiting.SetActive(false);
			DontDestroyOnLoad(_waiting);
		}
	}

	public void ShowQuestion(string text, StaticCodingCommand yes, StaticCodingCommand no)
	{
		UI.instance.Show(_questionFrame, ShowOptions.Force, text, yes, no);
	}

	public void ShowMessage(string text, ShowOptions options)
	{
		UI.instance.Show(UIPageManager.instance.messageBoxView, options | ShowOptions.Force, text);
	}

	public bool IsShow(UIFrameInfo frameInfo)
	{
		return UI.instance.currentFrameInfo == frameInfo;
	}

	public void ShowStartQuest(QuestInfo quest, ShowOptions options)
	{
		UI.instance.Show(_startQuestFrame, options, quest);
	}

	public void ShowLoseQuest(QuestInfo quest, ShowOptions options)
	{
		ShowMessage(TextGame.LoseQuest(quest), options);
	}

	public void ShowGetMoreMoney(ShowOptions options)
	{
		UI.instance.Show(_getMoreMoneyFrame, options);
	}

	public void ShowGetMoreSpecRes(ShowOptions options)
	{
		UI.instance.Show(_getMoreSpecResFrame, options);
	}

	public void ShowStartBattleServerEvent(ServerEventBattle serverEvent, ShowOptions options)
	{
		UI.instance.Show(_startBattleServerEventFrame, options, serverEvent);
	}

	/// <summary>
	/// Shows the waiting overlay over the frames; what it returns waits until it is drawn.
	/// </summary>
	public YieldInstruction ShowWaiting()
	{
		return SetWaiting(true);
	}

	public YieldInstruction HideWaiting()
	{
		return SetWaiting(false);
	}

	private YieldInstruction SetWaiting(bool show)
	{
		_waiting.SetActive(show);
		return new WaitForEndOfFrame();
	}

	/// <summary>
	/// Gives the rewards (resources are added, abilities unlocked) and shows them; the routine
	/// returned ends when their frame is closed.
	/// </summary>
	public IEnumerator ShowRewards(QuestInfo.PrizeInfo[] rewards, MonoBehaviour owner, object context, ShowOptions options)
	{
		foreach (var reward in rewards)
		{
			var resource = reward.asset as GameResourceInfo;
			if (resource != null)
			{
				resource.count += reward.count;
			}
			var ability = reward.asset as AAbility;
			if (ability != null)
			{
				ability.Unlock();
			}
		}
		UI.instance.Show(_rewardsFrame, options, (object)rewards);
		return CoWaitClosed(_rewardsFrame);
	}

	private IEnumerator CoWaitClosed(UIFrameInfo frameInfo)
	{
		while (IsShow(frameInfo))
		{
			yield return null;
		}
	}
}

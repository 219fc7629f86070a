/*
 * Drives the story quests: it starts them, reacts to win, lose and activate messages, and keeps
 * the tracked quest in profile data. Awake registers the global instance and builds a method table
 * from this object and the name "PlayQuest". StartPlayQuest calls through that table after
 * quest.Play. Navigation and pay quests win at once by sending QuestWin. While this component is
 * enabled, OnQuestWin handles that message: it completes the quest, activates newly playable
 * quests and shows the rewards.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Storeline : MonoBehaviour
{
	[SerializeField]
	Asset _aWinMainLine;
	[SerializeField]
	Asset _aBattleLoseTeam;
	[SerializeField]
	Asset _aLoseQuest;

	MethodDictionary _playMethods;

	static Storeline _instance;

	public static Storeline instance
	{
		get { return _instance; }
	}

	/// <summary>
	/// The quest tracked on the map, kept in the profile data.
	/// </summary>
	public QuestInfo activeQuest
	{
		get { return RegistryGame.LoadProfileData()["storyline"]["activeQuest"].GetAsset<QuestInfo>(); }
		set { RegistryGame.LoadProfileData()["storyline"]["activeQuest"].asset = value; }
	}

	#region MonoBehaviour
	void Awake()
	{
		this.CheckGlobalInstance(ref _instance);
		_playMethods = new MethodDictionary (this, "PlayQuest");
	}

	void ActivatePlayableQuests(Node node)
	{
		foreach (var q in Assets.GetItems<QuestInfo>()) {
			// A quest is opened only if it is still locked, has at least one entry in prev and
			// reports canPlay.
			if(q.state == QuestState.Locked && !q.prev.IsNullOrEmpty() && q.canPlay) {
				q.Activate();
			}
		}
	}

	public void OnEnable()
	{
		// Listeners exist only while the component is enabled, so quest messages sent while it is
		// disabled are not handled here.
		Messenger.AddListener<QuestInfo> (QuestInfo.EventType.QuestLose, OnQuestLose);
		Messenger.AddListener<QuestInfo> (QuestInfo.EventType.QuestWin, OnQuestWin);
		Messenger.AddListener<QuestInfo> (QuestInfo.EventType.QuestActivate, OnQuestActivate);
	}
	
	public void OnDisable()
	{
		Messenger.RemoveListener<QuestInfo> (QuestInfo.EventType.QuestLose, OnQuestLose);
		Messenger.RemoveListener<QuestInfo> (QuestInfo.EventType.QuestWin, OnQuestWin);
		Messenger.RemoveListener<QuestInfo> (QuestInfo.EventType.QuestActivate, OnQuestActivate);
	}

	void OnQuestActivate(QuestInfo quest)
	{
		if(quest.viewActiveDefault) {
			var mapInfo = Assets.GetSingleton<MapInfo>();
			// Converts the quest's column and row to the map's cell index, so the map marks that
			// cell as active.
			mapInfo.activeCell = mapInfo.ToIndex(quest.cell.col, quest.cell.row);
		}
	}

	void OnQuestLose(QuestInfo questInfo)
	{
		Debug.LogWarning("Lose quest "+questInfo, questInfo);

		UIGame.instance.ShowLoseQuest (questInfo, ShowOptions.Force);
	}

	void OnQuestWin(QuestInfo questInfo)
	{
		// A won quest is completed, and the quests it opens are activated.
		questInfo.state = QuestState.Completed;
		ActivatePlayableQuests (RegistryGame.LoadProfileData ());
		StartCoroutine (CoCompleteQuest (questInfo));
	}

	IEnumerator CoCompleteQuest(QuestInfo questInfo)
	{
		if (!questInfo.rewards.IsNullOrEmpty ()) {
			// Rewards wait, polling once per frame, until the message box is no longer shown.
			while (UIGame.instance.IsShow(UIPageManager.instance.messageBoxView)) {
				yield return null;
			}
			
			var options = ShowOptions.ForceWithHideImmediate | ShowOptions.CallbackEndHideAnimation;
			var coCompleteActivates = UIGame.instance.ShowRewards(questInfo.rewards, this, null, options);
			// ShowRewards may return null, in which case the coroutine ends without waiting.
			if(coCompleteActivates != null) {
				yield return StartCoroutine(coCompleteActivates);
			}
		}
	}

	#endregion MonoBehaviour

	#region Start Quest Play

	/// <summary>
	/// Вызывается при нажатии по кнопке "Играть" в сюжетном аванпосте
	/// </summary>
	/// <param name="quest">Quest.</param>
	public void StartPlayQuest(QuestInfo quest)
	{
		quest.Play ();
		// TryInvoke returns false when the table finds no PlayQuest method for this quest; the
		// warning is then the only result, and quest.Play has already run.
		if (!_playMethods.TryInvoke (quest)) {
			Debug.LogWarning("No play method for "+quest);
		}
	}

	public void PlayQuest(BattleInfo quest)
	{
		var profile = Profile.instance;
		// A battle resource of zero or less blocks the battle and shows a message instead.
		if (profile.battleRes <= 0) {
			UIGame.instance.ShowMessage(TextGame.NeedBattleRes(0), ShowOptions.Force);
			return;
		}

		// The profile is saved before the battle only once the start quest is completed.
		if (DefaultAssets.startQuest.state == QuestState.Completed) {
			profile.Save();
		}

		ScenesGame.instance.LoadBattle(quest);
	}

	public void PlayQuest(QuestNavigationInfo quest)
	{
		// No play step is needed: the win is signalled straight away.
		Messenger.Invoke (QuestInfo.EventType.QuestWin, (QuestInfo)quest);
	}

	public void PlayQuest(QuestPayInfo quest)
	{
		var moneyPrice = quest.payMoney;
		var specResPrice = quest.paySpecialResource;

		var profile = Profile.instance;
		// Money is checked before the special resource, so a player short of both sees the money
		// prompt. Nothing is deducted unless both checks pass.
		if (profile.money < moneyPrice) {
			UIGame.instance.ShowGetMoreMoney(ShowOptions.HideImmediate|ShowOptions.Force);
			return;
		}
		if (profile.specRes < specResPrice) {
			UIGame.instance.ShowGetMoreSpecRes(ShowOptions.HideImmediate|ShowOptions.Force);
			return;
		}

		profile.money -= moneyPrice;
		profile.specRes -= specResPrice;

		AnalyticsHelper.CheckResourceReplenished ("Pay Quest");
		Messenger.Invoke (QuestInfo.EventType.QuestWin, (QuestInfo)quest);
	}

	public void PlayQuest(QuestMiniGameInfo quest)
	{
		var moneyPrice = quest.moneyPrice;
		var specResPrice = quest.specResPrice;

		var profile = Profile.instance;
		if (profile.money < moneyPrice) {
			UIGame.instance.ShowGetMoreMoney(ShowOptions.HideImmediate|ShowOptions.Force);
			return;
		}
		if (profile.specRes < specResPrice) {
			UIGame.instance.ShowGetMoreSpecRes(ShowOptions.HideImmediate|ShowOptions.Force);
			return;
		}

		// Balances are only checked here; the mini-game scene is loaded with the quest as its
		// argument.
		Scenes.instance.LoadSceneWithArgs (quest.scene, quest);
	}

	public void PlayQuest(QuestVideoAdvertInfo quest)
	{
		// Logs the video click, with the device identifier as its label, before the ad is shown.
		AnalyticsHelper.FireGameAnalyticsEvent(new GAVideoQuest() {
			action = GAVideoQuest.ActionType.VideoClick,
			label = SystemInfo.deviceUniqueIdentifier
		});
		VideoAdsWrapper.ShowVideoAds(quest);
	}

	#endregion
}

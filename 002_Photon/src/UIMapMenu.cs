/*
 * Map menu entries for the infinite battle and online quests. Each one opens the quest start
 * screen when the quest can be played, otherwise a message naming the quests that unlock it.
 */
using UnityEngine;

public class UIMapMenu : MonoBehaviour {

	[SerializeField]
    private QuestInfo _infiniteBattleQuest;
	[SerializeField] private QuestInfo _onlineQuest;

	private void G_PlayInfiniteBattle() {
		if (_infiniteBattleQuest.canPlay) {
			UIGame.instance.ShowStartQuest(_infiniteBattleQuest, ShowOptions.None);
			return;
		}
		UIGame.instance.ShowMessage(TextGame.LockInfiniteBattleByQuests(_infiniteBattleQuest.prev), ShowOptions.None);
	}

    private void G_PlayOnlineQuest() {
		if (_onlineQuest.canPlay) {
            UIGame.instance.ShowStartQuest(_onlineQuest, ShowOptions.None);
			// Opening the online quest also marks it as viewed and clears pending multiplayer
			// invitations.
			_onlineQuest.isViewed = true;
			GameNetworkHelper.instance.ClearMultiplayerInvitations();
			return;
		}
        UIGame.instance.ShowMessage(TextGame.LockMultiplayerByQuests(_onlineQuest.GetPrevQuests()), ShowOptions.None);
	}

	private void G_QuitGame() {
		UIMapMain.ExitContinue();
	}
}

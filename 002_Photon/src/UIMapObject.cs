/*
 * Quest picker for a map object. It collects the object's active quests and goes back when there
 * are none. With exactly one quest it jumps straight to the start screen; otherwise it lists them.
 */
using UnityEngine;

public class UIMapObject : MonoBehaviour {

	[SerializeField] private UIListBase _questsList;

	private MapObjectInfo _mapObjectInfo;
	private bool _loaded;
	private QuestInfo[] _quests;
    private bool _autoShowStartIfOne = true;

    /// <summary>
    /// args[0] must be the MapObjectInfo and args[1] the bool that allows the single-quest
    /// shortcut.
    /// </summary>
    private void OnParams(params object[] args)
    {
        _mapObjectInfo = (MapObjectInfo)args[0];
        _autoShowStartIfOne = (bool) args[1];
    }

    private void OnLoadData(Node node)
    {
        _mapObjectInfo = node["mapObject"].GetAsset<MapObjectInfo>();
        // A frame restored from saved data never auto-opens its only quest; it shows the list
        // instead.
        _loaded = true;
    }

    private void OnSaveData(Node node)
    {
        node["mapObject"].asset = _mapObjectInfo;
    }
	
	private void OnShow() {
        if (_mapObjectInfo == null)
		{
            Debug.LogWarning("No object");
			UI.instance.ShowPrev(ShowOptions.Force);
			return;
		}
        _quests = QuestInfo.GetActiveQuests(_mapObjectInfo, true).ToArray();
        if (_quests.Length == 0)
		{
			UI.instance.ShowPrev(ShowOptions.Force);
		}
        else if (_quests.Length == 1 && _autoShowStartIfOne && !_loaded)
		{
			ShowQuest(_quests[0]);
		}
		else
		{
			_questsList.UpdateList(_quests);
		}
	}
	
	private void SelectedItemChanged(UIListBase list) {
		QuestInfo quest = list.selectedItem as QuestInfo;
		if (quest != null)
		{
			ShowQuest(quest);
		}
	}
	
	private void ShowQuest(QuestInfo quest) {
		UI.instance.DestroyCurrentFrame(true);
		UIGame.instance.ShowStartQuest(quest, ShowOptions.Force);
	}
	
	
	
}

/*
 * Fills a list with the player's server profile events, or goes straight back to the previous
 * screen when there are none; selecting an entry opens the start-battle panel for that event.
 */
using UnityEngine;

public class UIServerEvents : MonoBehaviour
{
    [SerializeField]
    private UIListBase _list;
    private bool _loading;

    void OnShow()
    {
        var profiles = GameServerManager.instance.profileEvents;
        if(!profiles.Any())
        {
            UI.instance.ShowPrev(ShowOptions.HideImmediate | ShowOptions.Force);
            return;
        }

        _list.UpdateList(profiles);
    }

    void SelectedItemChanged(UIListBase list)
    {
        var serverEventBattle = list.selectedItem as ServerEventBattle;
        UIGame.instance.ShowStartBattleServerEvent(serverEventBattle, ShowOptions.None);
    }
}

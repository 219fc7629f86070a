/*
 * Loads the top head-to-head players into a list on every show, reusing the cached players unless
 * they are null or empty.
 */
using System.Collections;
using System.Collections.Generic;
using Vellatix;
using UnityEngine;

public class UIOnlinePVPBattlesRecords : MonoBehaviour
{
    [SerializeField]
    private UIListBase _list;

    private IEnumerable<Hash> _players;

    public static int recordIndex = 0;

    private void OnShow()
    {
        G_TopRecords();
    }

    private void G_TopRecords()
    {
        this.StartCoroutine(C_LoadTopRecords);
    }
    
    private IEnumerator C_LoadTopRecords()
    {
        UIGame.instance.ShowWaiting();

        if (_players == null || _players.Count() == 0)
        {
            bool wait = true;
            GameServer.GetPvPBattleLeaderboardTopPlayers(
                        players => { _players = players; wait = false;});
            
            // Polls once per frame until the server callback clears the flag; the same callback
            // also stores the players.
            while(wait)
                yield return 0;
        }

        _list.UpdateList(_players);

        // Resets the shared static index after each list refresh.
        recordIndex = 0;

        UIGame.instance.HideWaiting();
    }
}

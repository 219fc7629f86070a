/*
 * Keeps the endless-battle leaderboard for top players and for friends. Each list is cached in a
 * field, persisted together as one JSON-like text node, and fetched from the server only while it
 * is still null. Showing the screen opens the top list, and the two G_ methods switch lists. Each
 * coroutine fills the shared list and sets the friend indicators.
 */
using System.Collections;
using Vellatix;
using UnityEngine;

public class UIOnlineInfiniteBattleRecords : MonoBehaviour
{
    [SerializeField]
    private UIListBase _list;

    private OnlineLeaderboardRecord[] _topRecords;
    private OnlineLeaderboardRecord[] _friendsRecords;

    [SerializeField]
    private GameObject[] _friendsExists;
    [SerializeField]
    private GameObject[] _friendsNotExists;

    private void OnLoadData(Node node)
    {
        // A missing key restores the list as null, so the next show of that tab fetches it again
        // instead of showing an empty cache.
        Hash hash = Hash.FromString(node["hash"].text);
        if (hash.ContainsKey("friends"))
        {
            _friendsRecords = hash.GetChildren("friends")
                .Select(h => JsonUtils.CreateInstance<OnlineLeaderboardRecord>(h))
                .ToArray();
        }
        else
            _friendsRecords = null;

        if (hash.ContainsKey("top"))
        {
            _topRecords = hash.GetChildren("top")
                .Select(h => JsonUtils.CreateInstance<OnlineLeaderboardRecord>(h))
                .ToArray();
        }
        else
            _topRecords = null;
    }

    private void OnSaveData(Node node)
    {
        // Null lists are left out of the saved hash, and OnLoadData reads them back as null.
        Hash hash = new Hash();
        if (_friendsRecords != null)
        {
            hash.Set("friends", _friendsRecords
                .Select(f => JsonUtils.ToJsonHash(f))
                .ToArray());
        }

        if (_topRecords != null)
        {
            hash.Set("top", _topRecords
                .Select(f => JsonUtils.ToJsonHash(f))
                .ToArray());
        }

        node["hash"].text = hash.ToString();
    }

    private void OnShow()
    {
        G_TopRecords();
    }

    private void OnHide()
    {
        // Clears the waiting indicator in case a fetch is still in progress when the screen hides.
        UIGame.instance.HideWaiting();
    }

    public void G_TopRecords()
    {
        this.StartCoroutine(C_LoadTopRecords);
    }

    private IEnumerator C_LoadTopRecords()
    {
        if (_topRecords == null)
        {
            UIGame.instance.ShowWaiting();

            yield return OnlineGameServerManager.instance.GetTopLeaderboardPlayers(
                records => { _topRecords = records; });

            UIGame.instance.HideWaiting();
        }

        _list.UpdateListImmediate(_topRecords);

        // The top list hides both friend indicator groups; only the friends list shows one of
        // them.
        if (_friendsExists != null)
            _friendsExists.ForEach(go => go.SetActive(false));

        if (_friendsNotExists != null)
            _friendsNotExists.ForEach(go => go.SetActive(false));
    }

    public void G_FriendsRecords()
    {
        this.StartCoroutine(C_LoadFreindsRecords);
    }

    private IEnumerator C_LoadFreindsRecords()
    {
        if (_friendsRecords == null)
        {
            UIGame.instance.ShowWaiting();

            yield return OnlineGameServerManager.instance.GetFriendsLeaderboardPlayers(
                records => { _friendsRecords = records; });

            UIGame.instance.HideWaiting();
        }
        _list.UpdateListImmediate(_friendsRecords);

        // Exactly one group is active: _friendsExists when at least one friend record came back,
        // and _friendsNotExists when there are none.
        if (_friendsExists != null)
            _friendsExists.ForEach(go => go.SetActive(_friendsRecords.Count() > 0));

        if (_friendsNotExists != null)
            _friendsNotExists.ForEach(go => go.SetActive(_friendsRecords.Count() <= 0));
    }
}

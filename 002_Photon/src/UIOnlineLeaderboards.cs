/*
 * Switches the leaderboard screen between two tabs, keeps exactly one active, and opens on the
 * endless-battle tab at Start; PressBack returns to the previous screen.
 */
using Vellatix;
using UnityEngine;

public class UIOnlineLeaderboards : MonoBehaviour
{
    [SerializeField]
    private UITab _infiniteBattlesTab;
    [SerializeField]
    private UITab _topPiratesTab;

    void Start()
    {
        G_InfiniteBattlesTab();
    }

    private void G_InfiniteBattlesTab()
    {
        _infiniteBattlesTab.SetActive(true);
        _topPiratesTab.SetActive(false);
    }

    private void G_BestPiratesTab()
    {
        _topPiratesTab.SetActive(true);
        _infiniteBattlesTab.SetActive(false);
    }

    private void PressBack()
    {
        UI.instance.ShowPrev(false);
    }
}

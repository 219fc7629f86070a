/*
 * Runs the defeat screen of an endless battle: showing it starts a per-frame countdown and picks
 * panels by comparing profile resources with the room's continue price. Both the countdown's end
 * and AcceptContinue return to the previous screen.
 */
using System.Collections;
using UnityEngine;

public class UIOnlineInfiniteBattleLose : MonoBehaviour
{
    [SerializeField]
    private UILabel _timerLabel;
    [SerializeField]
    private UILabel _priceLabel;
    [SerializeField]
    private GameObject _continueRoot;
    [SerializeField]
    private GameObject _noContinueRoot;
    [SerializeField]
    private GameObject _meRoot;
    [SerializeField]
    private GameObject _friendRoot;

    private void OnShow()
    {
        this.StartCoroutine(C_Wait);
        var room = (InfiniteBattleRoom)BattleRoom.instance;
        
        // The _meRoot panel shows when no ship is alive or battleRes is zero or less; otherwise
        // _friendRoot shows.
        bool me = !ProfileSailShips.instance.anyAliveShip || Profile.instance.battleRes <= 0;
        GameObjectUtils.ChangeActive(_meRoot, me);
        GameObjectUtils.ChangeActive(_friendRoot, !me);

        int continuePrice = room.currentContinuePrice;
        _priceLabel.text = continuePrice.ToString();
        bool haveRes = Profile.instance.specRes >= continuePrice;
        GameObjectUtils.ChangeActive(_continueRoot, haveRes);
        GameObjectUtils.ChangeActive(_noContinueRoot, !haveRes);
    }

    private IEnumerator C_Wait()
    {
        var room = (InfiniteBattleRoom)BattleRoom.instance;
        int oldTime = -1;
        while (room != null && room.waitForContinue)
        {
            // Truncates the remaining time, so 4.7 seconds displays as 4, and the label is
            // rewritten only when the whole second changes.
            int currentTime = (int)room.waitForContinueTimeLeft;
            if (currentTime != oldTime)
            {
                oldTime = currentTime;
                _timerLabel.text = currentTime.ToString();
            }
            yield return 0;
        }

        UI.instance.ShowPrev(ShowOptions.Force);
    }

    public void AcceptContinue()
    {
        var room = (InfiniteBattleRoom)BattleRoom.instance;
        var profile = Profile.instance;

        int continuePrice = room.currentContinuePrice;
        if (profile.specRes < continuePrice)
            return;

        // Spends specRes only if the room reports that the continue succeeded; the screen closes
        // either way.
        if (room.ContinueBattle())
        {
            profile.specRes -= continuePrice;
        }

        UI.instance.ShowPrev(ShowOptions.Force);

        this.StopCoroutine(C_Wait);
    }
}

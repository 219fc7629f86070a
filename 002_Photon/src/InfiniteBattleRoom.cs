/*
 * A battle room that offers a paid continue instead of ending when the local player is defeated.
 * On defeat the master broadcasts a deadline. Every client then pauses game time, shows the
 * continue frame and starts a coroutine that ends the game if nobody has continued by the deadline
 * plus a grace delta. A continue RPC, accepted only before the deadline, resumes time, counts the
 * continue, revives ships, resources and all players, and raises events.
 */
using System.Collections;
using System.Linq;
using Vellatix.Photon;
using UnityEngine;

public class InfiniteBattleRoom : BattleRoom {
    [SerializeField] private int _maxContinues;
    [SerializeField] private int[] _continuePrices;
    [SerializeField] private float _maxTimeToWait;
    [SerializeField] private float _maxTimeToWaitDelta;
    [SerializeField] private UIFrameInfo _continueFrameInfo;

    private int _currentContinue;
    private bool _waitForContinue;
    private double _endContinueTime;

    public bool canUseContinue {
        get { return _currentContinue < _maxContinues; }
    }

    public int currentContinuePrice {
        // Prices are indexed by the number of continues used, clamped to the last entry: prices of
        // 10 and 20 give 20 for the third continue.
        get { return _continuePrices[Mathf.Min(_continuePrices.Length - 1, _currentContinue)]; }
    }

    public bool waitForContinue {
        // A continue is accepted only before the broadcast deadline; the coroutine waits a further
        // _maxTimeToWaitDelta before it finishes the game.
        get { return _waitForContinue && PhotonNetwork.time < _endContinueTime; }
    }

    public double waitForContinueTimeLeft {
        get { return _endContinueTime - PhotonNetwork.time; }
    }

    public enum EventType {
        ContinueBattle,
        LocalPlayerContinueBattle,
    }

    public bool ContinueBattle() {
        if (waitForContinue) {
            photonView.RPC(OnContinueBattle, PhotonTargets.AllBuffered);
            return true;
        }
        return false;
    }

    [RPC]
    protected void StartWaitForContinue(double endTime) {
        _endContinueTime = endTime;
        _waitForContinue = true;
        // Game time is frozen, while the coroutine below measures against PhotonNetwork.time,
        // which keeps advancing.
        Time.timeScale = 0f;
        this.StartCoroutine(C_WaitForContinue);
        UI.instance.Show(_continueFrameInfo);
    }

    private IEnumerator C_WaitForContinue() {
        var endTime = _endContinueTime + _maxTimeToWaitDelta;
        while(PhotonNetwork.time < endTime) {
            yield return 0;
        }
        if (_waitForContinue) {
            Time.timeScale = 1f;
            OnGameFinished(PhotonNetwork.time);
        }
    }

    [RPC]
    protected void OnContinueBattle(PhotonMessageInfo messageInfo) {
        // Stops a second continue message from applying twice to the same wait.
        if (!_waitForContinue) {
            Debug.LogWarning("Already continue");
            return;
        }
        Time.timeScale = 1f;
        _currentContinue++;
        _waitForContinue = false;
        this.StopCoroutine(C_WaitForContinue);
        if (!ProfileSailShips.instance.anyAliveShip) {
            ProfileSailShips.instance.RecreateProfileShips();
        }
        Profile.instance.battleRes = Profile.instance.maxBattleRes;
        foreach (var player in battlePlayers) {
            player.dieIndex = -1;
        }
        Messenger.Invoke(EventType.ContinueBattle);
        // Raised only on the client that sent the continue.
        if (messageInfo.sender.isLocal) {
            Messenger.Invoke(EventType.LocalPlayerContinueBattle);
        }
    }

    protected override void OnLocalPlayerDefeat() {
        // Ends the game at once when the continues are used up or when at most one non-AFK player
        // remains.
        if (!canUseContinue || battlePlayers.Count(p => !p.isAfk) <= 1) {
            OnGameFinished(PhotonNetwork.time);
            return;
        }
        // Only the master starts the wait, so all clients share one deadline.
        if (isMaster) {
            photonView.RPC(StartWaitForContinue, PhotonTargets.AllBuffered, PhotonNetwork.time + _maxTimeToWait);
        }
    }

    protected override IEnumerator C_ContinueFinishGame(BattleRoomResult result, UIFrameInfo frameInfo) {
        // Scores are posted before the result frame is shown.
        yield return OnlineGameServerManager.instance.PostScores(result);
        if (frameInfo != null) {
            yield return UI.instance.Show(frameInfo, ShowOptions.Force, result);
        }
    }

}

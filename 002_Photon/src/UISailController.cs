/*
 * Ends a battle after a win or defeat. It either calls SailController.Complete at once or shows a
 * button, depending on the controller's auto-complete flags.
 */
using UnityEngine;

public class UISailController : MonoBehaviour
{
    [SerializeField] private GameObject _completeButton;

    private SailController _sail;

    private void OnShow()
    {
        _sail = SailController.instance;
        // Defeat is checked before win. If neither has happened, the complete button stays hidden.
        if (_sail.isDefeat)
        {
            OnDefeatBattle();
        }
        else if (_sail.isWin)
        {
            OnWinBattle();
        }
        else
        {
            _completeButton.ChangeActive(false);
        }

        // The battle is unpaused only when the controller allows pausing.
        if (!SailController.instance.canPause)
        {
            return;
        }

        _sail.UnpauseBattle();
    }

    private void OnEnable()
    {
        Messenger.AddListener(SailController.EventType.DefeatBattle, OnDefeatBattle);
        Messenger.AddListener(SailController.EventType.WinBattle, OnWinBattle);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener(SailController.EventType.DefeatBattle, OnDefeatBattle);
        Messenger.RemoveListener(SailController.EventType.WinBattle, OnWinBattle);
    }
    
    private void OnWinBattle()
    {
        // If auto-complete is off, the player must press the button, which is wired outside this
        // code.
        if (_sail.autoCompleteWin)
        {
            Complete();
        }
        else
        {
            _completeButton.ChangeActive(true);
        }
    }

    private void OnDefeatBattle()
    {
        if (_sail.autoCompleteDefeat)
        {
            Complete();
        }
        else
        {
            _completeButton.ChangeActive(true);
        }
    }

    private void Complete()
    {
        // Guards against completing twice, for example when a message arrives after the battle is
        // already completed.
        if (!_sail.isCompleted)
        {
            _sail.Complete();
        }
    }
}

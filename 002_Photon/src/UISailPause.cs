/*
 * Pauses the battle when shown, and unpauses on hide unless data has been saved. It also offers a
 * surrender exit once the starting quest is complete.
 */
using UnityEngine;

public class UISailPause : MonoBehaviour
{
    private bool _saved = false;

    [SerializeField] private GameObject _surrentButton;

    private void OnShow()
    {
        _surrentButton.SetActive(DefaultAssets.startQuest.isComplted);
        SailController.instance.PauseBattle();
    }

    private void OnSaveData(Node node)
    {
        _saved = true;
    }

    private void OnHide()
    {
        // After OnSaveData has run, hiding no longer unpauses the app.
        if (!_saved)
        {
            App.instance.Unpause();
        }
    }

    private void Exit()
    {
        App.instance.Unpause();

        if (DefaultAssets.startQuest.isComplted)
        {
            AnalyticsHelper.CheckSurrendEndlessBattle();
            ScenesGame.instance.LoadPrevGameScene(null);
        }
    }
}

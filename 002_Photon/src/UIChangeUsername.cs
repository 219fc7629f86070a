/*
 * Edits the profile's user name: the input starts with the stored name, and saving writes it back,
 * returns to the previous screen and logs an analytics click.
 */
using UnityEngine;
using game.registry.msgPack;

public class UIChangeUsername : MonoBehaviour
{
    [SerializeField]
    private UIInput userNameInput;

    void OnEnable()
    {
        userNameInput.text = Profile.instance.userName;
    }

    void SaveUsername()
    {
        Profile.instance.userName = userNameInput.text;
        UI.instance.ShowPrev(false);

        AnalyticsHelper.FireGoogleAnalyticEvent(new GAClick() { action = GAClick.ActionType.Tavern, label = "Save name" });
    }
}

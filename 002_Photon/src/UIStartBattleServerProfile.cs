/*
 * Confirmation panel for a social battle against a given server profile, which must be passed in
 * through OnParams before OnShow. It shows the profile's money and special-resource rewards as
 * they are. Accept leaves the panel and loads the battle with no server event attached.
 */
using UnityEngine;

public class UIStartBattleServerProfile : MonoBehaviour
{
    [SerializeField]
    private UILabel _moneyLabel;

    [SerializeField]
    private UILabel _specResourcesLabel;

    private ServerProfile _profile;

    void OnParams(object[] args)
    {
        _profile = (ServerProfile)args[0];
    }

    void OnShow()
    {
        _moneyLabel.text = _profile.maxSteelMoney.ToString();
        _specResourcesLabel.text = _profile.maxSteelSpecResources.ToString();

        BroadcastMessage("SetProfile", _profile);
    }

    void Discard()
    {
        UI.instance.ShowPrev(false);
    }

    void Accept()
    {
        UI.instance.ShowPrev(ShowOptions.HideImmediate | ShowOptions.Force);

        ScenesGame.instance.LoadBattleServerProfile(_profile, null);
        AnalyticsHelper.FireGoogleAnalyticEvent(new GAGamePlayGeneral()
        {
            action = GAGamePlayGeneral.ActionType.Social,
            label = "start social battle (not avenge)"
        });
    }
}

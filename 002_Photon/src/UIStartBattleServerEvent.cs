/*
 * Confirmation panel for a revenge battle against the sender of a server event. OnShow needs the
 * event passed in through OnParams first. It blocks map event loading until OnHide and shows the
 * reward once the sender's profile is known, loading that profile and caching it on the event when
 * needed. While a load or delete runs behind the waiting overlay, _waiting makes Delete, Discard
 * and Accept do nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIStartBattleServerEvent : MonoBehaviour
{
    [SerializeField]
    private UILabel _moneyLabel;

    [SerializeField]
    private UILabel _specResourcesLabel;

    private ServerEventBattle _serverEvent;
    private ServerProfile _profile;

    bool _waiting;

    void OnParams(object[] args)
    {
        _serverEvent = (ServerEventBattle)args[0];
    }

    void OnShow()
    {
        // Placeholders stay shown until the sender's profile is available and SetReward fills
        // them.
        _moneyLabel.text = "---";
        _specResourcesLabel.text = "---";

        MapGameServer.instance.blockEventsLoading = true;

        _profile = _serverEvent.senderProfile;
        if(_profile == null)
        {
            this.StartCoroutine(CoGetProfile);
        }
        else
        {
            BroadcastMessage("SetProfile", _profile);
            SetReward();
        }
    }

    void OnHide()
    {
        MapGameServer.instance.blockEventsLoading = false;
    }

    void Delete()
    {
        if(_waiting)
        {
            return;
        }

        this.StartCoroutine(CoDelete);
    }

    IEnumerator CoGetProfile()
    {
        _waiting = true;
        yield return UIGame.instance.ShowWaiting();

        yield return GameServerManager.instance.LoadProfile(_serverEvent.senderId, profile =>
        {
            _profile = profile;
        });
        // The loaded profile is cached on the event even when it is null; a null result sends the
        // player back once the overlay is hidden.
        _serverEvent.senderProfile = _profile;
        if(_profile != null)
        {
            BroadcastMessage("SetProfile", _profile);
            SetReward();
        }

        yield return UIGame.instance.HideWaiting();
        _waiting = false;

        if(_profile == null)
        {
            UI.instance.ShowPrev(false);
        }
    }

    IEnumerator CoDelete()
    {
        _waiting = true;
        yield return UIGame.instance.ShowWaiting();

        yield return GameServerManager.instance.RemoveProfileEvents(new ServerEvent[] { _serverEvent });

        yield return UIGame.instance.HideWaiting();
        _waiting = false;

        UI.instance.ShowPrev(false);
    }

    void SetReward()
    {
        // revenge money = 150% of the money lost by the player
        _moneyLabel.text = (_serverEvent.amount*1.5f).ToString();
        _specResourcesLabel.text = _profile.maxSteelSpecResources.ToString();
    }

    void Discard()
    {
        if(_waiting)
        {
            return;
        }

        UI.instance.ShowPrev(false);
    }

    void Accept()
    {
        if(_waiting)
        {
            Debug.Log("Waiting");
            return;
        }

        if(_profile == null)
        {
            Debug.Log("No profile");
            return;
        }

        // Leaves this panel before loading the battle with both the sender's profile and the
        // event.
        UI.instance.ShowPrev(ShowOptions.HideImmediate | ShowOptions.Force);

        ScenesGame.instance.LoadBattleServerProfile(_profile, _serverEvent);
        AnalyticsHelper.FireGoogleAnalyticEvent(new GAGamePlayGeneral() {
            action = GAGamePlayGeneral.ActionType.Social,
            label="Start avenge battle."});
    }
}

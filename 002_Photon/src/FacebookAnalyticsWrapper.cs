/*
 * Sends purchase events to Facebook analytics once a Facebook login exists. Start and the
 * platform's LoggedIn event both refresh the cached FacebookSocial reference. OnEnable and
 * OnDisable attach and detach both the login handler and the FacebookEvent channel listener.
 * LogEvent ignores everything until logged in, and only fb_mobile_purchase actions produce a call,
 * with a fixed parameter set.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using Vellatix.Social;

public class FacebookAnalyticsWrapper : MonoBehaviour
{
    /// <summary>
    /// This stays null until OnFacebookLogged runs, and it is also null if the platform returned is
    /// not a FacebookSocial. LogEvent does nothing while it is null.
    /// </summary>
    private Vellatix.Social.FacebookSocial _facebook;

    #region Unity Lifecycle

	void Start()
	{
		OnFacebookLogged();
	}

    void OnEnable()
    {
		Vellatix.Social.ISocial social = Vellatix.Social.SocialPlatforms.GetSocial( SocialController.GetFacebookPlatform() );
        if (social != null)
        {
            social.LoggedIn += OnFacebookLogged;
        }

        Messenger.AddListener<GAEvent>(AnalyticsHelper.EventType.FacebookEvent, LogEvent);
    }

    void OnDisable()
    {
		Vellatix.Social.ISocial social = Vellatix.Social.SocialPlatforms.GetSocial( SocialController.GetFacebookPlatform() );
        if (social != null)
        {
            social.LoggedIn -= OnFacebookLogged;
        }

        Messenger.RemoveListener<GAEvent>(AnalyticsHelper.EventType.FacebookEvent, LogEvent);
    }

    #endregion

    public void LogEvent(GAEvent e)
    {
        if (_facebook == null || !_facebook.isLoggedIn)
        {
            return;
        }

		if (e.category == null || e.action == null)
        {
		    return;
        }
		
		Dictionary<string, object> dict = new Dictionary<string, object>();
		// Other actions fall through and send nothing.
		if ( e.action.Equals( GAFacebookEvent.ActionType.fb_mobile_purchase ) )
        {
            dict.Add("NumItems", 1);
            // Labels containing "money" in any letter case are tagged Gold, and all other labels
            // are tagged Trophies.
            dict.Add("ContentType", (e.label.ToLower().Contains("money")) ? "Gold" : "Trophies");
            dict.Add("ContentID", e.label);
            dict.Add("Currency", "USD");

            // The amount summed is one cent below value; for example, a value of 5 sends 4.99.
            double valueToSum = e.value - 0.01; //e.value es el coste del item en USD

			FacebookAndroid.logEvent( e.action.ToString(), valueToSum, dict );

            Debug.Log(string.Format("Event {0} with params {1} ; valueToSum: {2} sended to FB", e.action, PrintUtils.PrintAll<KeyValuePair<string, object>, string>(dict, kvp => string.Format("{0} : {1}", kvp.Key, kvp.Value)), valueToSum));
        }
    }

    /// <summary>
    /// Runs from Start and on every LoggedIn, so the cast is refreshed after each login.
    /// </summary>
    private void OnFacebookLogged()
    {
		_facebook = Vellatix.Social.SocialPlatforms.GetSocial( SocialController.GetFacebookPlatform() ) as Vellatix.Social.FacebookSocial;
    }
}

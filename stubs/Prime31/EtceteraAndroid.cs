// Stand-in for Prime31's Etcetera plug-in for Android: its local notifications, printed as they
// are scheduled or cancelled; each scheduled one gets the next id. Not the plug-in's code.
using UnityEngine;

public static class EtceteraAndroid
{
    static int _lastId;

    public static void checkForNotifications()
    {
        Debug.Log("Etcetera: check for notifications");
    }

    public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, string smallIcon, string largeIcon, int requestCode)
    {
        _lastId++;
        Debug.Log(string.Format("Etcetera: notification {0} in {1} s: {2}; {3}; {4}; {5}; icons {6}, {7}; request {8}",
            _lastId, secondsFromNow, title, subtitle, tickerText, extraData, smallIcon, largeIcon, requestCode));
        return _lastId;
    }

    public static void cancelAllNotifications()
    {
        Debug.Log("Etcetera: cancel all notifications");
    }

    public static void cancelNotification(int notificationId)
    {
        Debug.Log("Etcetera: cancel notification " + notificationId);
    }
}

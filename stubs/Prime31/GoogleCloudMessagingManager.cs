// Stand-in for Prime31's Google Cloud Messaging plug-in: the event its remote notifications come
// by. No push reaches this player, so listeners are never called. Not the plug-in's code.
using System;
using System.Collections.Generic;

public static class GoogleCloudMessagingManager
{
    public static event Action<Dictionary<string, object>> notificationReceivedEvent { add { } remove { } }
}

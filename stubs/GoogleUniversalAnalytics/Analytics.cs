// Stand-in for the Google Universal Analytics plug-in for Unity: its tracker `Analytics.gua` prints
// the event hits it is given. Not the plug-in's code.
using UnityEngine;

public class Analytics
{
    public static readonly Analytics gua = new Analytics();

    public void sendEventHit(string category, string action, string label, int value)
        => Debug.Log($"Analytics.gua.sendEventHit({category}, {action}, {label}, {value})");
}

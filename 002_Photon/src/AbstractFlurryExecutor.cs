/*
 * Abstract contract for Flurry backends: start a session, log text events.
 */
using UnityEngine;

public abstract class AbstractFlurryExecutor
{
    public abstract void StartSession (string apiKey);
    public abstract void LogEvent (string eventText);
}

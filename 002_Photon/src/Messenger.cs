/*
 * Declares message keys and a platform data interface, plus a static registry that maps enum keys
 * to listener delegates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum MessageCode {
    UserChanged,
    LanguageChanged,
    SceneChanged,
}

public interface IPlatformed {
    PlatformsData GetPlatformsData();
}

/// <summary>
/// Events keyed by enum values: listeners are added and removed per key, and Invoke calls those
/// whose argument type matches. When log is set, each Invoke is written to the log.
/// </summary>
public static class Messenger {
    /// <summary>
    /// Keys are boxed enums, which compare by type and value, so two enums with the same number are
    /// separate keys.
    /// </summary>
    static readonly Dictionary<Enum, List<Delegate>> _listeners = new Dictionary<Enum, List<Delegate>>();

    public static bool log;

    public static void AddListener(Enum key, Action listener) { add(key, listener); }
    public static void AddListener<T>(Enum key, Action<T> listener) { add(key, listener); }
    public static void RemoveListener(Enum key, Action listener) { remove(key, listener); }
    public static void RemoveListener<T>(Enum key, Action<T> listener) { remove(key, listener); }

    public static void Invoke(Enum key) {
        trace(key, null);
        // get returns a copy, so a listener that adds or removes listeners during Invoke doesn't
        // disturb this loop; a key with no listeners does nothing.
        foreach (var listener in get(key)) {
            var action = listener as Action;
            if (action != null) action();
            else Debug.LogError("Messenger: " + key + " has a listener that takes an argument");
        }
    }

    public static void Invoke<T>(Enum key, T arg) {
        trace(key, arg);
        foreach (var listener in get(key)) {
            var action = listener as Action<T>;
            if (action != null) action(arg);
            else Debug.LogError("Messenger: " + key + " has a listener that doesn't take " + typeof(T).Name);
        }
    }

    static void add(Enum key, Delegate listener) {
        List<Delegate> list;
        if (!_listeners.TryGetValue(key, out list)) _listeners[key] = list = new List<Delegate>();
        // Adding the same listener twice makes it run twice per Invoke; remove takes out one
        // occurrence.
        list.Add(listener);
    }

    static void remove(Enum key, Delegate listener) {
        List<Delegate> list;
        if (_listeners.TryGetValue(key, out list)) list.Remove(listener);
    }

    static Delegate[] get(Enum key) {
        List<Delegate> list;
        return _listeners.TryGetValue(key, out list) ? list.ToArray() : new Delegate[0];
    }

    static void trace(Enum key, object arg) {
        // A nested enum prints with its outer type's name and a top-level one with its own, e.g.
        // "Event MessageCode.UserChanged".
        if (log) Debug.Log("Event " + (key.GetType().DeclaringType ?? key.GetType()).Name + "." + key + (arg != null ? "(" + arg + ")" : ""));
    }
}

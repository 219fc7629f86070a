/*
 * Holds app-wide state reached through the static instance: the pause flag, a cached
 * internet-reachability answer and a serialized version number. Every pause change goes through
 * SetPause, which stops or resumes game time and broadcasts events through Messenger. While
 * enabled, the object writes the flag into scene save data and reads it back through the Scenes
 * events.
 */
using System.Collections;
using UnityEngine;

public class App : MonoBehaviour
{
    public enum EventType
    {
        Pause,
        Unpause,

        ChangePause, 
    }

    private static App _instance;
        
    public static App instance
    {
        get { return _instance; }
    }

    private bool _pause;
    
    public bool pause
    {
        get { return _pause; }
    }

    /// <summary>
    /// Stays null until CoCheckInternet runs; while it is null, hasInternet asks Unity's
    /// reachability directly on each read.
    /// </summary>
    private bool? _hasNetwork;

    public bool hasInternet
    {
        get
        {
            if (_hasNetwork.HasValue)
            {
                return _hasNetwork.Value;
            }
            return Application.internetReachability != NetworkReachability.NotReachable;
        }
    }

    [SerializeField] private int _version = 1;
    
    public int version
    {
        get { return _version; }
    }

    private void Awake()
    {
        // The reachability check runs only when CheckGlobalInstance returns true for this object.
        if (this.CheckGlobalInstance(ref _instance))
        {
            CheckInternet();
        }
    }

    public void SetPause(bool pause)
    {
        if (_pause == pause)
        {
            return;
        }
        
        _pause = pause;
        
        // ChangePause is sent before Time.timeScale changes, so its listeners still run under the
        // old time scale; Pause or Unpause is sent after the change.
        Messenger.Invoke(App.EventType.ChangePause, _pause);        

        if (_pause)
        {
            Time.timeScale = 0.0f;
            Messenger.Invoke(EventType.Pause);
        }
        else
        {
            Time.timeScale = 1.0f;
            Messenger.Invoke(EventType.Unpause);
        }
    }

    public void Pause()
    {
        SetPause(true);
    }

    public void Unpause()
    {
        SetPause(false);
    }

    private void OnEnable()
    {
        Messenger.AddListener<Node>(Scenes.EventType.SceneSaveData, OnSceneSaveData);
        Messenger.AddListener<Node>(Scenes.EventType.SceneLoadData, OnSceneLoadData);

    }

    private void OnDisable()
    {
        Messenger.RemoveListener<Node>(Scenes.EventType.SceneSaveData, OnSceneSaveData);
        Messenger.RemoveListener<Node>(Scenes.EventType.SceneLoadData, OnSceneLoadData);
    }

    private void OnSceneSaveData(Node node)
    {
        // Skips writing while the profile is loading, so the stored value is left as it was.
        if (Profile.instance.loading)
        {
            return;
        }
        
        Node appNode = node["app"];

        appNode["pause"].boolean = pause;
    }

    private void OnSceneLoadData(Node node)
    {
        Node appNode = node["app"];
        // Goes through SetPause, so loading a value equal to the current one sends no events.
        SetPause(appNode["pause"].boolean);
    }

    public Coroutine CheckInternet()
    {
        return this.StartCoroutine(CoCheckInternet);
    }
    
    private IEnumerator CoCheckInternet()
    {
        // A coroutine runs synchronously up to its first yield, so the cache is already filled
        // when CheckInternet returns; it is refreshed only when CheckInternet is called again.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            _hasNetwork = false;
        }
        else
        {
            _hasNetwork = true;
        }
        
        yield break;
    }
}

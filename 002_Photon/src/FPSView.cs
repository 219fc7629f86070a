/*
 * Counts frames in Update and, once at least _delay real seconds have passed, turns the count into
 * frames per second, which OnGUI draws as a label inside _screenRect; it also runs in edit mode.
 */
using System;

using UnityEngine;
using Object = UnityEngine.Object;

[ExecuteInEditMode]
public class FPSView : MonoBehaviour
{
    [SerializeField] private ScreenPosRect _screenRect = new ScreenPosRect(100f, 50f);
    [SerializeField] private GUIStyle _style;
    [SerializeField] private float _delay = 1f;
    private float _lastTime, _fps;
    private int _frames;

    private void Update()
    {
        _frames++;
        var timeNow = Time.realtimeSinceStartup;
        if (timeNow - _lastTime < _delay) return;
        // Equals frames over elapsed time: 30 frames in 0.5 s gives 1 / (0.5 / 30) = 60.
        _fps = 1f / ((timeNow - _lastTime) / _frames);
        _frames = 0;
        _lastTime = timeNow;
    }

    private void OnGUI()
    {
        GUILayout.BeginArea(_screenRect.ToRect());
        GUILayout.Label(_fps.ToString("F"), _style);
        GUILayout.EndArea();
    }
}

/*
 * Plays sound effects: a random clip on an existing source when Sfx.Enabled is set, or a clip on a
 * temporary object at a world position, destroyed after the clip's length times Time.timeScale.
 */
using System;

using UnityEngine;

public static class SfxUtils
{
    public static void PlayRandomClip(this AudioSource audio, AudioClip[] clips)
    {
        if (!Sfx.Enabled || clips.IsNullOrEmpty()) return;
        // Stopping first cuts off any clip still playing, so the newly picked clip always starts
        // from its beginning.
        audio.Stop();
        audio.clip = clips.RandomItem();
        audio.Play();
    }
    
    public static AudioSource PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
    {
        var gameObject = new GameObject("One shot audio");
        gameObject.transform.position = position;
        var source = gameObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.Play();
        UnityEngine.Object.Destroy(gameObject, clip.length * Time.timeScale);
        // Switched on and off with the effects; its volume stays the one asked for.
        gameObject.AddComponent<Sfx>().disableAudio = true;
        return source;
    }
}

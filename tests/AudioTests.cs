/*
 * Checks the music and sound-effect switches, the pooled effect queue and one-shot playback, by
 * creating audio sources in code or starting the game and stepping frames. Music and Sfx keep
 * their switches in static fields. ForgetSwitches clears these fields by reflection in the
 * constructor, after Dispose, and after each Restart, so the persistence tests can read the switch
 * back from saved app data alone. Frame counts give crossfades and one-shot lifetimes time to
 * finish before volumes and objects are checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

public class AudioTests : GameTest
{
    public AudioTests()
    {
        ForgetSwitches();
    }

    public override void Dispose()
    {
        base.Dispose();
        ForgetSwitches();
    }

    /// <summary>
    /// The audio switches are statics that a new process starts without.
    /// </summary>
    static void ForgetSwitches()
    {
        foreach (var type in new[] { typeof(Music), typeof(Sfx) })
        {
            foreach (var name in new[] { "_enabled", "_paused", "_wasEnabled", "mute" })
            {
                var field = type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic);
                // _enabled is set to null and the other fields to false; a name the type does not
                // declare is skipped.
                if (field != null) field.SetValue(null, name == "_enabled" ? null : (object)false);
            }
        }
    }

    static AudioClip Clip(string name) { return Resources.Load<AudioClip>("Audio/" + name); }

    /// <summary>
    /// Music sources are components on the Music object; during a crossfade there are two of them.
    /// </summary>
    static AudioSource[] MusicSources() { return Engine.FindPath("Music").GetComponents<AudioSource>(); }

    static AudioSource Source(bool loop)
    {
        var go = new GameObject("Source");
        var source = go.AddComponent<AudioSource>();
        source.clip = Clip("Wave");
        source.loop = loop;
        go.AddComponent<Sfx>();
        // One frame runs so the new Sfx component has started before the test inspects the source.
        Engine.Frame();
        return source;
    }

    [Fact]
    public void SceneMusicPlaysAndCrossfadesToANewTrack()
    {
        Program.Start();
        Engine.Frames(60);
        var main = Assert.Single(MusicSources());
        Assert.Contains(main.clip.name, new[] { "Main1", "Main2" });
        Assert.True(main.isPlaying && main.loop && main.volume >= 0.95f);

        Music.PlayMusic(Clip("Sea"));
        // Requesting the same clip twice must not add a third source.
        Music.PlayMusic(Clip("Sea"));
        Engine.Frame();
        var both = MusicSources();
        Assert.Equal(2, both.Length);
        // Midway through the crossfade, the old track is still near full volume and the new one is
        // near zero.
        Assert.True(both[0].volume < main.volume + 0.01f && both[0].volume > 0.9f && both[1].volume < 0.1f);

        Engine.Frames(40);
        var sea = Assert.Single(MusicSources());
        Assert.Equal("Sea", sea.clip.name);
        Assert.True(sea.isPlaying && sea.volume >= 0.95f);
        // Unity's bool conversion is false for the old source because it has been destroyed.
        Assert.False(main);
    }

    [Fact]
    public void MusicSwitchIsSavedInAppDataAndBackAfterRestart()
    {
        // Pausing twice and then unpausing leaves music enabled.
        Music.Pause = true;
        Music.Pause = true;
        Music.Pause = false;
        Assert.True(Music.Enabled);

        var changes = new List<bool>();
        Action<bool> changed = changes.Add;
        Messenger.AddListener(Music.EventType.MusicEnableChanged, changed);
        Music.PlayMusic(Clip("Sea"));
        Engine.Frames(40);

        Music.Enabled = false;
        // Setting the same value twice raises only one change event.
        Music.Enabled = false;
        Engine.Frames(40);
        Messenger.RemoveListener(Music.EventType.MusicEnableChanged, changed);

        Assert.Equal(new[] { false }, changes);
        // The saved flag is a mute flag, so it is true while music is disabled.
        Assert.True(RegistryGame.LoadAppData()["com.fennerel.music_mute"].boolean);
        var silent = Assert.Single(MusicSources());
        Assert.Equal(0f, silent.volume);
        // Disabled music keeps playing, at volume zero.
        Assert.True(silent.isPlaying);

        // Saved before Restart so the switch can be read back from app data afterwards.
        RegistryGame.SaveAppData();
        Restart();
        ForgetSwitches();

        Assert.False(Music.Enabled);
        Program.Start();
        Engine.Frames(60);
        Assert.Equal(0f, Assert.Single(MusicSources()).volume);
    }

    [Fact]
    public void SfxSwitchIsSavedWithItsEventAndReachesEverySource()
    {
        var changes = new List<bool>();
        Action<bool> changed = changes.Add;
        Messenger.AddListener(Sfx.EventType.SfxEnableChanged, changed);
        Assert.True(Sfx.Enabled);
        var source = Source(false);

        Sfx.Enabled = false;
        Messenger.RemoveListener(Sfx.EventType.SfxEnableChanged, changed);

        Assert.Equal(new[] { false }, changes);
        Assert.Equal(0f, source.volume);
        // The saved effects flag holds the enabled state, so it is false while effects are off.
        Assert.False(RegistryGame.LoadAppData()["com.fennerel.sfx"].boolean);
        RegistryGame.SaveAppData();
        Restart();
        ForgetSwitches();
        Assert.False(Sfx.Enabled);
    }

    [Fact]
    public void MuteSilencesWithoutStoppingAndPauseRestoresTheSwitch()
    {
        var loop = Source(true);
        Assert.True(loop.isPlaying);
        var switched = Source(false);
        // disableAudio makes a pause switch this AudioSource off, as checked below.
        switched.GetComponent<Sfx>().disableAudio = true;

        // Mute only zeroes the volume: the loop keeps playing and Enabled stays true.
        Sfx.Mute = true;
        Assert.True(loop.isPlaying && Sfx.Enabled);
        Assert.Equal(0f, loop.volume);
        Sfx.Mute = false;
        Assert.Equal(1f, loop.volume);

        // A repeated pause changes nothing; pausing turns Enabled off and unpausing brings it
        // back.
        Sfx.Pause = true;
        Sfx.Pause = true;
        Assert.False(Sfx.Enabled);
        Assert.False(switched.enabled);
        Assert.Equal(0f, loop.volume);
        Sfx.Pause = false;
        Assert.True(Sfx.Enabled && switched.enabled);
        Assert.Equal(1f, loop.volume);

        // If effects were already disabled before a pause, unpausing must not turn them on.
        Sfx.Enabled = false;
        Sfx.Pause = true;
        Sfx.Pause = false;
        Assert.False(Sfx.Enabled);
    }

    [Fact]
    public void QueueSkipsAClipReplayedWithinATenthAndReusesTheOldestSource()
    {
        var cannon = Clip("Cannon");
        SfxQueue.PlayClipAtPoint(cannon, new Vector3(1, 0, 0));
        // The same clip requested again before any frame passes is skipped, so the queue holds one
        // source, at the first position.
        SfxQueue.PlayClipAtPoint(new[] { cannon }, new Vector3(2, 0, 0));
        var queue = SfxQueue.Instance.transform;
        Assert.Equal(1, queue.childCount);
        var oldest = queue.GetChild(0).GetComponent<AudioSource>();
        Assert.Equal(new Vector3(1, 0, 0), oldest.transform.position);

        // Four frames let enough time pass for the cannon clip to be queued again.
        Engine.Frames(4);
        SfxQueue.PlayClipAtPoint(cannon, Vector3.zero);
        for (int i = 0; i < 18; i++)
        {
            SfxQueue.PlayClipAtPoint(Clip("Shot" + i), Vector3.zero);
        }
        // The first cannon, the replayed cannon and 18 shots make 20 sources; the oldest one is
        // still playing the first cannon.
        Assert.Equal(20, queue.childCount);
        Assert.True(oldest.isPlaying);
        Assert.Equal(cannon, oldest.clip);

        // The next clip keeps the count at 20 and takes over the oldest source, which moves to the
        // new position.
        SfxQueue.PlayClipAtPoint(Clip("Splash"), new Vector3(3, 0, 0));
        Assert.Equal(20, queue.childCount);
        Assert.Equal("Splash", oldest.clip.name);
        Assert.Equal(new Vector3(3, 0, 0), oldest.transform.position);

        Sfx.Enabled = false;
        // With effects disabled, neither overload queues the bell.
        SfxQueue.PlayClipAtPoint(new[] { Clip("Bell") }, Vector3.zero);
        SfxQueue.PlayClipAtPoint(Clip("Bell"), Vector3.zero);
        foreach (var played in queue.GetComponentsInChildren<AudioSource>())
        {
            Assert.NotEqual("Bell", played.clip.name);
        }

        Sfx.Enabled = true;
        // A null clip throws ArgumentNullException.
        Assert.Throws<ArgumentNullException>(() => SfxQueue.PlayClipAtPoint((AudioClip)null, Vector3.zero));
    }

    [Fact]
    public void RandomClipPlaysOnlyWhenEnabled()
    {
        var clips = new[] { Clip("Dice1"), Clip("Dice2") };
        var source = new GameObject("Dice").AddComponent<AudioSource>();
        Sfx.Enabled = false;
        source.PlayRandomClip(clips);
        Sfx.PlayRandomClip(clips);
        Assert.False(source.isPlaying);
        // Sfx.PlayRandomClip plays on a separate object named One shot audio; none exists while
        // effects are disabled.
        Assert.Null(GameObject.Find("One shot audio"));

        Sfx.Enabled = true;
        // Null or empty clip arrays play nothing, even with effects enabled.
        source.PlayRandomClip(null);
        source.PlayRandomClip(new AudioClip[0]);
        Sfx.PlayRandomClip(null);
        Assert.False(source.isPlaying);
        Assert.Null(GameObject.Find("One shot audio"));

        source.PlayRandomClip(clips);
        Sfx.PlayRandomClip(clips);
        Assert.True(source.isPlaying);
        Assert.Contains(source.clip, clips);
        Assert.Contains(GameObject.Find("One shot audio").GetComponent<AudioSource>().clip, clips);
    }

    [Fact]
    public void ClipAtPointPlaysOnATemporaryObjectGoneAfterTheClip()
    {
        // Plays at half volume at (5, 0, 5); the source gets an Sfx component so the effect
        // switches apply to it.
        var source = SfxUtils.PlayClipAtPoint(Clip("Boom"), new Vector3(5, 0, 5), 0.5f);
        Assert.True(source.isPlaying);
        Assert.Equal(new Vector3(5, 0, 5), source.transform.position);
        Assert.NotNull(source.GetComponent<Sfx>());

        // The source is still playing after 25 frames and gone after 6 more, together with its
        // object.
        Engine.Frames(25);
        Assert.True(source && source.isPlaying);
        Assert.Equal(0.5f, source.volume);
        Engine.Frames(6);
        Assert.False(source);
        Assert.Null(GameObject.Find("One shot audio"));

        // Unlike the queue, a null clip here throws NullReferenceException.
        Assert.Throws<NullReferenceException>(() => SfxUtils.PlayClipAtPoint(null, Vector3.zero, 1f));
    }

    [Fact]
    public void SingleListenerFollowsTheMainCamera()
    {
        Program.Start();
        Engine.Frames(40);
        var camera = Engine.FindPath("Main/Main Camera").transform;
        var listener = Engine.FindPath("Main/Listener").transform;
        // Exactly one AudioListener exists, and it is the one under Main.
        Assert.Same(listener.GetComponent<AudioListener>(), Assert.Single(UnityEngine.Object.FindObjectsOfType<AudioListener>()));
        Assert.Equal(camera.position, listener.position);

        camera.position = new Vector3(4, 5, 6);
        camera.eulerAngles = new Vector3(0, 90, 0);
        Engine.Frame();

        // After one frame, the listener has taken both the camera's new position and its new
        // rotation.
        Assert.True(camera.position == listener.position);
        Assert.True(Quaternion.Angle(camera.rotation, listener.rotation) < 0.01f);
    }

    [Fact]
    public void MusicStartWithoutClipsFailsAndPlaysNothing()
    {
        var errors = new List<string>();
        Application.LogCallback log = (c, s, t) => { if (t == LogType.Exception) errors.Add(c); };
        Application.logMessageReceived += log;
        new GameObject("Silent").AddComponent<MusicStart>();
        Engine.Frame();
        Application.logMessageReceived -= log;

        // Without clips, MusicStart logs exactly one NullReferenceException and no Music object is
        // created.
        Assert.Contains("NullReferenceException", Assert.Single(errors));
        Assert.Null(Engine.FindPath("Music"));
    }
}

/*
 * Covers the core services each in its own test class: App pause and quit, Registry saving of
 * coded roots in PlayerPrefs, Messenger events, JsonHash and Node coding, and Async coroutines.
 * Most tests act through Program.Run commands or the singletons directly, then use Restart, which
 * drops objects and caches but keeps saved data, to show what survives a relaunch. Listeners added
 * to Messenger are removed before the asserts so they hold only for the code under test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class AppTests : GameTest
{
    [Fact]
    public void PauseStopsTimeAndTellsListenersInOrder()
    {
        Program.Start();
        Engine.Frame();
        var events = new List<string>();
        // Each listener records Time.timeScale at the moment it runs, so the log shows ChangePause
        // firing before time stops and Pause firing after.
        Action<bool> changed = p => events.Add("ChangePause " + p + " at " + Time.timeScale);
        Action paused = () => events.Add("Pause at " + Time.timeScale);
        Messenger.AddListener(App.EventType.ChangePause, changed);
        Messenger.AddListener(App.EventType.Pause, paused);

        Program.Run("send App Pause", TextWriter.Null);
        // The second Pause while already paused must add no events; the expected list holds only
        // one pair.
        Program.Run("send App Pause", TextWriter.Null);

        Assert.True(App.instance.pause);
        Assert.Equal(new[] { "ChangePause True at 1", "Pause at 0" }, events);
        App.instance.Unpause();
        Assert.Equal(1f, Time.timeScale);
        Messenger.RemoveListener(App.EventType.ChangePause, changed);
        Messenger.RemoveListener(App.EventType.Pause, paused);
    }

    [Fact]
    public void PauseSavedWithSceneDataIsBackAfterRestart()
    {
        Program.Start();
        Engine.Frames(20);
        Program.Run("send App Pause", TextWriter.Null);
        // Quitting saves the scene data that holds the pause flag, which the restart below reads
        // back.
        Program.Run("quit", TextWriter.Null);

        // Restart keeps the data folder, so the Start that follows loads what the quit saved.
        Restart();
        Program.Start();
        Engine.Frames(20);

        Assert.True(App.instance.pause);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void QuitAskedByTheGameEndsTheRun()
    {
        Program.Start();
        Engine.Frames(20);
        // Program.Run returns true while the run goes on and false once it ends, which is what the
        // two asserts below rely on.
        Program.Run("load Items/MenuOptions", TextWriter.Null);
        Program.Run("click UI/MenuOptions/Quit", TextWriter.Null);

        // Answering No to the quit question keeps the run going.
        Assert.True(Program.Run("click UI/Question/No", TextWriter.Null));
        // Pausing before the second quit lets the restart show that quitting through the question
        // also saved the pause.
        Program.Run("send App Pause", TextWriter.Null);
        Program.Run("click UI/MenuOptions/Quit", TextWriter.Null);
        Assert.False(Program.Run("click UI/Question/Yes", TextWriter.Null));

        Restart();
        Program.Start();
        Engine.Frames(20);
        Assert.True(App.instance.pause);
    }
}

public class RegistryTests : GameTest
{
    [Fact]
    public void CodedRootIsReadBackAfterRestart()
    {
        var profile = RegistryGame.LoadProfileData();
        // Indexing missing children on a fresh profile gives nodes that can be written, so this
        // whole path is created by the assignment.
        profile["scenes"]["Main"]["data"]["app"]["pause"].boolean = true;
        RegistryGame.SaveProfileData();
        // The profile is stored under the key "cryptSave" in a form that does not show its child
        // names as plain text.
        Assert.DoesNotContain("scenes", PlayerPrefs.GetString("cryptSave"));

        Restart();

        // After Restart the cache is empty, so this value can only come from decoding what was
        // stored.
        Assert.True(RegistryGame.LoadProfileData()["scenes"]["Main"]["data"]["app"]["pause"].boolean);
    }

    [Fact]
    public void CodedRootFromAnotherDeviceIsEmpty()
    {
        RegistryGame.LoadProfileData()["money"].text = "100";
        RegistryGame.SaveProfileData();
        Restart();
        // Changing the device id after saving makes the stored root unreadable; it must load as an
        // empty root that keeps its name.
        Engine.deviceUniqueIdentifier = "another device";

        var profile = RegistryGame.LoadProfileData();

        Assert.Equal("cryptSave", profile.name);
        Assert.Equal(0, profile.ChildrenCount());
    }

    [Fact]
    public void OldPurchasesMoveIntoTheGlobalRoot()
    {
        var old = new Node("cryptPrchs");
        old["pack1"].boolean = true;
        // Stores purchases under the old root name, then clears the cache so the next load has to
        // read and move them from PlayerPrefs.
        Registry.Save(old, true);
        Registry.ClearCache();

        // Loading the global data moves the old purchases under "purchases", deletes the old root
        // and stores the new one.
        var global = RegistryGame.LoadGlobalGameData();

        Assert.True(global["purchases"]["pack1"].boolean);
        Assert.False(Registry.HasRoot("cryptPrchs"));
        Assert.True(Registry.HasRoot("cryptGlbl"));

        // The new root is the one that later loads return, so its edits are saved.
        global["purchases"]["pack2"].boolean = true;
        RegistryGame.SaveGlobalData();
        Registry.ClearCache();
        // GetPurchasesData reads the global root saved just above, so pack2 is found after the
        // cache is cleared.
        Assert.True(RegistryGame.GetPurchasesData()["pack2"].boolean);
    }

    [Fact]
    public void SavingANodeOfAnotherRootIsRefused()
    {
        var errors = new List<string>();
        Application.LogCallback log = (c, s, t) => { if (t == LogType.Error) errors.Add(c); };
        Application.logMessageReceived += log;
        // A node whose name is not the app root must be rejected with exactly one logged error and
        // nothing stored under its name.
        RegistryGame.SaveAppData(new Node("social"));
        Application.logMessageReceived -= log;

        Assert.False(Registry.HasRoot("social"));
        Assert.Single(errors);
    }

    [Fact]
    public void DeleteDropsCacheAndPrefs()
    {
        RegistryGame.LoadAppData()["language"].text = "French";
        RegistryGame.SaveAppData();

        // Deleting must clear both the cached root and its stored copy, so the next load starts
        // with no language set.
        Registry.Delete("app");

        Assert.False(Registry.HasRoot("app"));
        Assert.Null(RegistryGame.LoadAppData()["language"].text);
    }
}

public class MessengerTests : GameTest
{
    [Fact]
    public void ListenersGetTheirKeyOnlyUntilRemoved()
    {
        var got = new List<object>();
        Action<Node> onSave = n => got.Add(n.name);
        Action onShow = () => got.Add("show");
        Messenger.AddListener(Scenes.EventType.SceneSaveData, onSave);
        Messenger.AddListener(Scenes.EventType.SceneShow, onShow);

        Messenger.Invoke(Scenes.EventType.SceneSaveData, new Node("Main"));
        Messenger.Invoke(Scenes.EventType.SceneShow);
        // Invoking a key with no listeners adds nothing; only the two registered keys appear in
        // the log.
        Messenger.Invoke(Scenes.EventType.SceneHide);
        Messenger.RemoveListener(Scenes.EventType.SceneSaveData, onSave);
        Messenger.RemoveListener(Scenes.EventType.SceneShow, onShow);
        // After removal the SceneShow listener no longer runs, so "show" is logged once.
        Messenger.Invoke(Scenes.EventType.SceneShow);

        Assert.Equal(new object[] { "Main", "show" }, got);
    }
}

public class CodingTests : GameTest
{
    /// <summary>
    /// Implements both coding forms, Node and JsonHash, so one type can test each path; the Node
    /// form stores x as text and parses it back.
    /// </summary>
    class Point : ICoding, IDecodingJsonHash
    {
        public int x;
        public Point() { }
        public Point(Node node) { Decode(node); }
        public Point(JsonHash hash) { Decode(hash); }
        public string name { get { return "point"; } }
        public void Encode(Node node) { node["x"].text = x.ToString(); }
        public void Decode(Node node) { x = int.Parse(node["x"].text); }
        public void Encode(JsonHash hash) { hash.Set("x", x); }
        public void Decode(JsonHash hash) { hash.TryGet("x", out x); }
    }

    [Fact]
    public void HashRoundTripsTypedValues()
    {
        var hash = new JsonHash();
        hash.Set("day", DayOfWeek.Friday);
        hash.Set("bytes", new byte[] { 1, 2, 3 });
        hash.Set("color", new Color(1, 0, 0, 1));
        hash.Set("position", new Vector3(1, 2, 3));
        hash.Set("big", 5000000000L);
        hash.Set("names", new List<object> { "a", "b" });
        var point = new Node("p");
        new Point { x = 7 }.Encode(point);
        hash.Set("point", point);
        hash.GetChild("child", true).Set("ok", true);

        // Writing the hash to text and parsing it again checks that each typed value survives the
        // JSON string form.
        var read = JsonHash.FromString(hash.ToString());

        Assert.Equal(DayOfWeek.Friday, read.GetEnum<DayOfWeek>("day"));
        byte[] bytes;
        Assert.True(read.TryGet("bytes", out bytes));
        Assert.Equal(new byte[] { 1, 2, 3 }, bytes);
        Color color;
        Assert.True(read.TryGet("color", out color));
        // The colour stored as (1, 0, 0, 1) must come back equal to Color.red.
        Assert.Equal(Color.red, color);
        long big;
        Assert.True(read.TryGet("big", out big));
        // 5000000000 is past the int range, so this checks that a long is not cut down on the way
        // back.
        Assert.Equal(5000000000L, big);
        string[] names;
        // The list of objects must be readable as a string array.
        Assert.True(read.TryGet("names", out names, null));
        Assert.Equal(new[] { "a", "b" }, names);
        // The Node built by Point.Encode is stored inside the hash and rebuilt as a Point.
        Assert.Equal(7, read.GetCodingNode<Point>("point").x);
        Assert.True(read.GetChild("child").GetBool("ok"));
        // A Vector3 is kept as a three-item list.
        Assert.Equal(3, read.GetList("position").Count);
    }

    [Fact]
    public void MissingOrUnreadableValuesGiveDefaults()
    {
        var hash = JsonHash.FromString("{\"n\":\"abc\",\"empty\":null}");
        int n;
        // "abc" is not a number, so TryGet must fail and hand back the given default 5.
        Assert.False(hash.TryGet("n", out n, 5));
        Assert.Equal(5, n);
        Assert.Equal("none", hash.GetString("empty", "none"));
        Assert.Null(hash.GetChild("missing"));
        // Only a JSON object gives a hash; a top-level array or broken text gives null.
        Assert.Null(JsonHash.FromString("[1,2]"));
        Assert.Null(JsonHash.FromString("{broken"));
    }

    class Crew : IDecodingJsonHash
    {
        public string captain;
        public void Encode(JsonHash hash) { hash.Set("captain", captain); }
        public void Decode(JsonHash hash) { captain = hash.GetString("captain"); }
    }

    [Fact]
    public void CodableObjectsGoToAHashAndBack()
    {
        var hash = new Crew { captain = "Flint" }.ToJsonHash();
        Assert.Equal("Flint", JsonUtils.CreateInstance<Crew>(JsonHash.FromString(hash.ToString())).captain);
    }

    [Fact]
    public void CodableObjectsWriteJson()
    {
        var point = new Point { x = 3 };
        // The cast picks the JsonHash form of GetJson; the ICoding cast below picks the Node form,
        // whose JSON MiniJSON decodes to a list that a Node can be built from.
        Assert.Equal("{\"x\":3}", ((ICodingJsonHash)point).GetJson());
        Assert.Equal(3, JsonHash.FromString("{\"p\":{\"x\":3}}").GetObject<Point>("p").x);
        Assert.Equal("3", new Node((IList)Vellatix.Json.MiniJSON.jsonDecode(((ICoding)point).GetJson()))["x"].text);
    }
}

public class AsyncTests : GameTest
{
    /// <summary>
    /// Yields one frame per loop and logs its name only after the last one, so the log order shows
    /// which routine ended first.
    /// </summary>
    static IEnumerator Wait(int frames, List<string> log, string name)
    {
        for (int i = 0; i < frames; i++) yield return null;
        log.Add(name);
    }

    [Fact]
    public void KeyedRoutineRunsUntilItEnds()
    {
        var log = new List<string>();
        Async.instance.StartCoroutine(Wait(2, log, "done"), "load");

        Assert.True(Async.instance.IsExecute("load"));
        // Three frames cover the two yields plus the step that ends the routine, after which the
        // key is no longer running.
        Engine.Frames(3);
        Assert.False(Async.instance.IsExecute("load"));
        Assert.Equal(new[] { "done" }, log);
    }

    [Fact]
    public void GroupWaitsForItsSlowestMember()
    {
        var log = new List<string>();
        var called = new List<object>();
        var actions = new IAsyncAction[] {
            new AsyncEnumerator(Wait(5, log, "slow"), "slow"),
            AsyncDelegate.Create(() => log.Add("now"), "now"),
            new AsyncEnumerator(Wait(1, log, "fast"), "fast"),
        };
        // The group runs the three actions together under the key "group" and passes "context" to
        // called.Add when its callback is invoked.
        var group = AsyncGroup.Create(Async.instance, actions, "group", "context", called.Add);

        Async.instance.StartCoroutine(group.GetEnumerator(), "group");
        // After three frames the five-frame member is still running, so the whole group must still
        // be running.
        Engine.Frames(3);
        Assert.True(Async.instance.IsExecute("group"));
        Engine.Frames(4);

        Assert.False(Async.instance.IsExecute("group"));
        // The delegate runs at once, then the one-frame routine ends, then the five-frame one.
        Assert.Equal(new[] { "now", "fast", "slow" }, log);
        group.Callback();
        Assert.Equal(new object[] { "context" }, called);
    }

    [Fact]
    public void CoroutineWrapperWaitsForTheStartedRoutine()
    {
        var log = new List<string>();
        // The wrapper calls the function, which starts the inner routine, and waits for that
        // routine rather than ending on the same frame.
        var wrapper = AsyncCoroutine.Create(Async.instance, () => Async.instance.StartCoroutine(Wait(2, log, "inner")), "wrap");

        Async.instance.StartCoroutine(wrapper.GetEnumerator(), "wrap");
        Engine.Frames(4);

        Assert.Equal(new[] { "inner" }, log);
        Assert.False(Async.instance.IsExecute("wrap"));
    }

    [Fact]
    public void FuncDataFlipsInverse()
    {
        var data = new FuncData { baseValue = 2, ratio = 3, inverse = true };
        // The expected 4.25 equals 2 + 3 × (1 − 0.25), the inverse case for an input of 0.25.
        Assert.Equal(4.25f, data.GetValue(0.25f), 3);
    }
}

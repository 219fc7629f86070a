/*
 * The start: does the engine's part of a Unity player for the game's scripts. It sets the
 * stand-in's folders, creates the game's persistent objects as the first scene would, runs frames
 * and reads typed commands from standard input, one a line (see README).
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        // Invariant culture for the main thread and as the default for new threads, so numbers
        // parse and print the same on any machine: "0.5" in a command is a half, and Show prints
        // its time with a point.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // GAME_DATA_DIR, when set, chooses where saved data goes; otherwise it is a GameData
        // folder under the current directory.
        Engine.persistentDataPath = Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? Path.GetFullPath("GameData");
        Engine.resourcesPath = FindResources();
        // The server starts before Start, so GAME_SERVER_URL already holds an address when the
        // game's objects are created.
        StartGameServer();
        Start();
        // One frame runs before the first command is read, so the objects made by Start have run
        // once.
        Engine.Frame();

        string line;
        // Reads until input ends. A command that ends the game returns at once, skipping Quit,
        // because Run has already saved PlayerPrefs in that case.
        while ((line = Console.ReadLine()) != null)
        {
            if (!Run(line, Console.Out))
            {
                return 0;
            }
        }

        // Input ended without a quit: the game is told to quit, then the preferences are saved.
        Quit();
        return 0;
    }

    /// <summary>
    /// Creates the persistent objects, as the game's first scene does, and tells them the game runs.
    /// </summary>
    public static void Start()
    {
        Messenger.log = true;

        // Create makes an object with a single component, while Clone copies a prefab loaded from
        // Resources with everything it holds.
        Create<App>("App");
        Resources.Load<GameObject>("Profile").Clone();
        Create<SpecialOffers>("SpecialOffers");
        Resources.Load<GameObject>("Purchases").Clone();
        Resources.Load<GameObject>("Ads").Clone();
        Create<Storeline>("Storeline");
        Create<GameNetworkHelper>("GameNetworkHelper");
        Create<Vellatix.Photon.GameNetwork>("GameNetwork");
        Create<GameServerManager>("GameServerManager");
        Create<OnlineGameServerManager>("OnlineGameServerManager");
        Create<ScenesGame>("Scenes");
        Create<GoogleAnalytics>("GoogleAnalytics");
        Create<FlurryWrapper>("FlurryWrapper");
        Create<AppsFlyerWrapper>("AppsFlyerWrapper");
        Create<FacebookAnalyticsWrapper>("FacebookAnalyticsWrapper");
        Resources.Load<GameObject>("Notifications").Clone();
        Resources.Load<GameObject>("UI").Clone();
        // A player tells its objects that the game runs (resumed) once they are awake.
        Engine.SendApplicationPause(false);
    }

    /// <summary>
    /// Starts the game's web server stand-in, unless GAME_SERVER_URL names a server already.
    /// </summary>
    static void StartGameServer()
    {
        // A GAME_SERVER_URL that is already set is kept, so a run can use another server.
        // Otherwise a GameWebServer on a free local port is started, and its url is set in this
        // process's environment.
        if (Environment.GetEnvironmentVariable("GAME_SERVER_URL") == null)
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", new GameWebServer().url);
        }
    }

    static T Create<T>(string name) where T : Component
    {
        // Each call makes a new root object with the given name and one component of type T.
        return new GameObject(name).AddComponent<T>();
    }

    public static string FindResources()
    {
        // Climbs from the current directory, then from the program's folder, to the first folder
        // holding both Game.csproj and a Resources folder. Run from project/bin/Debug, it stops at
        // project and returns project/Resources.
        foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
        {
            for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                var path = Path.Combine(dir.FullName, "Resources");
                if (File.Exists(Path.Combine(dir.FullName, "Game.csproj")) && Directory.Exists(path))
                {
                    return path;
                }
            }
        }
        // Nothing found: Resources under the current directory, whether or not it exists.
        return Path.GetFullPath("Resources");
    }

    static void Quit()
    {
        Application.Quit();
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Runs one typed command; false once the game has quit.
    /// </summary>
    public static bool Run(string line, TextWriter output)
    {
        // Only the first word is split off as the command; the rest stays whole. For "send Menu
        // SetName Big", the command is "send" and rest is "Menu SetName Big". Blank lines and
        // lines starting with # do nothing and keep the run going.
        var words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
        {
            return true;
        }

        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "frame":
                int count;
                // While web requests are in flight, frames keep pace with real time, so replies come.
                Engine.FramesUntil(() => false, int.TryParse(rest, out count) ? count : 1);
                break;
            case "click":
                // For "click path x y", lastTouchPosition is set only when both numbers parse;
                // otherwise it keeps the last click's position. The first word is the path either
                // way.
                var click = rest.Split(' ');
                float x, y;
                if (click.Length == 3 && float.TryParse(click[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x) && float.TryParse(click[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y))
                {
                    UICamera.lastTouchPosition = new Vector2(x, y);
                }
                Act(click[0], output, go => go.SendMessage("OnClick", SendMessageOptions.RequireReceiver));
                break;
            case "send":
                // Split into at most three parts, so the argument keeps its spaces: "send Menu
                // SetName Big Tank" passes "Big Tank" through Parse as one string.
                var parts = rest.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length < 2)
                {
                    output.WriteLine("usage: send <object path> <message> [arg]");
                    break;
                }
                Act(parts[0], output, go =>
                {
                    if (parts.Length > 2) go.SendMessage(parts[1], Parse(parts[2]), SendMessageOptions.RequireReceiver);
                    else go.SendMessage(parts[1], SendMessageOptions.RequireReceiver);
                });
                break;
            case "input":
                var input = rest.Split(' ', 2);
                // With no text after the path, the field is emptied.
                Act(input[0], output, go => Type(go, input.Length > 1 ? input[1] : "", output));
                break;
            case "gui":
                // If guiClickPending is still set after the frame, no GUI button took the label,
                // and that is reported.
                Engine.ClickGui(rest);
                Engine.Frame();
                if (Engine.guiClickPending)
                {
                    output.WriteLine("no button: " + rest);
                }
                break;
            case "load":
                // A UIFrameInfo is shown through the UI and a GameObject prefab is cloned.
                // Anything else, a missing name included, is reported and runs no frame.
                var resource = Resources.Load(rest);
                if (resource is UIFrameInfo) UI.instance.Show((UIFrameInfo)resource);
                else if (resource is GameObject) ((GameObject)resource).Clone();
                else
                {
                    output.WriteLine("no prefab or frame: " + rest);
                    break;
                }
                Engine.Frame();
                break;
            case "show":
                Show(rest, output);
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                output.WriteLine("unknown command: " + words[0]);
                break;
        }
        // Checked after every command, so a quit the game asks for during any frame also saves and
        // ends the loop.
        if (Engine.quitRequested)
        {
            // A quit, typed or asked by the game (Application.Quit), ends the run as it ends a player.
            PlayerPrefs.Save();
        }
        return !Engine.quitRequested;
    }

    /// <summary>
    /// A path that is missing or inactive in the hierarchy is reported, with no action and no
    /// frame. Otherwise the action runs, then one frame, so its effects land before the next
    /// command.
    /// </summary>
    static void Act(string path, TextWriter output, Action<GameObject> action)
    {
        var go = Engine.FindPath(path);
        if (go == null)
        {
            output.WriteLine("no object: " + path);
            return;
        }
        if (!go.activeInHierarchy)
        {
            output.WriteLine("not active: " + path);
            return;
        }
        action(go);
        Engine.Frame();
    }

    /// <summary>
    /// Tried in order int, float, bool, then left as text: "3" gives int 3, "3.5" float 3.5, "1e3"
    /// float 1000, "true" a bool and "Tank" the string.
    /// </summary>
    static object Parse(string arg)
    {
        int i;
        float f;
        bool b;
        if (int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
        if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
        if (bool.TryParse(arg, out b)) return b;
        return arg;
    }

    /// <summary>
    /// Types into the object's input field, as a player's keyboard would.
    /// </summary>
    static void Type(GameObject go, string text, TextWriter output)
    {
        // Only a UIInput on the object itself is used; its text is replaced whole, with no
        // key-by-key events.
        var input = go.GetComponent<UIInput>();
        if (input != null)
        {
            input.text = text;
            return;
        }
        output.WriteLine("no input field: " + go.name);
    }

    static void Show(string path, TextWriter output)
    {
        // Each show starts with the frame count, the game time to two decimals and the time scale,
        // then the GUI labels, with buttons in brackets.
        output.WriteLine(string.Format(CultureInfo.InvariantCulture, "frame {0} time {1:0.00} timeScale {2}",
            Time.frameCount, Time.time, Time.timeScale));
        if (Engine.guiLabels.Count + Engine.guiButtons.Count > 0)
        {
            output.WriteLine("gui: " + string.Join(" | ", Engine.guiLabels.Concat(Engine.guiButtons.Select(b => "[" + b + "]"))));
        }
        if (path.Length == 0)
        {
            foreach (var root in Engine.Roots.ToArray())
            {
                Show(root, 0, output);
            }
            return;
        }

        var go = Engine.FindPath(path);
        if (go == null) output.WriteLine("no object: " + path);
        else Show(go, 0, output);
    }

    /// <summary>
    /// Looked up on every component shown; a component lists only the names it has as public
    /// instance properties or fields, in this order.
    /// </summary>
    static readonly string[] _shown = { "text", "spriteName", "value", "mainTexture", "alpha", "flag", "sharedMaterial", "replacement", "clip", "volume", "isPlaying", "emit", "radius" };

    /// <summary>
    /// A public property or field of a component, if it has one by that name.
    /// </summary>
    static MemberInfo Member(Component component, string name)
    {
        const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance;
        var property = component.GetType().GetProperty(name, flags);
        // Indexed properties are passed over, since they cannot be read without an index; the name
        // is then tried as a field.
        if (property != null && property.GetIndexParameters().Length == 0) return property;
        return component.GetType().GetField(name, flags);
    }

    static object Value(MemberInfo member, Component component)
    {
        var value = member is PropertyInfo ? ((PropertyInfo)member).GetValue(component) : ((FieldInfo)member).GetValue(component);
        var material = value as Material;
        // A material is printed as its name and main texture offset instead of the object's own
        // text.
        return material != null ? material.name + " offset " + material.mainTextureOffset : value;
    }

    static void Show(GameObject go, int depth, TextWriter output)
    {
        // Indented two spaces per level. Position and rotation appear only when not at their
        // defaults, and Transform is left out of the component list because it is shown that way.
        var line = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
        if (!go.activeSelf) line.Append(" (inactive)");
        if (go.transform.localPosition != Vector3.zero) line.Append(" at ").Append(go.transform.localPosition);
        if (go.transform.localRotation != Quaternion.identity) line.Append(" turned ").Append(go.transform.localEulerAngles);
        foreach (var component in go.GetComponents<Component>())
        {
            if (component is Transform) continue;
            line.Append(" [").Append(component.GetType().Name);
            foreach (var name in _shown)
            {
                var member = Member(component, name);
                if (member != null) line.Append(' ').Append(name).Append('=').Append(Value(member, component));
            }
            line.Append(']');
        }
        output.WriteLine(line);
        // Children follow their parent one level deeper, inactive ones included and marked.
        foreach (Transform child in go.transform)
        {
            Show(child.gameObject, depth + 1, output);
        }
    }
}

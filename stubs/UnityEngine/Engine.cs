// Stand-in for the Unity engine (UnityEngine): the frame loop, life cycle and registry of live objects
// (Engine is the stand-in's own API for the console host), plus the by-name message dispatch. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        // ---- settings the host fills ----
        public static float frameDeltaTime = 1f / 30f;
        public static string persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "GameData");
        public static string resourcesPath = Path.Combine(Directory.GetCurrentDirectory(), "Resources");
        public static string deviceUniqueIdentifier = DefaultDeviceId();
        public static NetworkReachability? internetReachability;
        public static SystemLanguage? systemLanguage;
        public static int screenWidth = 1920, screenHeight = 1080;
        public static string loadedLevelName = "";
        public static bool quitRequested;

        // ---- GUI recording and clicks ----
        public static readonly List<string> guiLabels = new List<string>();
        public static readonly List<string> guiButtons = new List<string>();
        public static bool guiClickPending { get; private set; }
        static string s_pendingClick;
        internal static string s_activeClick;

        // ---- registry ----
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<ScriptableObject> scriptables = new List<ScriptableObject>();
        sealed class PendingDestroy { public Object obj; public double due; }
        static readonly List<PendingDestroy> s_pendingDestroys = new List<PendingDestroy>();
        static bool s_inFrame;

        internal static int s_pendingIo;
        internal static readonly AutoResetEvent s_ioDone = new AutoResetEvent(false);

        internal static void Register(GameObject go) => objects.Add(go);

        public static IEnumerable<GameObject> Roots => objects.Where(g => !g.m_destroyed && g.transform.m_parent is null && g != s_assetRoot).ToArray();

        // Prefabs loaded from Resources live under this inactive root, out of the scene.
        static GameObject s_assetRoot;
        internal static Transform AssetRoot
        {
            get
            {
                if (!Object.Alive(s_assetRoot)) { s_assetRoot = new GameObject("@Resources"); s_assetRoot.SetActive(false); }
                return s_assetRoot.transform;
            }
        }
        static bool IsAsset(GameObject g) => s_assetRoot is not null && g.transform.root == s_assetRoot.transform;

        // ---- frame step ----
        public static void Frame()
        {
            if (s_inFrame) throw new InvalidOperationException("Engine.Frame() called from inside a frame.");
            s_inFrame = true;
            try
            {
                Time.Advance();
                foreach (var mb in behaviours.ToArray())
                    if (!mb.m_destroyed && mb.m_awoken && !mb.m_started && mb.isActiveAndEnabled)
                    {
                        mb.m_started = true;
                        Messages.Call(mb, "Start");
                    }
                // FixedUpdate, the physics step and the fixed coroutine phase run exactly once per
                // frame, with the frame's deltaTime; Unity runs them at a fixed timestep, so a
                // frame may have none or several.
                CallAll("FixedUpdate");
                Physics.Step(Time.deltaTime);
                Coroutines.Resume(Coroutines.Phase.Fixed);
                CallAll("Update");
                Coroutines.Resume(Coroutines.Phase.Update);
                CallAll("LateUpdate");
                // OnGUI is called once per frame here; Unity calls it several times per frame,
                // once for each GUI event such as layout, repaint and input.
                RunGui();
                Coroutines.Resume(Coroutines.Phase.EndOfFrame);
                ProcessDestroys();
            }
            finally { s_inFrame = false; }
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

        // Runs frames until the condition holds (true) or maxFrames have run (false). While web requests are
        // in flight it waits up to one frame step of real time between frames, so game time roughly follows real time.
        public static bool FramesUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                if (Volatile.Read(ref s_pendingIo) > 0) s_ioDone.WaitOne(Math.Max(1, (int)(frameDeltaTime * 1000f)));
                Frame();
            }
            return condition();
        }

        static void CallAll(string message)
        {
            foreach (var mb in behaviours.ToArray())
                if (!mb.m_destroyed && mb.m_started && mb.isActiveAndEnabled)
                {
                    var m = Messages.Lifecycle(mb.GetType(), message);
                    if (m is not null) Messages.Invoke(mb, m, null);
                }
        }

        static void RunGui()
        {
            guiLabels.Clear();
            guiButtons.Clear();
            s_activeClick = s_pendingClick;
            s_pendingClick = null;
            try { CallAll("OnGUI"); }
            finally { s_activeClick = null; }
        }

        public static void ClickGui(string label) { s_pendingClick = label; guiClickPending = true; }
        internal static bool ConsumeClick(string label)
        {
            if (s_activeClick is null || s_activeClick != label) return false;
            s_activeClick = null;
            guiClickPending = false;
            return true;
        }

        // ---- life cycle ----
        internal static void Activate(MonoBehaviour mb)
        {
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                Messages.Call(mb, "Awake");
            }
            if (mb.m_destroyed || !mb.m_enabled || mb.m_enableSent || !mb.gameObject.activeInHierarchy) return;
            mb.m_enableSent = true;
            Messages.Call(mb, "OnEnable");
        }

        internal static void Deactivate(MonoBehaviour mb)
        {
            if (mb.m_enableSent)
            {
                mb.m_enableSent = false;
                Messages.Call(mb, "OnDisable");
            }
            Coroutines.StopOwner(mb);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.m_destroyed || !mb.m_awoken || mb.m_gameObject is null || !mb.m_gameObject.activeInHierarchy) return;
            if (mb.m_enabled && !mb.m_enableSent) { mb.m_enableSent = true; Messages.Call(mb, "OnEnable"); }
            else if (!mb.m_enabled && mb.m_enableSent) { mb.m_enableSent = false; Messages.Call(mb, "OnDisable"); }
        }

        internal static void QueueDestroy(Object obj, float delay)
            => s_pendingDestroys.Add(new PendingDestroy { obj = obj, due = Time.s_time + Math.Max(0f, delay) });

        static void ProcessDestroys()
        {
            for (bool again = true; again;)
            {
                again = false;
                var list = s_pendingDestroys.ToArray();
                s_pendingDestroys.Clear();
                foreach (var p in list)
                {
                    if (!Object.Alive(p.obj)) continue;
                    if (Time.s_time >= p.due - 1e-6) { DestroyNow(p.obj, false); again = true; }
                    else s_pendingDestroys.Add(p);
                }
            }
        }

        internal static void DestroyNow(Object o, bool immediate)
        {
            if (!Object.Alive(o) || o.m_destroying) return;
            switch (o)
            {
                case GameObject go: DestroyGameObject(go); break;
                case Transform _: Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); break;
                case Component c: DestroyComponent(c); break;
                case ScriptableObject so:
                    so.m_destroying = true;
                    Messages.Call(so, "OnDisable");
                    Messages.Call(so, "OnDestroy");
                    so.m_destroyed = true;
                    scriptables.Remove(so);
                    break;
                default: o.m_destroyed = true; break;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            go.m_destroying = true;
            var comps = go.m_components.ToArray();
            foreach (var c in comps) c.m_destroying = true;
            foreach (var c in comps)
                if (c is MonoBehaviour mb && mb.m_enableSent) { mb.m_enableSent = false; Messages.Call(mb, "OnDisable"); }
            foreach (var c in comps)
                if (c is MonoBehaviour mb && mb.m_awoken) Messages.Call(mb, "OnDestroy");
            foreach (var child in go.transform.m_children.ToArray())
                if (!child.gameObject.m_destroying) DestroyGameObject(child.gameObject);
            foreach (var c in go.m_components.ToArray())
            {
                c.m_destroyed = true;
                if (c is MonoBehaviour mb) Forget(mb);
            }
            go.transform.SetParentRaw(null);
            go.m_destroyed = true;
            objects.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            c.m_destroying = true;
            if (c is MonoBehaviour mb)
            {
                if (mb.m_enableSent) { mb.m_enableSent = false; Messages.Call(mb, "OnDisable"); }
                if (mb.m_awoken) Messages.Call(mb, "OnDestroy");
                Forget(mb);
            }
            c.m_gameObject?.m_components.Remove(c);
            c.m_destroyed = true;
        }

        static void Forget(MonoBehaviour mb)
        {
            behaviours.Remove(mb);
            Coroutines.StopOwner(mb);
        }

        // Destroys everything at once (no messages) and resets time, coroutines, PlayerPrefs cache and GUI state.
        public static void Reset()
        {
            foreach (var root in Roots.ToArray())
            {
                try { Object.DestroyImmediate(root); }
                catch (Exception e) { Debug.LogException(e); }
            }
            foreach (var go in objects)
            {
                go.m_destroyed = true;
                foreach (var c in go.m_components) c.m_destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            // Assets (ScriptableObjects) stay loaded, as the game's static caches keep them.
            s_pendingDestroys.Clear();
            Coroutines.Clear();
            Time.Reset();
            PlayerPrefs.ResetCache();
            s_pendingClick = s_activeClick = null;
            guiClickPending = false;
            guiLabels.Clear();
            guiButtons.Clear();
            quitRequested = false;
        }

        public static void SendApplicationPause(bool paused)
        {
            foreach (var mb in behaviours.ToArray())
                if (!mb.m_destroyed && mb.m_awoken) Messages.CallWithArg(mb, "OnApplicationPause", paused);
        }

        internal static void SendToAll(string message)
        {
            foreach (var mb in behaviours.ToArray())
                if (!mb.m_destroyed && mb.m_awoken) Messages.Call(mb, message);
        }

        // ---- find ----
        public static GameObject FindPath(string path) => FindByPath(path, true);

        internal static GameObject FindByPath(string path, bool includeInactive)
        {
            if (string.IsNullOrEmpty(path)) return null;
            bool rooted = path[0] == '/';
            var parts = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            if (parts.Length == 1 && !rooted)
                return objects.FirstOrDefault(g => !g.m_destroyed && g.name == parts[0] && (includeInactive || g.activeInHierarchy) && !IsAsset(g));
            foreach (var root in Roots)
            {
                if (root.name != parts[0] || !(includeInactive || root.m_activeSelf)) continue;
                var found = Walk(root.transform, parts, 1, includeInactive);
                if (found is not null) return found.gameObject;
            }
            return null;
        }

        static Transform Walk(Transform t, string[] parts, int i, bool includeInactive)
        {
            if (i == parts.Length) return t;
            // Active objects first, so a live object wins over an inactive one of the same name.
            foreach (var c in t.m_children.OrderBy(c => !c.gameObject.m_activeSelf))
                if (c.name == parts[i] && (includeInactive || c.gameObject.m_activeSelf))
                {
                    var r = Walk(c, parts, i + 1, includeInactive);
                    if (r is not null) return r;
                }
            return null;
        }

        // Live objects of a type: GameObjects and components on active objects, and ScriptableObjects.
        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (var go in objects.ToArray())
            {
                if (go.m_destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.m_components.ToArray())
                    if (!c.m_destroyed && type.IsInstanceOfType(c)) yield return c;
            }
            foreach (var so in scriptables.ToArray())
                if (!so.m_destroyed && type.IsInstanceOfType(so)) yield return so;
        }

        static string DefaultDeviceId()
        {
            // The id is a SHA-1 hash of the machine and user names, written as 40 lowercase hex
            // characters, so the same machine and account always give the same id; Unity gets this
            // identifier from the platform instead.
            var hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
            return Convert.ToHexString(hash).ToLowerInvariant();
        }
    }

    // Finds and calls methods by name (public or private, on the class or any base class), cached per type.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo[]> s_all = new Dictionary<(Type, string), MethodInfo[]>();
        static readonly Dictionary<(Type, string), MethodInfo> s_noArg = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo[] Find(Type type, string name)
        {
            if (s_all.TryGetValue((type, name), out var r)) return r;
            var list = new List<MethodInfo>();
            var sigs = new List<Type[]>();
            for (var t = type; t is not null && t != typeof(object); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    var ps = m.GetParameters().Select(p => p.ParameterType).ToArray();
                    if (ps.Length > 1 || sigs.Any(s => s.SequenceEqual(ps))) continue;
                    sigs.Add(ps);
                    list.Add(m);
                }
            return s_all[(type, name)] = list.ToArray();
        }

        internal static MethodInfo Lifecycle(Type type, string name)
        {
            if (s_noArg.TryGetValue((type, name), out var m)) return m;
            return s_noArg[(type, name)] = Find(type, name).FirstOrDefault(x => x.GetParameters().Length == 0);
        }

        internal static object DefaultOf(Type t) => t.IsValueType && t != typeof(void) ? Activator.CreateInstance(t) : null;

        // Calls the method; an exception is logged. A returned IEnumerator is started as a coroutine of the behaviour.
        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            object r;
            try { r = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Debug.LogException(e, target as Object); return null; }
            if (r is IEnumerator routine && target is MonoBehaviour mb && !mb.m_destroyed) Coroutines.Start(mb, routine, m.Name);
            return r;
        }

        internal static bool Call(object target, string name)
        {
            var m = Lifecycle(target.GetType(), name);
            if (m is null) return false;
            Invoke(target, m, null);
            return true;
        }

        internal static void CallWithArg(object target, string name, object arg) => Deliver(target, name, arg);

        // SendMessage rule: with an argument prefer a 1-parameter overload that accepts it, else a 0-parameter one;
        // without an argument prefer the 0-parameter one, else pass null/default to the 1-parameter one.
        static bool Deliver(object target, string name, object value)
        {
            MethodInfo zero = null, fits = null, any = null;
            foreach (var m in Find(target.GetType(), name))
            {
                var ps = m.GetParameters();
                if (ps.Length == 0) zero ??= m;
                else
                {
                    any ??= m;
                    if (value is not null && ps[0].ParameterType.IsInstanceOfType(value)) fits ??= m;
                }
            }
            if (fits is not null) { Invoke(target, fits, new[] { value }); return true; }
            if (zero is not null) { Invoke(target, zero, null); return true; }
            if (any is null) return false;
            Type pt = any.GetParameters()[0].ParameterType;
            object arg;
            if (value is null) arg = DefaultOf(pt);
            else
            {
                try { arg = Convert.ChangeType(value, pt); }
                catch (Exception) { Debug.LogError("Failed to call function " + name + " of class " + target.GetType().Name + ": argument of type " + value.GetType().Name + " does not fit."); return true; }
            }
            Invoke(target, any, new[] { arg });
            return true;
        }

        internal static void Send(IList<GameObject> targets, string name, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var go in targets)
            {
                if (go.m_destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.m_components.ToArray())
                    if (c is MonoBehaviour mb && !mb.m_destroyed && Deliver(mb, name, value)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }
    }
}

// Part of the stand-in for the Unity engine: Engine, the loop that Unity's player runs (not Unity API; for the host,
// the tests and the SDK stand-ins). Messages, coroutines, Invoke, destruction, clicks and input live here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class GuiItem
    {
        public string Kind;
        public string Text;
        public Color Color;
        public override string ToString() { return Kind + " \"" + Text + "\""; }
    }

    public class LogEntry
    {
        public LogType Type;
        public string Message;
        public override string ToString() { return Type + ": " + Message; }
    }

    public static class Engine
    {
        public static float StepSeconds = 1f / 60f;
        public static int FrameCount;
        public static bool QuitRequested;
        public static readonly List<GuiItem> Gui = new List<GuiItem>();
        public static readonly List<string> OpenedUrls = new List<string>();
        public static readonly List<LogEntry> Logs = new List<LogEntry>();
        public static Func<string, bool> HasLevel;
        public static Action<string> LevelLoader;
        public static string PersistentDataPath = Environment.GetEnvironmentVariable("UNITY_DATA_PATH") is string p && p.Length > 0
            ? p : Path.Combine(Directory.GetCurrentDirectory(), ".userdata");

        internal static string PressedGuiText;
        internal static int PressedGuiIndex, PressedGuiSeen;
        internal static readonly List<Task> PendingRequests = new List<Task>();
        internal static double Now;                 // Time.time
        internal static float Delta = 1f / 60f;     // Time.deltaTime
        /// <summary>
        /// Screen.width and Screen.height read these, 720 by 1280 until SetScreen changes them,
        /// unlike Unity, which reports the real display size.
        /// </summary>
        internal static int ScreenWidth = 720, ScreenHeight = 1280;
        internal static Application.LogCallback LogHandler;

        static readonly List<GameObject> objects = new List<GameObject>();   // scene objects, creation order
        static readonly List<Component> all = new List<Component>();         // their components, creation order
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string name, double due, int frame)> invokes = new List<(MonoBehaviour, string, double, int)>();
        static readonly List<(double due, int frame, Action action)> later = new List<(double, int, Action)>();
        static readonly List<(Object obj, double due)> doomed = new List<(Object, double)>();
        static readonly List<GameObject> clicks = new List<GameObject>();
        static readonly HashSet<int> nextMouse = new HashSet<int>(), mouse = new HashSet<int>();
        static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
        static string nextGui, pendingLevel;
        static int nextGuiIndex;
        static long stamp;
        static bool inLogHandler;

        // ---- public API ----

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

        public static void Frame()
        {
            FrameCount++;
            // Time.deltaTime is always StepSeconds here, so game time moves by a fixed step each
            // frame, unlike Unity, where deltaTime follows the real duration of the frame.
            Delta = StepSeconds;
            Now += StepSeconds;
            foreach (var c in all.ToArray()) if (c is AudioSource a && !a.destroyed && a.onEnabled) a.Advance(Delta);

            if (PendingRequests.Count > 0)
            {
                var tasks = PendingRequests.ToArray();
                PendingRequests.Clear();
                // The frame blocks for up to 10 seconds on queued requests and drops their
                // exceptions, so they settle at frame boundaries, unlike Unity, where web requests
                // finish in the background without holding up a frame.
                try { Task.WaitAll(tasks, 10000); } catch (Exception) { }
            }

            mouse.UnionWith(nextMouse); nextMouse.Clear();
            keys.UnionWith(nextKeys); nextKeys.Clear();
            PressedGuiText = nextGui; PressedGuiIndex = nextGuiIndex; PressedGuiSeen = 0; nextGui = null;

            var clicked = clicks.ToArray();
            clicks.Clear();
            foreach (var go in clicked) Deliver(go);

            for (int i = 0; i < all.Count; i++)
                if (all[i] is Behaviour b && !b.started && b.onEnabled && !b.destroyed)
                {
                    b.started = true;
                    if (Send(b, "Start") is IEnumerator routine && b is MonoBehaviour mb) StartCoroutine(mb, routine);
                }

            for (int i = 0; i < all.Count; i++)
                if (all[i] is Behaviour b && b.started && b.onEnabled && !b.destroyed) Send(b, "Update");

            for (int i = 0; i < coroutines.Count; i++)
            {
                var co = coroutines[i];
                if (co.done) continue;
                if (!Alive(co)) { co.done = true; continue; }
                bool ready;
                switch (co.wait)
                {
                    case Coroutine.NextFrame: ready = co.waitFrame < FrameCount; break;
                    case Coroutine.Seconds: ready = co.waitFrame < FrameCount && Now >= co.until - 1e-6; break;
                    case Coroutine.Child: ready = co.child.done; break;
                    case Coroutine.Poll: ready = co.waitFrame < FrameCount && IsDone(co.poll); break;
                    default: ready = false; break;
                }
                if (ready) Step(co);
            }

            for (int i = 0; i < invokes.Count; i++)
            {
                var inv = invokes[i];
                if (inv.owner == null) { invokes.RemoveAt(i--); continue; }
                if (inv.frame >= FrameCount || Now < inv.due - 1e-6) continue;
                invokes.RemoveAt(i--);
                var m = FindMethod(inv.owner.GetType(), inv.name, null, false);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.name + " couldn't be called.");
                else Call(inv.owner, m, null);
            }
            for (int i = 0; i < later.Count; i++)
            {
                var l = later[i];
                if (l.frame >= FrameCount || Now < l.due - 1e-6) continue;
                later.RemoveAt(i--);
                try { l.action(); } catch (Exception e) { Debug.LogException(e); }
            }

            for (int i = 0; i < all.Count; i++)
                if (all[i] is Camera cam && cam.onEnabled && !cam.destroyed)
                {
                    // OnPreRender and OnPostRender are sent back to back with nothing drawn
                    // between them, unlike Unity, which renders the camera's view between the two
                    // messages.
                    SendAll(cam.gameObject, "OnPreRender");
                    SendAll(cam.gameObject, "OnPostRender");
                }

            Gui.Clear();
            for (int i = 0; i < all.Count; i++)
                if (all[i] is Behaviour b && b.started && b.onEnabled && !b.destroyed) Send(b, "OnGUI");

            long phase = ++stamp;
            for (int i = 0; i < coroutines.Count; i++)
            {
                var co = coroutines[i];
                if (co.done || co.wait != Coroutine.EndOfFrame || co.stamp >= phase) continue;
                if (!Alive(co)) { co.done = true; continue; }
                Step(co);
            }

            for (int i = 0; i < doomed.Count; i++)
                if (doomed[i].due <= Now + 1e-6) { var o = doomed[i].obj; doomed.RemoveAt(i--); DestroyNow(o); }

            Compact();
            mouse.Clear(); keys.Clear(); PressedGuiText = null;

            if (pendingLevel != null)
            {
                var level = pendingLevel;
                pendingLevel = null;
                Reset();
                if (LevelLoader != null) LevelLoader(level);
            }
        }

        public static void Reset()
        {
            foreach (var g in objects.ToArray())
                if (!g.destroyed && !g.asset && g.transform.parentT == null) DestroyNow(g);
            coroutines.Clear(); invokes.Clear(); later.Clear(); doomed.Clear(); clicks.Clear();
            nextMouse.Clear(); mouse.Clear(); nextKeys.Clear(); keys.Clear();
            nextGui = null; PressedGuiText = null; pendingLevel = null;
            Gui.Clear();
            PendingRequests.Clear();
            Compact();
        }

        public static void Quit()
        {
            foreach (var c in all.ToArray())
                if (c is Behaviour b && b.awoken && !b.destroyed && b.gameObject.live) Send(b, "OnApplicationQuit");
            PlayerPrefs.Save();
            QuitRequested = true;
        }

        public static void PressMouse(int button) { nextMouse.Add(button); }
        public static void PressKey(KeyCode key) { nextKeys.Add(key); }
        // The nth button drawn with this text (compared trimmed) in the next frame's OnGUI.
        public static void PressGui(string text, int nth = 1) { nextGui = text.Trim(); nextGuiIndex = nth; }

        public static bool Click(GameObject go)
        {
            if (go == null || go.asset || !go.activeInHierarchy) return false;
            for (var t = go.transform; t != null; t = t.parentT)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g != null && !g.blocksRaycasts) return false;
            }
            if (ClickTarget(go) == null) return false;
            clicks.Add(go);
            return true;
        }

        public static void Later(float seconds, Action action) { later.Add((Now + seconds, FrameCount, action)); }

        public static void SetScreen(int width, int height) { ScreenWidth = width; ScreenHeight = height; }

        public static GameObject Prefab(string name) { return new GameObject(name, typeof(Transform), true, false); }

        public static IEnumerable<GameObject> SceneObjects
        {
            get
            {
                var l = new List<GameObject>();
                foreach (var g in objects) if (!g.destroyed && !g.asset) l.Add(g);
                return l;
            }
        }

        // ---- registration and activation ----

        internal static void Register(GameObject g)
        {
            if (g.asset) return;
            objects.Add(g);
            foreach (var c in g.comps) all.Add(c);
        }
        internal static void Register(Component c) { if (!c.gameObject.asset) all.Add(c); }
        internal static void ReplaceComponent(Component old, Component n)
        {
            int i = all.IndexOf(old);
            if (i >= 0) all[i] = n;
        }

        // Applies activation changes to a subtree: Awake (once) and OnEnable when an object becomes active in the
        // hierarchy, OnDisable (and its coroutines stop) when it stops being so.
        internal static void Refresh(GameObject root)
        {
            bool now = !root.destroyed && !root.dying && !root.asset && root.activeInHierarchy;
            if (now != root.live)
            {
                root.live = now;
                foreach (var c in root.comps.ToArray())
                {
                    if (!(c is Behaviour b)) continue;
                    if (now) Activate(b);
                    else { Disable(b); if (b is MonoBehaviour mb) StopCoroutines(mb); }
                }
            }
            foreach (var child in root.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void Activate(Behaviour b)
        {
            if (b.destroyed || !b.gameObject.live) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && !b.onEnabled && !b.destroyed && b.gameObject.live) { b.onEnabled = true; Send(b, "OnEnable"); }
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.onEnabled) return;
            b.onEnabled = false;
            Send(b, "OnDisable");
        }

        internal static void MakeAsset(GameObject root)
        {
            root.Descend(g => g.asset = true, true);   // dropped from the lists by the next Compact
        }

        static void Compact()
        {
            objects.RemoveAll(g => g.destroyed || g.asset);
            all.RemoveAll(c => c.destroyed || c.gameObject == null || c.gameObject.asset);
            coroutines.RemoveAll(c => c.done);
        }

        internal static IEnumerable<Object> FindAll(Type type)
        {
            if (typeof(GameObject).IsAssignableFrom(type))
            {
                foreach (var g in objects.ToArray())
                    if (!g.destroyed && !g.asset && !g.dying && g.activeInHierarchy) yield return g;
                yield break;
            }
            foreach (var c in all.ToArray())
                if (!c.destroyed && type.IsInstanceOfType(c) && !c.gameObject.asset && !c.gameObject.dying && c.gameObject.activeInHierarchy)
                    yield return c;
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj, float t)
        {
            foreach (var d in doomed) if (ReferenceEquals(d.obj, obj)) return;
            doomed.Add((obj, Now + Math.Max(0f, t)));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.dying) return;
                var tree = new List<GameObject>();
                go.Descend(tree.Add, true);
                foreach (var g in tree) g.dying = true;
                foreach (var g in tree)
                    foreach (var c in g.comps.ToArray())
                        if (c is Behaviour b) { Disable(b); if (b is MonoBehaviour mb) StopCoroutines(mb); }
                foreach (var g in tree)
                {
                    g.live = false;
                    foreach (var c in g.comps.ToArray())
                        if (c is Behaviour b && b.awoken && !b.destroyed) Send(b, "OnDestroy");
                }
                if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
                foreach (var g in tree)
                {
                    foreach (var c in g.comps) c.destroyed = true;
                    g.destroyed = true;
                }
            }
            else if (obj is Transform t)
            {
                Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b)
                {
                    Disable(b);
                    if (b is MonoBehaviour mb) StopCoroutines(mb);
                    if (b.awoken) Send(b, "OnDestroy");
                }
                c.gameObject.comps.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        // A parameterless method of that name on the class or a base class, any access.
        internal static object Send(Component target, string message)
        {
            var key = (target.GetType(), message);
            if (!messages.TryGetValue(key, out var m))
            {
                for (var t = target.GetType(); t != null && m == null; t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[key] = m;
            }
            return m == null ? null : Call(target, m, null);
        }

        static void SendAll(GameObject go, string message)
        {
            foreach (var c in go.comps.ToArray())
                if (c is Behaviour b && b.awoken && !b.destroyed) Send(b, message);
        }

        // Exceptions are logged (LogType.Exception) and the loop goes on, as in Unity.
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }

        // A method by name, with no parameter or one parameter that accepts value (when allowOneArg).
        internal static MethodInfo FindMethod(Type type, string name, object value, bool allowOneArg)
        {
            for (var t = type; t != null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0) return m;
                    if (ps.Length == 1 && (allowOneArg || value != null) &&
                        (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) return m;
                }
            return null;
        }

        // ---- clicks ----

        static GameObject ClickTarget(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parentT)
                foreach (var c in t.gameObject.comps)
                    if (c is IPointerClickHandler && !c.destroyed) return t.gameObject;
            return null;
        }

        static void Deliver(GameObject go)
        {
            if (go == null || go.asset || !go.activeInHierarchy) return;
            var target = ClickTarget(go);
            if (target == null) return;
            foreach (var c in target.comps.ToArray())
                if (c is IPointerClickHandler h && !c.destroyed && (!(c is Behaviour b) || b.onEnabled))
                {
                    // Each handler gets a new PointerEventData with no fields set, unlike Unity's
                    // event system, which fills in the pointer position, button and press details
                    // of the click.
                    try { h.OnPointerClick(new PointerEventData()); }
                    catch (Exception e) { Debug.LogException(e); }
                }
        }

        // ---- coroutines and Invoke ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) { Debug.LogError("Coroutine couldn't be started!"); return null; }
            if (owner == null || !owner.gameObject.live)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + (owner == null ? "" : owner.name) + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines) if (ReferenceEquals(co.owner, owner)) co.done = true;
        }

        static bool Alive(Coroutine co) { return co.owner != null && co.owner.gameObject.live; }

        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more || co.done)
            {
                co.done = true;
                foreach (var parent in coroutines.ToArray())   // a coroutine waiting for this one goes on at once
                    if (!parent.done && parent.wait == Coroutine.Child && ReferenceEquals(parent.child, co) && Alive(parent)) Step(parent);
                return;
            }
            object y = co.routine.Current;
            co.waitFrame = FrameCount;
            co.child = null; co.poll = null;
            if (y is WaitForSeconds w) { co.wait = Coroutine.Seconds; co.until = Now + w.seconds; }
            else if (y is WaitForEndOfFrame) { co.wait = Coroutine.EndOfFrame; co.stamp = ++stamp; }
            else if (y is Coroutine c) { co.wait = Coroutine.Child; co.child = c; }
            else if (y != null && (y is IDoneYield || DoneProperty(y.GetType()) != null)) { co.wait = Coroutine.Poll; co.poll = y; }
            else if (y is IEnumerator e)
            {
                var child = StartCoroutine(co.owner, e);
                if (child == null) co.wait = Coroutine.NextFrame;
                else { co.wait = Coroutine.Child; co.child = child; }
            }
            else co.wait = Coroutine.NextFrame;
        }

        static readonly Dictionary<Type, PropertyInfo> doneProps = new Dictionary<Type, PropertyInfo>();
        static PropertyInfo DoneProperty(Type t)
        {
            if (!doneProps.TryGetValue(t, out var p))
            {
                p = t.GetProperty("isDone", BindingFlags.Instance | BindingFlags.Public);
                if (p != null && p.PropertyType != typeof(bool)) p = null;
                doneProps[t] = p;
            }
            return p;
        }
        static bool IsDone(object y)
        {
            if (y is IDoneYield d) return d.IsDoneForCoroutine;
            try { return (bool)DoneProperty(y.GetType()).GetValue(y); }
            catch (Exception) { return true; }
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float time) { invokes.Add((owner, name, Now + time, FrameCount)); }

        // ---- input, logs, level loading ----

        internal static bool MouseDown(int button) { return mouse.Contains(button); }
        internal static bool KeyDown(KeyCode key) { return keys.Contains(key); }

        internal static void Log(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            Logs.Add(new LogEntry { Type = type, Message = text });
            var handler = LogHandler;
            if (handler == null || inLogHandler) return;
            inLogHandler = true;
            try { handler(text, stackTrace ?? "", type); }
            catch (Exception) { }
            finally { inLogHandler = false; }
        }

        internal static void LoadLevel(string name)
        {
            if (HasLevel == null || !HasLevel(name))
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            pendingLevel = name;
        }
    }
}

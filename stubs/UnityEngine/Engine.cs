// Stand-in for Unity 4's player loop: scenes registered by the host, LoadLevel, the frame
// (FixedUpdate per 0.02 s of scaled time, Start, Update, coroutines, Invoke timers, animation,
// OnGUI, delayed Destroy, a pending LoadLevel), messages called by reflection, and the output
// lines the host prints. Also Time, Input, Application, Debug and the coroutine types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal bool done;
        internal Coroutine waitFor;
        internal float wakeTime;
        internal int lastFrame;
    }

    internal static class Engine
    {
        internal static TextWriter Output = Console.Out;
        internal static readonly List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>>();
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> Invokes = new List<Invocation>();
        internal static readonly List<KeyValuePair<Object, float>> DestroyQueue = new List<KeyValuePair<Object, float>>();
        internal static bool Building, QuitRequested;
        internal static int FrameCount;
        internal static string LoadedLevelName = "";
        internal static object PendingLoad;
        internal static float FixedAccumulator;

        internal sealed class Invocation { public MonoBehaviour target; public string method; public float time, repeat; }

        internal static void Print(string line) { Output.WriteLine(line); }

        internal static void Register(GameObject go) { Objects.Add(go); }
        internal static IEnumerable<GameObject> SceneObjects() { return Objects.Where(g => !g.destroyed && !g.prefab).ToArray(); }

        static IEnumerable<MonoBehaviour> Behaviours(bool activeOnly = true)
        {
            return SceneObjects().Where(g => !activeOnly || g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
        }

        // ---- messages -------------------------------------------------------------------
        static readonly Dictionary<Tuple<Type, string>, MethodInfo[]> MethodCache = new Dictionary<Tuple<Type, string>, MethodInfo[]>();

        static MethodInfo[] Methods(Type type, string name)
        {
            var key = Tuple.Create(type, name);
            MethodInfo[] found;
            if (MethodCache.TryGetValue(key, out found)) return found;
            var list = new List<MethodInfo>();
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition
                        && !list.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
                        list.Add(m);
            return MethodCache[key] = list.ToArray();
        }

        // Calls the method of that name with the argument (or none) and runs an IEnumerator it
        // returns as a coroutine; false when the behaviour has no such method.
        internal static bool Call(MonoBehaviour target, string name, object arg, bool hasArg)
        {
            var methods = Methods(target.GetType(), name);
            if (methods.Length == 0) return false;
            var method = methods.FirstOrDefault(m => m.GetParameters().Length == (hasArg ? 1 : 0)) ?? methods[0];
            object[] args = null;
            if (method.GetParameters().Length == 1)
            {
                var pt = method.GetParameters()[0].ParameterType;
                if (arg != null && !pt.IsInstanceOfType(arg) && arg is IConvertible && typeof(IConvertible).IsAssignableFrom(pt))
                    arg = Convert.ChangeType(arg, pt, System.Globalization.CultureInfo.InvariantCulture);
                args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
            }
            object result = Guard(() => method.Invoke(target, args));
            if (result is IEnumerator) StartCoroutine(target, (IEnumerator)result);
            return true;
        }

        internal static object Guard(Func<object> action)
        {
            try { return action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Print("exception: " + e.GetType().Name + ": " + e.Message);
                return null;
            }
        }

        // Trigger, collision and visibility messages reach every script of an active object.
        internal static void Message(GameObject go, string name, object arg)
        {
            if (go == null || !go.activeInHierarchy) return;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
                if (!mb.destroyed) Call(mb, name, arg, arg != null);
        }

        // ---- life cycle -----------------------------------------------------------------
        static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null, false); }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable", null, false);
        }

        internal static void Added(Component c)
        {
            if (!Building && c is MonoBehaviour && c.gameObject.activeInHierarchy) Wake((MonoBehaviour)c);
        }

        internal static void Instantiated(GameObject go)
        {
            if (Building) return;
            foreach (var mb in go.transform.GetComponentsInChildren(typeof(MonoBehaviour), false)) Wake((MonoBehaviour)mb);
        }

        internal static void ActivityChanged(GameObject go, List<Component> before)
        {
            if (go.prefab || Building) return;
            var now = go.transform.GetComponentsInChildren(typeof(Component), true).Where(c => c.gameObject.activeInHierarchy).ToList();
            foreach (var mb in before.Except(now).OfType<MonoBehaviour>())
            {
                if (mb.enabled && mb.awoken) Call(mb, "OnDisable", null, false);
                StopCoroutines(mb);
            }
            foreach (var mb in now.Except(before).OfType<MonoBehaviour>()) Wake(mb);
        }

        internal static void ScheduleDestroy(Object obj, float delay) { DestroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                // Scripts get OnDisable here but never OnDestroy. Unity also sends OnDestroy to
                // each awoken script of a destroyed object.
                var parts = go.transform.GetComponentsInChildren(typeof(Component), true);
                foreach (var mb in parts.OfType<MonoBehaviour>())
                    if (mb.gameObject.activeInHierarchy && mb.enabled && mb.awoken) Call(mb, "OnDisable", null, false);
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                foreach (var c in parts) { Forget(c); c.destroyed = true; c.gameObject.destroyed = true; }
                Objects.RemoveAll(g => g.destroyed);
                return;
            }
            var component = obj as Component;
            // Destroying a Transform here takes its whole GameObject with it. Unity refuses to
            // destroy a Transform component and logs an error instead.
            if (component is Transform) { DestroyNow(component.gameObject); return; }
            if (component != null)
            {
                var mb = component as MonoBehaviour;
                if (mb != null && mb.gameObject.activeInHierarchy && mb.enabled && mb.awoken) Call(mb, "OnDisable", null, false);
                Forget(component);
                component.gameObject.components.Remove(component);
            }
            obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null) return;
            StopCoroutines(mb);
            CancelInvoke(mb, null);
        }

        // ---- coroutines and Invoke ------------------------------------------------------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { routine = routine, owner = owner };
            Coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            co.lastFrame = FrameCount;
            co.waitFor = null;
            bool more = false;
            Guard(() => more = co.routine.MoveNext());
            if (!more) { co.done = true; Coroutines.Remove(co); return; }
            var current = co.routine.Current;
            if (current is WaitForSeconds) co.wakeTime = Time.time + ((WaitForSeconds)current).seconds;
            else if (current is Coroutine) co.waitFor = (Coroutine)current;
            else co.wakeTime = Time.time;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in Coroutines.Where(c => c.owner == (object)owner).ToArray()) { co.done = true; Coroutines.Remove(co); }
        }

        internal static void Invoke(MonoBehaviour target, string method, float delay, float repeat)
        {
            Invokes.Add(new Invocation { target = target, method = method, time = Time.time + delay, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour target, string method)
        {
            Invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method));
        }

        // ---- scenes ---------------------------------------------------------------------
        internal static void LoadLevel(object level)
        {
            int index = level is int ? (int)level : Scenes.FindIndex(s => string.Equals(s.Key, (string)level, StringComparison.OrdinalIgnoreCase));
            if (index < 0 || index >= Scenes.Count)
            {
                Print("error: Level '" + level + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (var go in SceneObjects().Where(g => g.transform.parentTransform == null && !g.keptOnLoad && (g.hideFlags & HideFlags.DontSave) == 0).ToArray())
                DestroyNow(go);
            AudioController.Reset(); // each scene holds its own AudioController
            var existing = new HashSet<GameObject>(Objects);
            Building = true;
            try { Scenes[index].Value(); }
            finally { Building = false; }
            LoadedLevelName = Scenes[index].Key;
            foreach (var go in Objects.Where(g => !existing.Contains(g) && !g.prefab && !g.destroyed).ToArray())
                foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray()) Wake(mb);
            Print("loaded: " + LoadedLevelName);
            foreach (var mb in Behaviours()) if (!mb.destroyed) Call(mb, "OnLevelWasLoaded", index, true);
        }

        // ---- the frame ------------------------------------------------------------------
        internal static void Frame()
        {
            FrameCount++;
            Time.BeginFrame();
            Input.BeginFrame();
            foreach (var mb in Behaviours()) StartOnce(mb);
            FixedAccumulator += Time.deltaTime;
            while (FixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
            {
                FixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                Time.inFixedUpdate = true;
                try { foreach (var mb in Behaviours()) if (Runs(mb) && mb.started) Call(mb, "FixedUpdate", null, false); }
                finally { Time.inFixedUpdate = false; }
            }
            foreach (var mb in Behaviours()) if (Runs(mb) && mb.started) Call(mb, "Update", null, false);
            foreach (var co in Coroutines.ToArray())
            {
                if (co.done || co.lastFrame == FrameCount) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) continue;
                if (co.waitFor != null ? co.waitFor.done : Time.time >= co.wakeTime) Step(co);
            }
            foreach (var inv in Invokes.ToArray())
            {
                if (!Invokes.Contains(inv) || Time.time < inv.time) continue;
                if (inv.target.destroyed) { Invokes.Remove(inv); continue; }
                if (inv.repeat >= 0) inv.time += Math.Max(inv.repeat, 0.0001f); else Invokes.Remove(inv);
                Call(inv.target, inv.method, null, false);
            }
            foreach (var ticking in SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<ITicking>()).ToArray())
                if (!((Component)ticking).destroyed) ticking.Tick(Time.deltaTime);
            GUI.BeginPass();
            // OnGUI runs once a frame here. Unity calls it several times a frame, once per GUI
            // event such as layout and repaint.
            foreach (var mb in Behaviours()) if (Runs(mb) && mb.started) Call(mb, "OnGUI", null, false);
            GUI.EndPass();
            foreach (var pair in DestroyQueue.ToArray())
                if (pair.Value <= Time.time) { DestroyQueue.Remove(pair); DestroyNow(pair.Key); }
            Input.EndFrame();
            if (PendingLoad != null) { var level = PendingLoad; PendingLoad = null; LoadLevel(level); }
        }

        // An object's scripts that have not started yet start now.
        internal static void StartPending(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray()) StartOnce(mb);
        }

        static void StartOnce(MonoBehaviour mb)
        {
            if (Runs(mb) && !mb.started) { mb.started = true; Call(mb, "Start", null, false); }
        }

        static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }
    }

    public static class Time
    {
        internal static float scaledTime, unscaledTime, frameDelta;
        internal static bool inFixedUpdate;
        public static float timeScale = 1f;
        /// <summary>
        /// Every frame lasts exactly a sixtieth of a second here, where Unity's frame length
        /// follows the real frame rate. So deltaTime is always FrameLength times timeScale, for
        /// example 1/120 s at a timeScale of 0.5.
        /// </summary>
        public const float FrameLength = 1f / 60f;
        public static float time { get { return inFixedUpdate ? fixedTime : scaledTime; } }
        public static float deltaTime { get { return inFixedUpdate ? fixedDeltaTime : frameDelta; } }
        public static float fixedDeltaTime = 0.02f;
        public static float fixedTime { get; internal set; }
        /// <summary>
        /// This advances only by FrameLength at each frame, not with the wall clock as in Unity.
        /// Frames stepped by the host therefore take no real time.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        internal static void BeginFrame()
        {
            unscaledTime += FrameLength;
            frameDelta = FrameLength * timeScale;
            scaledTime += frameDelta;
        }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl,
        Mouse0 = 323, Mouse1, Mouse2,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3,
        Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4,
        Joystick1Button5, Joystick1Button6, Joystick1Button7
    }

    // Buttons, keys and axes as the host sets them: a press is down for one frame.
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static readonly HashSet<string> down = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static readonly List<KeyValuePair<string, bool>> queued = new List<KeyValuePair<string, bool>>();
        static readonly List<string> releaseAfter = new List<string>();
        internal static readonly Dictionary<string, float> Axes = new Dictionary<string, float>(StringComparer.OrdinalIgnoreCase);
        internal static readonly List<string> Joysticks = new List<string>();

        internal static void Queue(string name, bool pressed) { queued.Add(new KeyValuePair<string, bool>(name, pressed)); }
        internal static void Press(string name) { Queue(name, true); releaseAfter.Add(name); }
        internal static void Reset() { held.Clear(); down.Clear(); queued.Clear(); releaseAfter.Clear(); Axes.Clear(); Joysticks.Clear(); }

        internal static void BeginFrame()
        {
            down.Clear();
            foreach (var e in queued)
            {
                if (e.Value) { if (held.Add(e.Key)) down.Add(e.Key); }
                else held.Remove(e.Key);
            }
            queued.Clear();
        }
        internal static void EndFrame()
        {
            foreach (var name in releaseAfter) Queue(name, false);
            releaseAfter.Clear();
        }

        /// <summary>
        /// Any name counts as a button, key or axis here. Unity throws for a button or axis name
        /// not set up in the Input Manager, and for an unknown key name.
        /// </summary>
        public static bool GetButton(string name) { return held.Contains(name); }
        public static bool GetButtonDown(string name) { return down.Contains(name); }
        public static bool GetKeyDown(string name) { return down.Contains(name); }
        /// <summary>
        /// The value the host set is returned at once, with no smoothing, so GetAxisRaw matches
        /// GetAxis. In Unity, GetAxis eases keyboard input toward its target.
        /// </summary>
        public static float GetAxis(string name) { float v; return Axes.TryGetValue(name, out v) ? v : 0f; }
        public static float GetAxisRaw(string name) { return GetAxis(name); }
        public static string[] GetJoystickNames() { return Joysticks.ToArray(); }
    }

    public static class Application
    {
        public static void LoadLevel(string name) { Engine.PendingLoad = name; }
        public static void LoadLevel(int index) { Engine.PendingLoad = index; }
        /// <summary>
        /// Quit only sets a flag and prints once. Scripts keep running in the current frame, and
        /// Host.Step stops stepping afterwards.
        /// </summary>
        public static void Quit() { if (!Engine.QuitRequested) Engine.Print("quit"); Engine.QuitRequested = true; }
        /// <summary>
        /// No browser is opened; the URL is only printed.
        /// </summary>
        public static void OpenURL(string url) { Engine.Print("open: " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print("log: " + (message == null ? "Null" : Convert.ToString(message, System.Globalization.CultureInfo.InvariantCulture))); }
    }
}

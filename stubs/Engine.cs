// Stand-in for the Unity engine's player loop, not a Unity API: Engine.Step runs one frame of
// lifecycle calls, physics, coroutines, Invoke timers, IK and delayed destroys, and scenes are the
// host's build actions. Time, Input, PlayerPrefs, Debug, Application, SceneManager, Screen, Random
// and RenderSettings stand in for Unity's classes of those names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Timer> timers = new List<Timer>();
        static readonly List<(Object target, double at)> destroys = new List<(Object, double)>();
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();
        static string sceneToLoad;
        static AsyncOperation loading;
        internal static int frame;

        internal class Timer
        {
            public MonoBehaviour owner;
            public string method;
            public double at;
            public float rate;
        }

        /// <summary>The host's scene list; the order of the calls is the build index.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        public static void Run(float seconds, float dt = 0.02f)
        {
            double end = Time.unscaledNow + seconds - dt / 2;
            while (Time.unscaledNow < end) Step(dt);
        }

        public static void Step(float dt = 0.02f)
        {
            frame++;
            Input.BeginFrame();
            Time.unscaledDeltaTime = dt;
            Time.unscaledNow += dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.now += Time.deltaTime;
            WakePending();
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs exactly once per step with the frame's delta, unlike Unity,
                // which runs it on a fixed timestep that may fire zero or several times in a
                // frame. Here it, body movement and triggers are all skipped while the time scale
                // is 0.
                CallAll("FixedUpdate");
                // Bodies only move by their velocity; no forces or collisions are simulated,
                // unlike Unity's physics.
                foreach (var body in Live<Rigidbody>()) body.transform.position += body.velocity * Time.deltaTime;
                TriggerPass();
            }
            CallAll("Update");
            foreach (var co in coroutines.ToArray())
                if (!co.stopped && frame > co.waitFrame && co.Ready()) Advance(co);
            RunTimers();
            foreach (var animator in Live<Animator>()) if (animator.enabled) animator.ApplyIK();
            CallAll("LateUpdate");
            foreach (var d in destroys.ToArray())
                if (d.at <= Time.now) { destroys.Remove(d); DestroyNow(d.target); }
            if (sceneToLoad != null) LoadNow();
        }

        public static void Reset()
        {
            DestroyAll();
            scenes.Clear();
            sceneToLoad = null;
            Application.loadedLevel = -1;
            Application.loadedLevelName = "";
            Time.now = Time.unscaledNow = 0;
            Time.deltaTime = Time.unscaledDeltaTime = 0;
            Time.timeScale = 1;
            Input.Clear();
        }

        internal static T[] Live<T>() => components.OfType<T>().Where(c => (c as Component).gameObject.activeInHierarchy).ToArray();

        static MonoBehaviour[] Behaviours() => Live<MonoBehaviour>();

        static void WakePending()
        {
            for (bool again = true; again;)
            {
                again = false;
                foreach (var b in Behaviours())
                {
                    if (b.awoken || b.destroyed) continue;
                    again = b.awoken = true;
                    Call(b, "Awake");
                    if (b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
                }
                foreach (var b in Behaviours())
                {
                    if (!b.awoken || b.started || !b.enabled || b.destroyed) continue;
                    again = b.started = true;
                    if (Call(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
                }
            }
        }

        static void CallAll(string method)
        {
            foreach (var b in Behaviours())
                if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, method);
        }

        internal static MethodInfo Find(Type type, string name, int argumentCount)
        {
            var key = (type, name, argumentCount);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argumentCount);
                methods[key] = method;
            }
            return method;
        }

        /// <summary>Calls a method found by name (private too) with as many arguments as given.</summary>
        internal static object Call(MonoBehaviour target, string name, params object[] args) =>
            Find(target.GetType(), name, args.Length)?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);

        internal static void Send(GameObject target, string method, object arg)
        {
            foreach (var b in target.components.OfType<MonoBehaviour>().ToArray())
                if (!b.destroyed) Call(b, method, arg);
        }

        static void TriggerPass()
        {
            var live = Live<Collider>().Where(c => c.enabled).ToArray();
            var byId = live.ToDictionary(c => c.id);
            var now = new HashSet<(int, int)>();
            var enters = new List<(Collider, Collider)>();
            for (int i = 0; i < live.Length; i++)
                for (int j = i + 1; j < live.Length; j++)
                {
                    Collider a = live[i], b = live[j];
                    // Any two enabled colliders on different objects pair up if either is a
                    // trigger. Unity also needs a Rigidbody on one of the two, and this loop never
                    // sends OnTriggerStay.
                    if (ReferenceEquals(a.gameObject, b.gameObject) || !(a.isTrigger || b.isTrigger) || !a.Overlaps(b)) continue;
                    var key = (Math.Min(a.id, b.id), Math.Max(a.id, b.id));
                    now.Add(key);
                    if (!touching.Contains(key)) enters.Add((a, b));
                }
            var exits = touching.Where(k => !now.Contains(k) && byId.ContainsKey(k.Item1) && byId.ContainsKey(k.Item2))
                .Select(k => (byId[k.Item1], byId[k.Item2])).ToList();
            touching = now;
            foreach (var (a, b) in enters) Pair("OnTriggerEnter", a, b);
            foreach (var (a, b) in exits) Pair("OnTriggerExit", a, b);
        }

        static void Pair(string method, Collider a, Collider b)
        {
            if (a && b) Send(a.gameObject, method, b);
            if (a && b) Send(b.gameObject, method, a);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                // Unity reports this as an error; here it is an ordinary console line, and the
                // caller gets null as in Unity.
                Debug.Log("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            bool more = co.routine.MoveNext();
            if (co.stopped) return;
            if (!more)
            {
                co.done = true;
                coroutines.Remove(co);
                return;
            }
            co.wait = co.routine.Current;
            co.waitFrame = frame;
            if (co.wait is WaitForSeconds w) co.resumeAt = Time.now + w.seconds;
            if (co.wait is WaitForSecondsRealtime r) co.resumeAt = Time.unscaledNow + r.seconds;
        }

        internal static void Stop(Coroutine co)
        {
            co.stopped = true;
            coroutines.Remove(co);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var co in coroutines.ToArray()) if (ReferenceEquals(co.owner, owner)) Stop(co);
        }

        static void RunTimers()
        {
            if (Time.timeScale <= 0) return;
            for (var timer = Due(); timer != null; timer = Due())
            {
                if (timer.rate > 0) timer.at += timer.rate;
                else timers.Remove(timer);
                Call(timer.owner, timer.method);
            }
        }

        static Timer Due() => timers.Where(t => t.at <= Time.now).OrderBy(t => t.at).FirstOrDefault();

        /// <summary>Awake on the first activation, OnEnable / OnDisable, and the end of the
        /// coroutines of an object that is deactivated, through the children it takes along.</summary>
        internal static void ActivationChanged(GameObject target, bool active)
        {
            foreach (var b in target.components.OfType<MonoBehaviour>().ToArray())
            {
                if (b.destroyed) continue;
                if (!active)
                {
                    StopAll(b);
                    if (b.awoken && b.enabled) Call(b, "OnDisable");
                    continue;
                }
                if (!b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                if (b.enabled && target.activeInHierarchy) Call(b, "OnEnable");
            }
            foreach (var child in target.transform.children.ToArray())
                if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, active);
        }

        internal static void DestroyLater(Object target, float delay)
        {
            if (target) destroys.Add((target, Time.now + delay));
        }

        internal static void DestroyNow(Object target)
        {
            if (!target) return;
            if (target is GameObject g)
            {
                foreach (var child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
                // Every behaviour hears OnDisable and OnDestroy while its siblings are still there.
                var all = g.components.ToArray();
                foreach (var b in all.OfType<MonoBehaviour>()) Retire(b);
                foreach (var c in all) Remove(c);
                g.transform.SetParentRaw(null);
                g.destroyed = true;
                objects.Remove(g);
                return;
            }
            if (target is MonoBehaviour behaviour) Retire(behaviour);
            Remove((Component)target);
        }

        static void Retire(MonoBehaviour b)
        {
            StopAll(b);
            timers.RemoveAll(t => ReferenceEquals(t.owner, b));
            if (b.awoken && b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnDisable");
            if (b.awoken) Call(b, "OnDestroy");
        }

        static void Remove(Component component)
        {
            component.destroyed = true;
            component.gameObject.components.Remove(component);
            components.Remove(component);
        }

        static void DestroyAll()
        {
            foreach (var g in objects.ToArray()) if (g.transform.parent == null) DestroyNow(g);
            coroutines.Clear();
            timers.Clear();
            destroys.Clear();
            touching.Clear();
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copy = CloneTree(original, map);
            copy.name = original.name + "(Clone)";
            if (parent) copy.transform.SetParentRaw(parent);
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object value && map.TryGetValue(value, out var mapped)) f.SetValue(c, mapped);
            return copy;
        }

        static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.SetActive(original.activeSelf);
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (var c in original.components)
            {
                if (c is Transform) continue;
                var clone = (Component)c.Copy();
                clone.gameObject = copy;
                if (clone is MonoBehaviour b) b.awoken = b.started = false;
                copy.components.Add(clone);
                components.Add(clone);
                map[c] = clone;
            }
            foreach (var child in original.transform.children)
                CloneTree(child.gameObject, map).transform.SetParentRaw(copy.transform);
            return copy;
        }

        internal static AsyncOperation RequestLoad(string name)
        {
            sceneToLoad = name;
            return loading = new AsyncOperation { progress = 0.9f };
        }

        /// <summary>
        /// An index outside the scene list loads the empty name, which clears every object and
        /// builds nothing.
        /// </summary>
        internal static void RequestLoad(int index) => RequestLoad(index >= 0 && index < scenes.Count ? scenes[index].name : "");

        static void LoadNow()
        {
            var operation = loading;
            Application.loadedLevelName = sceneToLoad;
            Application.loadedLevel = scenes.FindIndex(s => s.name == sceneToLoad);
            sceneToLoad = null;
            DestroyAll();
            operation.isDone = true;
            operation.progress = 1;
            // An unknown name still destroys everything and leaves loadedLevel at -1. Unity's
            // SceneManager.LoadScene instead logs an error and keeps the current scene. The switch
            // here happens at the end of the step that asked for it, and the operation reports 0.9
            // until then.
            if (Application.loadedLevel >= 0) scenes[Application.loadedLevel].build();
        }
    }

    public static class Time
    {
        internal static double now, unscaledNow;
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
        internal static float unscaledDeltaTime;
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode { Escape = 27, Space = 32 }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>Stand-in: holds the key down for the next frame.</summary>
        public static void Press(KeyCode key) => pressed.Add(key);
        /// <summary>Stand-in: sets what GetAxis returns.</summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool anyKeyDown => down.Count > 0;
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var value) ? value : 0;

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void Clear()
        {
            pressed.Clear();
            down.Clear();
            axes.Clear();
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        /// <summary>
        /// Values live only in memory and are lost when the process ends, unlike Unity, which
        /// stores them on disk between runs.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Draws nothing in this stub.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, Android = 11, LinuxPlayer = 13 }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; } = -1;
        public static string loadedLevelName { get; internal set; } = "";
        /// <summary>
        /// The platform follows the host's operating system, so it is never Android here.
        /// </summary>
        public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        public static void LoadLevel(int index) => Engine.RequestLoad(index);
        public static void LoadLevel(string name) => Engine.RequestLoad(name);
        public static AsyncOperation LoadLevelAsync(string levelName) => Engine.RequestLoad(levelName);
        /// <summary>
        /// The address is printed rather than opened.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public static class Screen
    {
        /// <summary>
        /// Writable here and fixed at 1920 by 1080 by default, whereas Unity's Screen.width and
        /// height are read-only and report the actual window.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => generator.Next(minInclusive, maxExclusive);
    }

    public static class RenderSettings
    {
        public static Color ambientLight { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);
    }
}

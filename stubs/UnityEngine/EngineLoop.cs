/*
 * Stand-in for Unity's player loop (UnityEngine): EngineLoop is the host's handle on it and is no
 * Unity API. It calls the scripts' messages by name in Unity's order (Awake and OnEnable as objects
 * come to life, Start before an object's first Update, Update every frame, OnDisable and OnDestroy,
 * OnApplicationPause and OnApplicationQuit on demand), steps coroutines, advances the stand-ins'
 * clocks through Ticked, destroys objects at the end of the frame and loads the scene that
 * Application.LoadLevel asked for through the host's SceneBuilder, running its Starts before any
 * input reaches it. Exceptions in a message are logged and the frame goes on, as in Unity. Time,
 * Input, Application, Debug, Screen and Resources are the static Unity classes the scripts read,
 * fed from here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>The fixed frame step, 1/30 s.</summary>
        public const float Step = 1f / 30f;

        static long serialCounter;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<Tuple<Type, string, int>, MethodInfo> methods = new Dictionary<Tuple<Type, string, int>, MethodInfo>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> toStart = new List<MonoBehaviour>();
        static int loading;
        static string pendingScene;
        internal static string pendingGuiClick;
        internal static readonly List<string> guiButtons = new List<string>();

        /// <summary>Builds the named scene; Application.LoadLevel calls it at the end of the frame.</summary>
        public static Action<string> SceneBuilder;
        /// <summary>The stand-ins' clocks (tweens, ...) advance here once a frame, after Update.</summary>
        public static event Action<float> Ticked;
        /// <summary>The folder behind Application.persistentDataPath.</summary>
        public static string PersistentDataPath;
        /// <summary>The name of the scene built last.</summary>
        public static string SceneName { get; private set; }
        /// <summary>The labels GUI.Button drew in the last frame.</summary>
        public static IList<string> GuiButtons { get { return guiButtons.ToList(); } }

        internal static long NextSerial() { return ++serialCounter; }
        internal static void Register(GameObject go) { objects.Add(go); }
        internal static void Register(MonoBehaviour b) { behaviours.Add(b); }

        /// <summary>Every live object, in creation order.</summary>
        public static List<GameObject> Objects() { return objects.Where(o => !o.destroyed).ToList(); }

        static List<MonoBehaviour> Behaviours()
        {
            behaviours.RemoveAll(b => b.destroyed);
            return behaviours.ToList();
        }

        /// <summary>Objects created between BeginLoad and EndLoad come to life together at EndLoad, as a loaded scene does.</summary>
        public static void BeginLoad() { loading++; }
        public static void EndLoad(string sceneName = null)
        {
            if (sceneName != null) SceneName = sceneName;
            if (--loading > 0) return;
            foreach (GameObject go in Objects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToList())
                        if (c is MonoBehaviour) Awaken(c);
        }

        internal static void Awaken(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null || loading > 0 || b.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                toStart.Add(b);
                Invoke(b, "Awake");
            }
            if (!b.destroyed && b.enabledFlag && b.owner.activeInHierarchy) Invoke(b, "OnEnable");
        }

        internal static void Activated(GameObject go)
        {
            if (loading > 0 || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList()) Awaken(c);
            foreach (Transform child in go.transform.children.ToList())
                if (go.activeInHierarchy && child.gameObject.activeSelfFlag) Activated(child.gameObject);
        }

        internal static void Deactivating(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.awoken && b.enabledFlag && !b.destroyed) Invoke(b, "OnDisable");
            }
            foreach (Transform child in go.transform.children.ToList()) Deactivating(child.gameObject);
        }

        internal static void EnabledChanged(MonoBehaviour b, bool value)
        {
            if (!b.awoken || loading > 0) return;
            Invoke(b, value ? "OnEnable" : "OnDisable");
        }

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = Tuple.Create(type, name, argCount);
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a message by name if the script has it; an exception is logged, not thrown.</summary>
        internal static void Invoke(MonoBehaviour b, string name, object[] args = null)
        {
            MethodInfo m = FindMethod(b.GetType(), name, args == null ? 0 : args.Length);
            if (m == null) return;
            try { m.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        /// <summary>Runs one frame of Step seconds.</summary>
        public static void Frame()
        {
            Time.deltaTime = Step;
            Time.time += Step;
            Time.frameCount++;
            Input.BeginFrame();
            RunStarts();
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && b.enabledFlag && !b.destroyed && b.owner.activeInHierarchy) Invoke(b, "Update");
            StepCoroutines();
            if (Ticked != null) Ticked(Step);
            guiButtons.Clear();
            foreach (MonoBehaviour b in Behaviours())
                if (b.started && b.enabledFlag && !b.destroyed && b.owner.activeInHierarchy) Invoke(b, "OnGUI");
            pendingGuiClick = null;
            ProcessDestroys();
            if (pendingScene != null) { LoadScene(pendingScene); RunStarts(); }
        }

        /// <summary>Runs frames for the given number of seconds.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Step);
            for (int i = 0; i < frames; i++) Frame();
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 8; pass++)
            {
                toStart.RemoveAll(b => b.started || b.destroyed);
                var ready = toStart.Where(b => b.enabledFlag && b.owner.activeInHierarchy).OrderBy(b => b.serial).ToList();
                if (ready.Count == 0) return;
                foreach (MonoBehaviour b in ready)
                {
                    if (b.started || b.destroyed || !b.owner.activeInHierarchy) continue;
                    b.started = true;
                    Invoke(b, "Start");
                }
            }
        }

        /// <summary>Sends a message with its arguments to every live script on an active object.</summary>
        public static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour b in Behaviours())
                if (b.awoken && !b.destroyed && b.owner.activeInHierarchy) Invoke(b, message, args.Length == 0 ? null : args);
        }

        /// <summary>Holds the pointer (mouse button 0) down or lets it go at a screen point, for the next frames.</summary>
        public static void Pointer(bool held, Vector3 screenPosition)
        {
            Input.held = held;
            Input.mousePosition = screenPosition;
        }

        /// <summary>Makes GUI.Button with this label answer true during the next frame.</summary>
        public static void ClickGui(string label) { pendingGuiClick = label; }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { routine = routine, owner = owner };
            if (StepCoroutine(c)) coroutines.Add(c);
            return c;
        }

        static bool StepCoroutine(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) return false;
            }
            catch (Exception e) { Debug.LogException(e); return false; }
            WaitForSeconds w = c.routine.Current as WaitForSeconds;
            c.waitUntil = w == null ? Time.time : Time.time + w.seconds;
            return true;
        }

        static void StepCoroutines()
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.owner == null) { coroutines.Remove(c); continue; }
                if (!c.owner.owner.activeInHierarchy || Time.time < c.waitUntil) continue;
                if (!StepCoroutine(c)) coroutines.Remove(c);
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        static void ProcessDestroys()
        {
            foreach (var entry in destroyQueue.ToList())
            {
                if (entry.Value > Time.time + 1e-4f) continue;
                destroyQueue.Remove(entry);
                DestroyNow(entry.Key);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                Deactivating(go);
                DestroyTree(go);
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                return;
            }
            Component c = (Component)obj;
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && b.awoken && b.enabledFlag && c.owner.activeInHierarchy) Invoke(b, "OnDisable");
            if (b != null && b.awoken) Invoke(b, "OnDestroy");
            c.destroyed = true;
            c.owner.components.Remove(c);
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToList()) DestroyTree(child.gameObject);
            foreach (Component c in go.components.ToList())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.awoken) Invoke(b, "OnDestroy");
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        internal static void RequestScene(string name) { pendingScene = name; }

        /// <summary>Destroys every object not kept by DontDestroyOnLoad, then builds the scene.</summary>
        public static void LoadScene(string name)
        {
            pendingScene = null;
            foreach (GameObject go in Objects())
                if (go.transform.parentTransform == null && !go.keepOnLoad && !go.destroyed) DestroyNow(go);
            destroyQueue.RemoveAll(e => e.Key.destroyed);
            coroutines.RemoveAll(c => c.owner.destroyed);
            SceneName = name;
            if (SceneBuilder != null) SceneBuilder(name);
        }

        /// <summary>Forgets every object and clock, for a fresh start of the program.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
            objects.Clear();
            behaviours.Clear();
            toStart.Clear();
            destroyQueue.Clear();
            coroutines.Clear();
            pendingScene = null;
            loading = 0;
            Time.time = 0;
            Time.frameCount = 0;
            Input.held = Input.prevHeld = false;
            SceneName = null;
            if (Resetting != null) Resetting();
        }
        /// <summary>The stand-ins forget their own state here (tweens, ...).</summary>
        public static event Action Resetting;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        internal static bool held, prevHeld, down, up;
        public static Vector3 mousePosition { get; internal set; }
        internal static void BeginFrame()
        {
            down = held && !prevHeld;
            up = !held && prevHeld;
            prevHeld = held;
        }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
    }

    public enum SystemLanguage { English, Japanese, Unknown }
    public enum LogType { Error, Assert, Warning, Log, Exception }
    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    public static class Application
    {
        public static void LoadLevel(string name) { EngineLoop.RequestScene(name); }
        /// <summary>Prints the address it was asked to open.</summary>
        public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
        /// <summary>The device language, from the process's UI culture (LANG).</summary>
        public static SystemLanguage systemLanguage
        {
            get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja" ? SystemLanguage.Japanese : SystemLanguage.English; }
        }
        public static string persistentDataPath
        {
            get
            {
                return EngineLoop.PersistentDataPath ?? System.IO.Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "creature-game");
            }
        }
        public static event LogCallback logMessageReceived;
        internal static void Log(string message, string stack, LogType type) { if (logMessageReceived != null) logMessageReceived(message, stack, type); }
    }

    public class Logger { public bool logEnabled = true; }

    /// <summary>Writes to standard error, so standard output stays the player's screen.</summary>
    public static class Debug
    {
        public static readonly Logger unityLogger = new Logger();
        static void Write(string prefix, object message, LogType type, string stack = "")
        {
            string text = message == null ? "Null" : message.ToString();
            if (unityLogger.logEnabled) Console.Error.WriteLine(prefix + text);
            Application.Log(text, stack, type);
        }
        public static void Log(object message) { Write("", message, LogType.Log); }
        public static void LogWarning(object message) { Write("warning: ", message, LogType.Warning); }
        public static void LogError(object message) { Write("error: ", message, LogType.Error); }
        public static void LogException(Exception e) { Write("exception: ", e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace, LogType.Exception, e.StackTrace); }
    }

    public static class Screen
    {
        public static int width { get { return 640; } }
        public static int height { get { return 1136; } }
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class Resources
    {
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }
}

// Stand-in for the engine's player loop and its static services (Time, Input, Application, Screen,
// Debug, Resources, AudioListener, LayerMask). EngineLoop is not an engine class: it is the
// handle by which the example host runs frames, presses keys and sends the app to the background.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator iterator;
            public object wait;
            public float until;
            public int frame;
        }

        internal class Timer
        {
            public Component target;
            public string method;
            public float at;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Component> awake = new List<Component>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Timer> invokes = new List<Timer>();
        internal static readonly List<Timer> animationEvents = new List<Timer>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static readonly HashSet<int> buttonsDown = new HashSet<int>();
        private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The objects at the top of the scene.</summary>
        public static IEnumerable<GameObject> Roots
        {
            get { return roots.ToArray(); }
        }

        /// <summary>One frame of dt seconds: physics, Start, Update, coroutines, Invoke, animation events, LateUpdate, end of frame.</summary>
        public static void Frame(float dt)
        {
            Time.frameCount++;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += dt;
            Physics.Step();
            foreach (Component c in awake.ToArray())
            {
                if (!c.started && c.isActiveAndEnabled)
                {
                    c.started = true;
                    Call(c, "Start", null);
                }
            }
            Broadcast("Update", null, true);
            RunRoutines(false);
            RunTimers(invokes, Time.time);
            RunTimers(animationEvents, Time.realtimeSinceStartup);
            Broadcast("LateUpdate", null, true);
            RunRoutines(true);
            foreach (Object o in destroyQueue.ToArray())
            {
                DestroyNow(o);
            }
            destroyQueue.Clear();
            keysDown.Clear();
            buttonsDown.Clear();
        }

        public static void KeyDown(KeyCode key)
        {
            keysDown.Add(key);
        }

        public static void MouseButtonDown(int button)
        {
            buttonsDown.Add(button);
        }

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void ApplicationPause(bool paused)
        {
            Broadcast("OnApplicationPause", new object[] { paused }, false);
        }

        /// <summary>Sends the message to every active behaviour; startedOnly keeps to those whose Start has run.</summary>
        private static void Broadcast(string message, object[] args, bool startedOnly)
        {
            foreach (Component c in awake.ToArray())
            {
                if (c.isActiveAndEnabled && (c.started || !startedOnly))
                {
                    Call(c, message, args);
                }
            }
        }

        /// <summary>Calls the method by name on every behaviour of the object; false when none has it.</summary>
        public static bool Send(GameObject target, string method, object arg)
        {
            bool found = false;
            foreach (Component c in target.components.ToArray())
            {
                found |= Call(c, method, arg == null ? null : new[] { arg });
            }
            return found;
        }

        /// <summary>Finds the method on the most derived type first, non-public ones included.</summary>
        internal static bool Call(Component target, string name, object[] args)
        {
            int count = args == null ? 0 : args.Length;
            Type type = target.GetType();
            var key = (type, name, count);
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (Type t = type; method == null && t != typeof(Component); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == count);
                }
                methods[key] = method;
            }
            if (method == null)
            {
                return false;
            }
            try
            {
                object result = method.Invoke(target, args);
                if (result is IEnumerator)
                {
                    StartCoroutine((MonoBehaviour)target, (IEnumerator)result);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        /// <summary>Awake and OnEnable for every component of an object that became active, then its children.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    Wake(c);
                }
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject child = go.transform.GetChild(i).gameObject;
                if (child.activeSelf && go.activeInHierarchy)
                {
                    Activate(child);
                }
            }
        }

        internal static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                awake.Add(c);
                Call(c, "Awake", null);
            }
            if (c.isActiveAndEnabled)
            {
                Call(c, "OnEnable", null);
            }
        }

        /// <summary>OnDisable for an object that became inactive and its children; its coroutines stop.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                routines.RemoveAll(r => r.owner == c);
                if (c.awoken && (!(c is Behaviour) || ((Behaviour)c).enabled))
                {
                    Call(c, "OnDisable", null);
                }
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject child = go.transform.GetChild(i).gameObject;
                if (child.activeSelf)
                {
                    Deactivate(child);
                }
            }
        }

        private static void DestroyNow(Object o)
        {
            if (!o)
            {
                return;
            }
            var go = o as GameObject;
            var component = o as Component;
            if (go != null)
            {
                if (go.activeInHierarchy)
                {
                    Deactivate(go);
                }
                go.transform.Attach(null);
                roots.Remove(go);
                MarkDestroyed(go);
            }
            else if (component != null)
            {
                if (component.isActiveAndEnabled)
                {
                    Call(component, "OnDisable", null);
                }
                component.gameObject.components.Remove(component);
                Forget(component);
            }
            o.destroyed = true;
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                Forget(c);
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                MarkDestroyed(go.transform.GetChild(i).gameObject);
            }
        }

        private static void Forget(Component c)
        {
            c.destroyed = true;
            components.Remove(c);
            awake.Remove(c);
            routines.RemoveAll(r => r.owner == c);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator iterator)
        {
            var routine = new Routine { owner = owner, iterator = iterator };
            routines.Add(routine);
            Step(routine);
            return new Coroutine();
        }

        private static void Step(Routine r)
        {
            r.frame = Time.frameCount;
            bool more;
            try
            {
                more = r.iterator.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            r.wait = r.iterator.Current;
            var seconds = r.wait as WaitForSeconds;
            r.until = seconds == null ? 0 : Time.time + seconds.seconds;
        }

        private static void RunRoutines(bool endOfFrame)
        {
            foreach (Routine r in routines.ToArray())
            {
                if (!routines.Contains(r) || !r.owner.gameObject.activeInHierarchy)
                {
                    continue;
                }
                bool due = endOfFrame
                    ? r.wait is WaitForEndOfFrame
                    : !(r.wait is WaitForEndOfFrame) && r.frame < Time.frameCount && Time.time >= r.until;
                if (due)
                {
                    Step(r);
                }
            }
        }

        private static void RunTimers(List<Timer> timers, float now)
        {
            foreach (Timer t in timers.ToArray())
            {
                if (t.at > now)
                {
                    continue;
                }
                timers.Remove(t);
                if (!t.target)
                {
                    continue;
                }
                if (timers == invokes)
                {
                    Call(t.target, t.method, null);
                }
                else if (t.target.gameObject.activeInHierarchy)
                {
                    Send(t.target.gameObject, t.method, null);
                }
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        /// <summary>Unscaled time advanced by the host's frames.</summary>
        public static float realtimeSinceStartup { get; internal set; }
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return EngineLoop.keysDown.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return EngineLoop.buttonsDown.Contains(button);
        }
    }

    public static class Application
    {
        private static string mPersistentDataPath;

        /// <summary>Set by the host; a desktop player unless set.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// Fixed at English unless the host sets it; Unity reports the device's language.
        /// </summary>
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static int targetFrameRate { get; set; }

        /// <summary>A "persistent" folder in the working directory unless set; made on first use.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (mPersistentDataPath == null)
                {
                    mPersistentDataPath = Path.Combine(Environment.CurrentDirectory, "persistent");
                }
                Directory.CreateDirectory(mPersistentDataPath);
                return mPersistentDataPath;
            }
            set { mPersistentDataPath = value; }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Starts at 480x800 unless the host sets it; Unity reports the real screen or window size.
        /// </summary>
        public static int width { get; set; } = 480;
        public static int height { get; set; } = 800;
        /// <summary>The device's display; the host may set it.</summary>
        public static Resolution currentResolution { get; set; } = new Resolution { width = 480, height = 800 };

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // Width and height change at once and the fullscreen argument is ignored. In Unity the
            // switch takes effect when the current frame ends, and the fullscreen argument is
            // applied.
            Screen.width = width;
            Screen.height = height;
            Debug.Log("[Screen] resolution " + width + "x" + height);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Output goes to standard output, with "ERROR: " or "EXCEPTION: " prefixes, instead of
            // to the Unity console and log file.
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("ERROR: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.WriteLine("EXCEPTION: " + exception);
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/&lt;path&gt;.* beside the program as a text asset.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
            // The type argument is ignored and any file with a matching name becomes a TextAsset.
            // Unity instead loads an asset of the requested type from the project's Resources
            // folders.
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, path + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) };
        }
    }

    public static class AudioListener
    {
        /// <summary>
        /// The value is only stored because nothing is played here; in Unity it scales all audio
        /// output.
        /// </summary>
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public static class LayerMask
    {
        public static int NameToLayer(string layerName)
        {
            // Only "Default" is known here. Unity also gives the index of its other built-in and
            // project layers, such as 5 for "UI".
            return layerName == "Default" ? 0 : -1;
        }
    }
}

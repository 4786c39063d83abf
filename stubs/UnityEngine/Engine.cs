// Stand-in for the Unity engine's player loop and its services (Time, Input, PlayerPrefs,
// Application, Debug, SceneManager). Unity can't run here: Engine holds the calls a host makes in
// its place, to run a frame, press a key, close the app, or start it afresh.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object target, float due)> destroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static readonly Dictionary<KeyCode, int> keys = new Dictionary<KeyCode, int>();
        internal static string scene = "", nextScene;

        /// <summary>Counts fresh starts of the app, so services can begin anew with it.</summary>
        internal static int Session { get; private set; }

        /// <summary>
        /// One frame: Awake then Start for scripts new on active objects, one physics step
        /// (FixedUpdate), Update, due invokes, timed destroys, then a requested scene load.
        /// </summary>
        public static void RunFrame(float deltaTime = 0.02f)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            var fresh = Scripts().Where(s => !s.started).ToList();
            foreach (var script in fresh.Where(s => !s.awoken && Live(s)))
            {
                script.awoken = true;
                Send(script, "Awake");
            }

            foreach (var script in fresh.Where(s => s.awoken && !s.started && Live(s)))
            {
                script.started = true;
                Send(script, "Start");
            }

            foreach (var message in new[] { "FixedUpdate", "Update" })
            {
                // FixedUpdate runs exactly once per frame here, whatever deltaTime is, whereas
                // Unity runs it zero or more times per frame to keep a fixed timestep.
                foreach (var script in Scripts().Where(s => s.started).ToList().Where(Live))
                {
                    Send(script, message);
                }
            }

            for (var next = NextInvoke(); next.target is not null; next = NextInvoke())
            {
                invokes.Remove(next);
                if (!next.target.IsDestroyed)
                {
                    Send(next.target, next.method);
                }
            }

            foreach (var due in destroys.Where(d => d.due <= Time.time).ToList())
            {
                destroys.Remove(due);
                due.target.destroyed = true;
            }

            if (nextScene != null)
            {
                objects.Where(o => o.transform.parent is null && !o.kept).ToList().ForEach(o => o.destroyed = true);
                scene = nextScene;
                nextScene = null;
            }

            objects.RemoveAll(o => o.IsDestroyed);
        }

        /// <summary>Input.GetKeyUp(key) is true during the next frame.</summary>
        public static void PressKey(KeyCode key) => keys[key] = Time.frameCount + 1;

        /// <summary>The app closes: every live script gets OnApplicationQuit.</summary>
        public static void Quit()
        {
            // Only OnApplicationQuit is sent. Unity writes PlayerPrefs to disk as the app quits,
            // but here nothing is written unless PlayerPrefs.Save was called.
            foreach (var script in Scripts().ToList().Where(Live))
            {
                Send(script, "OnApplicationQuit");
            }
        }

        /// <summary>Starts the app afresh: every object is gone, time is back at 0.</summary>
        public static void Reset()
        {
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            invokes.Clear();
            destroys.Clear();
            keys.Clear();
            scene = "";
            nextScene = null;
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            Session++;
        }

        static IEnumerable<MonoBehaviour> Scripts() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>());

        static bool Live(MonoBehaviour script) => !script.IsDestroyed && script.gameObject.activeInHierarchy;

        static (MonoBehaviour target, string method, float due) NextInvoke()
        {
            var next = default((MonoBehaviour target, string method, float due));
            foreach (var call in invokes.Where(c => c.due <= Time.time && (next.target is null || c.due < next.due)))
            {
                next = call;
            }

            return next;
        }

        internal static void Schedule(MonoBehaviour target, string method, float due) => invokes.Add((target, method, due));

        internal static void Cancel(MonoBehaviour target, string method) => invokes.RemoveAll(c => c.target == target && c.method == method);

        internal static void Destroy(Object target, float delay)
        {
            if (delay <= 0)
            {
                // A delay of zero or less marks the object destroyed at once, within the same
                // frame, whereas Unity defers the actual destruction until after the current
                // Update loop.
                target.destroyed = true;
            }
            else
            {
                destroys.Add((target, Time.time + delay));
            }
        }

        /// <summary>Calls a message by name, whatever its access, on the script's class or a base.</summary>
        internal static void Send(MonoBehaviour script, string name, params object[] args)
        {
            var key = (script.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var type = script.GetType(); method == null && type != null; type = type.BaseType)
                {
                    method = type.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                }

                methods[key] = method;
            }

            method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }

        public static float deltaTime { get; internal set; }

        public static float timeScale { get; set; } = 1;

        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        Escape = 27,
    }

    public static class Input
    {
        public static bool GetKeyUp(KeyCode key) => Engine.keys.TryGetValue(key, out var frame) && frame == Time.frameCount;
    }

    /// <summary>Ints by key, saved to a file under the user's config folder, one per program.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;

        static string FilePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d",
            Assembly.GetEntryAssembly()?.GetName().Name ?? "Game", "prefs");

        static Dictionary<string, int> Values => values ??= File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetInt(string key, int value) => Values[key] = value;

        public static void DeleteAll() => Values.Clear();

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Application
    {
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);

        /// <summary>
        /// Only prints the address, whereas Unity opens it with the system's default handler, such
        /// as a browser.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);

        /// <summary>
        /// Draws nothing, whereas Unity draws the ray in the editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>At the end of the frame every object not kept is destroyed.</summary>
        public static void LoadScene(string sceneName) => Engine.nextScene = sceneName;

        public static Scene GetActiveScene() => new Scene { name = Engine.scene };
    }
}

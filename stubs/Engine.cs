// A plain stand-in for Unity's player loop, time, input, scenes and the small static services the
// scripts call; not Unity. The host names the scenes, loads the first and steps the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Every frame is exactly 0.02 s before timeScale; in Unity, deltaTime follows the real
        /// frame rate.
        /// </summary>
        public const float FrameTime = 0.02f;
        internal const double Slack = 1e-4;
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<Coroutine> coroutines = new();
        internal static readonly List<(MonoBehaviour behaviour, string method, double due)> invokes = new();
        internal static readonly List<(Object obj, double due)> destroys = new();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();
        internal static string[] scenes = { };
        internal static int activeScene, pendingScene = -1;
        internal static double time;
        internal static long frame;

        // Leaves nothing of an earlier run: objects, waits, time, input and the host's handlers.
        public static void Reset(params string[] sceneNames)
        {
            objects.ToList().ForEach(Remove);
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            scenes = sceneNames;
            pendingScene = -1;
            time = 0;
            Time.timeScale = 1f;
            Time.deltaTime = 0f;
            Input.Clear();
            SceneManager.Clear();
            Application.Clear();
        }

        // Every object but those kept by DontDestroyOnLoad goes; then the host builds the scene.
        public static void Load(int index)
        {
            pendingScene = -1;
            objects.Where(o => !o.root.kept).ToList().ForEach(Remove);
            activeScene = index;
            SceneManager.Loaded();
        }

        public static void Step()
        {
            frame++;
            Time.deltaTime = FrameTime * Time.timeScale;
            time += Time.deltaTime;
            for (var waiting = Behaviours(b => !b.started); waiting.Count > 0; waiting = Behaviours(b => !b.started))
            {
                foreach (var behaviour in waiting.Where(b => Live(b) && !b.started))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            if (Time.timeScale > 0)
            {
                // FixedUpdate runs once per frame whenever timeScale is above 0, while Unity runs
                // it zero or more times a frame on its own fixed step.
                Send("FixedUpdate");
            }
            Send("Update");
            foreach (var invoke in invokes.Where(i => i.due <= time + Slack).ToList())
            {
                invokes.Remove(invoke);
                if (Live(invoke.behaviour))
                {
                    Call(invoke.behaviour, invoke.method);
                }
            }
            coroutines.ToList().ForEach(c => c.Tick());
            Send("LateUpdate");
            Input.EndFrame();
            if (pendingScene >= 0)
            {
                Load(pendingScene);
            }
            foreach (var destroy in destroys.Where(d => d.due <= time + Slack).ToList())
            {
                destroys.Remove(destroy);
                Remove(destroy.obj);
            }
        }

        static List<MonoBehaviour> Behaviours(Func<MonoBehaviour, bool> which) =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(which).ToList();

        static void Send(string message)
        {
            foreach (var behaviour in Behaviours(b => b.started && b.enabled))
            {
                if (Live(behaviour))
                {
                    Call(behaviour, message);
                }
            }
        }

        internal static bool Live(MonoBehaviour behaviour) => !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;

        // Messages are found by name, private methods too, as Unity finds them.
        internal static object Call(MonoBehaviour behaviour, string name, params object[] args)
        {
            var key = (behaviour.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
            {
                methods[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            return method?.Invoke(behaviour, method.GetParameters().Length == 0 ? null : args);
        }

        // The scripts destroy whole objects only.
        internal static void Remove(Object obj)
        {
            var gameObject = (GameObject)obj;
            foreach (var child in gameObject.transform.children)
            {
                Remove(child.gameObject);
            }
            objects.Remove(gameObject);
            gameObject.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        object wait;
        long yieldFrame;
        double resumeAt;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        // Runs up to the next yield.
        internal Coroutine Next()
        {
            if (!routine.MoveNext())
            {
                Stop();
                return this;
            }
            wait = routine.Current;
            yieldFrame = Engine.frame;
            if (wait is WaitForSeconds seconds)
            {
                resumeAt = Engine.time + seconds.seconds;
            }
            return this;
        }

        void Stop()
        {
            done = true;
            Engine.coroutines.Remove(this);
        }

        internal void Tick()
        {
            if (!Engine.Live(owner))
            {
                Stop();
            }
            else if (wait switch { WaitForSeconds => Engine.time >= resumeAt - Engine.Slack, WaitUntil until => until.predicate(), Coroutine other => other.done, _ => Engine.frame > yieldFrame })
            {
                Next();
            }
        }
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 here, where Unity's unscaledDeltaTime is the real duration of the last
        /// frame.
        /// </summary>
        public static float unscaledDeltaTime => Engine.FrameTime;
        public static float time => (float)Engine.time;
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32, Alpha1 = 49, Alpha2 = 50, M = 109, R = 114, Mouse0 = 323 }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new();
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);

        public static void Press(KeyCode key)
        {
            if (held.Add(key))
            {
                down.Add(key);
            }
        }

        public static void Release(KeyCode key)
        {
            if (held.Remove(key))
            {
                up.Add(key);
            }
        }

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void Clear()
        {
            held.Clear();
            EndFrame();
            axes.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class Application
    {
        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
        internal static void Clear() => quitting = null;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        /// <summary>
        /// Draws nothing here; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Resources
    {
        // Art ships as files in src/Resources, copied beside the build.
        public static T Load<T>(string path) where T : Object, new() =>
            File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new T { name = path } : null;
    }

    public static class Random
    {
        static System.Random random = new();
        public static void InitState(int seed) => random = new System.Random(seed);
        /// <summary>
        /// Backed by System.Random, so a given seed yields a different sequence from Unity's for
        /// the same InitState.
        /// </summary>
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name => Engine.scenes[buildIndex];
    }

    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static int sceneCountInBuildSettings => Engine.scenes.Length;
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
        internal static void Loaded() => sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        internal static void Clear() => sceneLoaded = null;
    }
}

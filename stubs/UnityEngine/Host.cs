// Stand-in for Unity: the engine's loop (messages, coroutines, destroys, scene loads, input, time,
// the printed screen) and a small host API for the program that plays the scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>Host API: scene builders, frames, input, prefabs, reset.</summary>
    public static class Host
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double until;
            public int frame;
        }

        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Routine> coroutines = new List<Routine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static int frame;
        internal static double time;
        internal static string activeScene = "", pendingScene;

        public static void AddScene(string name, Action builder) => builders[name] = builder;

        /// <summary>Keeps a GameObject as a prefab asset: no messages, never found, never unloaded.</summary>
        public static void KeepAsPrefab(GameObject gameObject)
        {
            gameObject.prefab = true;
            foreach (var child in gameObject.transform.children) KeepAsPrefab(child.gameObject);
        }

        /// <summary>A state that plays out after this many seconds, as a clip does.</summary>
        public static void SetClipLength(Animator animator, string state, float seconds) => animator.lengths[state] = seconds;

        public static void Press(KeyCode key) => down.Add(key);

        public static void Release(KeyCode key) => up.Add(key);

        /// <summary>The active object with this name, or with this path of names ("Lattice2/5").</summary>
        public static GameObject Find(string path)
        {
            var names = path.Split('/');
            return components.OfType<Transform>().FirstOrDefault(t => InScene(t) && Matches(t, names))?.gameObject;
        }

        static bool Matches(Transform t, string[] names)
        {
            for (var i = names.Length - 1; i >= 0; i--, t = t.parent)
                if (t == null || t.name != names[i]) return false;
            return true;
        }

        public static void Play(float seconds)
        {
            for (var i = 0; i < Math.Round(seconds * 60); i++) Frame();
        }

        public static void Frame()
        {
            frame++;
            foreach (var c in components.ToList())
                if (Live(c) && c.awoken && !c.started)
                {
                    c.started = true;
                    Send(c, "Start");
                }
            foreach (var c in components.ToList())
                if (Live(c) && c.started) Send(c, "Update");
            // Coroutines of an inactive owner keep running here; Unity stops them when the
            // GameObject is deactivated.
            foreach (var r in coroutines.ToList())
                if (r.owner.destroyed) coroutines.Remove(r);
                else if (r.frame < frame && r.until <= time + 1e-6 && coroutines.Contains(r)) Step(r);
            down.Clear();
            up.Clear();
            DestroyQueued();
            if (pendingScene != null) Load();
            time += Time.deltaTime;
        }

        public static void Reset()
        {
            components.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            down.Clear();
            up.Clear();
            SceneManager.Clear();
            pendingScene = null;
            activeScene = "";
            time = frame = 0;
        }

        /// <summary>Not destroyed, not a prefab, on an active object: what Find and messages reach.</summary>
        internal static bool InScene(Component c) => !c.destroyed && !c.gameObject.prefab && c.gameObject.activeInHierarchy;

        static bool Live(Component c) => c is Behaviour b && b.enabled && InScene(c);

        static void Load()
        {
            activeScene = pendingScene;
            pendingScene = null;
            foreach (var t in components.OfType<Transform>().Where(t => t.parent == null && !t.gameObject.kept && !t.gameObject.prefab).ToList())
                DestroyNow(t.gameObject);
            Print($"[scene] {activeScene}");
            building = true;
            // An unknown name still clears the old scene and becomes the active one, where Unity
            // reports an error and keeps the current scene.
            if (builders.TryGetValue(activeScene, out var build)) build();
            building = false;
            foreach (var t in components.OfType<Transform>().Where(t => t.parent == null).ToList())
                WakeTree(t.gameObject);
            Catch(() => SceneManager.Loaded());
            DestroyQueued();
        }

        internal static void WakeTree(GameObject g)
        {
            if (building || g.prefab || g.destroyed || !g.activeInHierarchy) return;
            foreach (var c in g.components.ToList())
                if (!c.awoken && !c.destroyed)
                {
                    c.awoken = true;
                    Send(c, "Awake");
                }
            foreach (var child in g.transform.children.ToList()) WakeTree(child.gameObject);
        }

        static void DestroyQueued()
        {
            var queued = destroyQueue.ToList();
            destroyQueue.Clear();
            foreach (var o in queued)
                if (o is GameObject g) DestroyNow(g);
                else DestroyComponent((Component)o);
        }

        static void DestroyNow(GameObject g)
        {
            if (g.destroyed) return;
            g.destroyed = true;
            foreach (var c in g.components) DestroyComponent(c);
            g.transform.SetParent(null);
            foreach (var child in g.transform.children.ToList()) DestroyNow(child.gameObject);
        }

        static void DestroyComponent(Component c)
        {
            c.destroyed = true;
            components.Remove(c);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            coroutines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            if (!Catch(() => r.body.MoveNext()))
            {
                coroutines.Remove(r);
                return;
            }
            r.frame = frame;
            // Any yield but WaitForSeconds just waits one frame; Unity would, for example, run a
            // yielded IEnumerator to its end first.
            r.until = r.body.Current is WaitForSeconds w ? time + w.seconds : 0;
        }

        /// <summary>
        /// Only Awake, Start and Update are ever sent here; Unity's OnEnable, OnDisable, OnDestroy
        /// and other messages never reach the scripts.
        /// </summary>
        static void Send(Component c, string message)
        {
            var key = (c.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
                messages[key] = method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method != null) Catch(() => method.Invoke(c, null) ?? true);
        }

        /// <summary>Runs the action; an exception prints "[error] ..." and play goes on, as in Unity.</summary>
        static bool Catch(Func<object> action)
        {
            try
            {
                return action() is true;
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Console.WriteLine($"[error] {e.GetType().Name}: {e.Message}");
                return false;
            }
        }

        internal static void Print(string line)
        {
            if (!building) Console.WriteLine(line);
        }
    }

    /// <summary>
    /// Only four of Unity's key codes, with Unity's values.
    /// </summary>
    public enum KeyCode
    {
        Escape = 27,
        A = 97,
        E = 101,
        Mouse0 = 323,
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Host.down.Contains(key);

        public static bool GetKeyUp(KeyCode key) => Host.up.Contains(key);

        public static bool GetMouseButtonDown(int button) => Host.down.Contains(KeyCode.Mouse0 + button);

        public static bool GetMouseButtonUp(int button) => Host.up.Contains(KeyCode.Mouse0 + button);
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 1/60 s each frame, where Unity's varies with the real frame time.
        /// </summary>
        public static float deltaTime => 1f / 60f;
    }

    public static class Debug
    {
        /// <summary>
        /// Nothing is printed while a scene is being built, unlike Unity, which logs every call.
        /// </summary>
        public static void Log(object message) => Host.Print(message?.ToString());
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>The asset of the file Resources/path.* in the program's folder, one per path;
        /// null where there is none.</summary>
        public static T Load<T>(string path) where T : Object
        {
            // Unity loads the asset's content; here a matching file only yields a new, empty T
            // named by the path, cached per path.
            if (!loaded.TryGetValue(path, out var asset))
            {
                var dir = new DirectoryInfo(Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path)));
                if (!dir.Exists || !dir.EnumerateFiles(Path.GetFileName(path) + ".*").Any()) return null;
                loaded[path] = asset = (T)Activator.CreateInstance(typeof(T));
                asset.name = path;
            }
            return asset as T;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static bool Loaded()
        {
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
            return true;
        }

        internal static void Clear() => sceneLoaded = null;

        public static void LoadScene(string sceneName) => Host.pendingScene = sceneName;

        public static Scene GetActiveScene() => new Scene { name = Host.activeScene };
    }
}

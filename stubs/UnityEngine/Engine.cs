// Stand-in for the Unity player: SceneRunner runs frames at 60 a second and swaps in the scene
// that Application.LoadLevel asks for; Time, Input, Screen, Application, Resources, PlayerPrefs
// and the coroutine yields as the game's scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public enum KeyCode { A, Escape }

    public static class Time
    {
        public const int FramesPerSecond = 60;
        /// <summary>
        /// Fixed at one sixtieth of a second, where Unity measures each frame's real length.
        /// </summary>
        public static float deltaTime = 1f / FramesPerSecond;
        public static int frameCount;

        /// <summary>The frame on which a wait of so many seconds, begun in this one, is over.</summary>
        internal static int FrameAfter(float seconds)
        {
            return frameCount + Math.Max(1, (int)Math.Ceiling(seconds * FramesPerSecond - 0.001));
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed size, where Unity reports the real screen or window.
        /// </summary>
        public static int width = 1280, height = 720;
    }

    /// <summary>Keys and the mouse button are pressed by the start for the next frame only.</summary>
    public static class Input
    {
        static readonly Dictionary<KeyCode, int> keys = new Dictionary<KeyCode, int>();
        static int mouseFrame = -1;

        public static void Press(KeyCode key) { keys[key] = Time.frameCount + 1; }
        public static void Tap() { mouseFrame = Time.frameCount + 1; }
        public static bool GetKeyDown(KeyCode key) { return keys.TryGetValue(key, out int f) && f == Time.frameCount; }
        /// <summary>
        /// True only on the frame the key was pressed, unlike Unity, where GetKey stays true for as
        /// long as the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) { return GetKeyDown(key); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseFrame == Time.frameCount; }
    }

    public static class Application
    {
        public static void LoadLevel(int index) { SceneRunner.pendingLevel = index; }
        /// <summary>
        /// Only prints the address, where Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL " + url); }
        /// <summary>
        /// Only prints, and the program keeps running, unlike Unity, which closes the player.
        /// </summary>
        public static void Quit() { Console.WriteLine("Application.Quit"); }
    }

    public static class Resources
    {
        /// <summary>
        /// Empty here, where Unity frees assets that nothing references.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    /// <summary>Int settings kept in a small text file in the working folder, one "key=value" a line.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Unity keeps PlayerPrefs in a store that depends on the platform, not in a file in the
        /// working folder.
        /// </summary>
        public const string FileName = "PlayerPrefs.txt";

        static Dictionary<string, int> Read()
        {
            var values = new Dictionary<string, int>();
            if (File.Exists(FileName))
                foreach (string line in File.ReadAllLines(FileName))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0) values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
                }
            return values;
        }

        public static int GetInt(string key)
        {
            return Read().TryGetValue(key, out int v) ? v : 0;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> values = Read();
            values[key] = value;
            var lines = new List<string>();
            foreach (var kv in values) lines.Add(kv.Key + "=" + kv.Value);
            File.WriteAllLines(FileName, lines);
        }
    }

    /// <summary>
    /// Stand-in-only: plays the part of the Unity player. It holds the loaded scene's objects, runs
    /// the behaviours' messages and coroutines frame by frame, destroys at the end of the frame and
    /// loads the scene that Application.LoadLevel asked for, built by the start's scene builder.
    /// </summary>
    public static class SceneRunner
    {
        public static Action<int> buildScene;
        public static int loadedLevel = -1;
        internal static int pendingLevel = -1;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<(Object, int)> destroyQueue = new List<(Object, int)>();
        static bool loading;

        public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

        /// <summary>Takes an object and its children out of the scene, as a prefab asset that only
        /// Instantiate copies.</summary>
        public static void Prefab(GameObject go)
        {
            objects.Remove(go);
            foreach (Transform child in go.transform) Prefab(child.gameObject);
        }

        public static void Load(int level)
        {
            foreach (GameObject g in objects) g.isDestroyed = true;
            objects.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            loadedLevel = level;
            loading = true;
            buildScene(level);
            loading = false;
            foreach (GameObject g in objects.ToArray()) if (g.activeInHierarchy) AwakeTree(g);
        }

        internal static void AwakeTree(GameObject go)
        {
            if (loading || !objects.Contains(go)) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b && !b.awoken) { b.awoken = true; Call(b, "Awake"); }
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) AwakeTree(child.gameObject);
        }

        static List<MonoBehaviour> Active()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject g in objects.ToArray())
                if (g.activeInHierarchy)
                    foreach (Component c in g.components) if (c is MonoBehaviour b && b.enabled && b.awoken) list.Add(b);
            return list;
        }

        static bool Live(MonoBehaviour b) { return !b.isDestroyed && b.gameObject.activeInHierarchy; }

        static object Call(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return m == null ? null : m.Invoke(b, args.Length == 0 ? null : args);
        }

        internal static void Broadcast(GameObject go, string message, object arg)
        {
            foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour b) Call(b, message, arg);
        }

        /// <summary>Runs a coroutine on to its next yield and notes when it wants to go on.</summary>
        internal static void Step(Coroutine c)
        {
            if (!c.routine.MoveNext()) { coroutines.Remove(c); return; }
            c.endOfFrame = c.routine.Current is WaitForEndOfFrame;
            c.resumeFrame = c.routine.Current is WaitForSeconds w ? Time.FrameAfter(w.seconds) : Time.frameCount + 1;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!coroutines.Contains(c)) continue;
                if (!Live(c.owner)) { coroutines.Remove(c); continue; }
                if (c.endOfFrame == endOfFrame && (endOfFrame || Time.frameCount >= c.resumeFrame))
                    Step(c);
            }
        }

        public static void Frame()
        {
            Time.frameCount++;
            foreach (MonoBehaviour b in Active())
                if (!b.started && Live(b))
                {
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator routine) b.StartCoroutine(routine);
                }
            foreach (MonoBehaviour b in Active()) if (Live(b)) Call(b, "Update");
            foreach (GameObject g in objects.ToArray())
                if (g.activeInHierarchy && g.rigidbody != null) g.rigidbody.Simulate();
            RunCoroutines(false);
            foreach (MonoBehaviour b in Active()) if (Live(b)) Call(b, "LateUpdate");
            RunCoroutines(true);
            foreach (var (obj, at) in destroyQueue.ToArray())
            {
                if (at > Time.frameCount) continue;
                destroyQueue.Remove((obj, at));
                if (obj is GameObject g) DestroyTree(g);
                else if (obj is Component c) { c.isDestroyed = true; c.gameObject.components.Remove(c); }
            }
            if (pendingLevel >= 0)
            {
                int level = pendingLevel;
                pendingLevel = -1;
                Load(level);
            }
        }

        static void DestroyTree(GameObject g)
        {
            g.transform.parent = null;
            foreach (Transform child in g.transform) DestroyTree(child.gameObject);
            g.isDestroyed = true;
            foreach (Component c in g.components) c.isDestroyed = true;
            objects.Remove(g);
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds * Time.FramesPerSecond); i++) Frame();
        }
    }
}

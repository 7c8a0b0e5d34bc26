// Stand-in for the Unity engine (not Unity's code): the frame loop, levels, prefabs, input, saves,
// animators, audio and the small helpers the game's scripts call. The host drives it through Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    // What the host does: builds scenes, runs frames.
    public static class Engine
    {
        internal class Routine { public IEnumerator body; public float wakeAt; }

        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static string pendingLevel;
        public static Action<string> sceneBuilder;
        public static IReadOnlyList<GameObject> objects => scene;
        public static int frameCount { get; private set; }

        public static void Reset()
        {
            scene.Clear(); kept.Clear(); pendingLevel = null; frameCount = 0; Time.time = 0;
            Resources.prefabs.Clear(); Physics2D.Reset(); Input.Hold(); SystemInfo.deviceType = DeviceType.Desktop;
            Application.Reset(); Advertisements.Advertisement.Reset();
        }

        static IEnumerable<MonoBehaviour> Scripts() =>
            scene.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToList());

        static IEnumerable<MonoBehaviour> Running() => Scripts().Where(s => s.enabled && s.gameObject.activeInHierarchy && !s.destroyed);

        public static void Step()
        {
            frameCount++;
            Time.time = frameCount * Time.deltaTime;
            StartScripts();
            foreach (var s in Running().Where(s => s.started)) s.Send("FixedUpdate");
            Physics2D.Step();
            foreach (var s in Running().Where(s => s.started)) s.Send("Update");
            foreach (var s in Scripts().Where(s => s.gameObject.activeInHierarchy))
                foreach (var r in s.coroutines.ToList())
                    if (s.coroutines.Contains(r) && Time.time + 1e-4f >= r.wakeAt) Advance(s, r);
            Input.EndFrame();
            if (pendingLevel != null) LoadPending();
        }

        // Start, once, for each enabled script on an active object before its first update.
        static void StartScripts()
        {
            foreach (var s in Running().Where(s => !s.started).ToList())
                if (s.enabled && s.gameObject.activeInHierarchy) { s.started = true; s.Send("Start"); }
        }

        internal static void Advance(MonoBehaviour owner, Routine r)
        {
            if (!r.body.MoveNext()) { owner.coroutines.Remove(r); return; }
            r.wakeAt = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time + Time.deltaTime;
        }

        static void LoadPending()
        {
            var level = pendingLevel;
            pendingLevel = null;
            foreach (var g in scene.Where(g => g.transform.parent == null && !kept.Contains(g)).ToList()) Object.Destroy(g);
            Physics2D.Reset();
            sceneBuilder?.Invoke(level);
            Application.loadedLevelName = level;
            foreach (var s in Scripts()) s.Send("OnLevelWasLoaded");
            StartScripts();
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static bool quitRequested { get; private set; }
        public static readonly List<string> openedURLs = new List<string>();
        internal static void Reset() { loadedLevelName = ""; quitRequested = false; openedURLs.Clear(); }
        public static void LoadLevel(string name) => Engine.pendingLevel = name;
        /// <summary>
        /// Only records the request, unlike Unity, where Quit ends the player; Host and Program
        /// stop on this flag.
        /// </summary>
        public static void Quit() => quitRequested = true;
        /// <summary>
        /// Records the URL, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) => openedURLs.Add(url);
    }

    public static class Time
    {
        /// <summary>
        /// A fixed step, unlike Unity, where deltaTime is the measured length of each frame.
        /// </summary>
        public const float deltaTime = 0.02f;
        public const float fixedDeltaTime = deltaTime; // one frame is one physics step here
        internal static float time;
    }

    public static class Input
    {
        static HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();
        // The host presses these keys anew (released the frame before) and holds them until the next call.
        public static void Hold(params string[] keys) { held = new HashSet<string>(keys); before.Clear(); }
        internal static void EndFrame() => before = new HashSet<string>(held);
        public static bool anyKey => held.Count > 0;
        public static bool GetKey(string key) => held.Contains(key);
        public static bool GetKeyDown(string key) => held.Contains(key) && !before.Contains(key);
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class SystemInfo
    {
        public static DeviceType deviceType { get; set; } = DeviceType.Desktop;
    }

    public static class PlayerPrefs
    {
        public static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "platformer", "playerprefs.txt");

        static Dictionary<string, int> Read() => File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).Where(p => p.Length == 2).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => Read().TryGetValue(key, out var v) ? v : 0;

        public static void SetInt(string key, int value)
        {
            var all = Read();
            all[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, all.Select(p => p.Key + "=" + p.Value));
        }

        public static void DeleteAll() { if (File.Exists(path)) File.Delete(path); }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);

        // The host registers a prefab: it leaves the scene, neither runs nor is found.
        public static void Register(string path, GameObject prefab)
        {
            foreach (var t in prefab.GetAll<Transform>(true)) Engine.scene.Remove(t.gameObject);
            prefabs[path] = prefab;
        }

        public static Object Load(string path)
        {
            if (prefabs.TryGetValue(path, out var prefab)) return prefab;
            // A path that isn't registered gives a blank object outside the scene, unlike Unity,
            // which returns null.
            var blank = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
            Engine.scene.Remove(blank); // missing art: a blank placeholder
            return blank;
        }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, object> values;
        Dictionary<string, object> Values => values ??= new Dictionary<string, object>();
        public void SetBool(string name, bool value) => Values[name] = value;
        public bool GetBool(string name) => Values.TryGetValue(name, out var v) && v is bool b && b;
        /// <summary>
        /// A trigger is kept as a bool that stays true, unlike Unity, which resets it once a
        /// transition consumes it.
        /// </summary>
        public void SetTrigger(string name) => Values[name] = true;
        public void SetInteger(string name, int value) => Values[name] = value;
        public int GetInteger(string name) => Values.TryGetValue(name, out var v) && v is int i ? i : 0;
    }

    public class AudioSource : Behaviour
    {
        public float volume { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying never turns false again, unlike Unity, where it ends with the clip or with
        /// Stop.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        public static float Abs(float value) => Math.Abs(value);
        public static float Sign(float value) => value >= 0 ? 1f : -1f;
        public static float MoveTowards(float current, float target, float maxDelta) =>
            Math.Abs(target - current) <= maxDelta ? target : current + Sign(target - current) * maxDelta;
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();
        public static int Range(int min, int max) => generator.Next(min, max);
        public static float value => (float)generator.NextDouble();
    }
}

// Stand-in for Unity's engine (UnityEngine): time, input, rendering parts, audio, animator, 2D physics, application, prefs, resources and remote settings, as Paper Lotus uses them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

    public enum KeyCode { Escape = 27 }
    public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41 }

    public static class Time
    {
        /// <summary>
        /// This stub uses a fixed 1/60 second per frame, so time is the frame count over 60; Unity
        /// measures each frame's real duration.
        /// </summary>
        public static float deltaTime => 1f / 60;
        public static float time => Host.frame / 60f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
    }

    public static class Input
    {
        internal static bool nextHeld, held, wasHeld;
        internal static Vector3 nextPos;
        internal static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
        internal static void next()
        {
            wasHeld = held; held = nextHeld; mousePosition = nextPos;
            keys.Clear(); keys.UnionWith(nextKeys); nextKeys.Clear();
        }
        internal static void reset() { nextHeld = held = wasHeld = false; nextPos = mousePosition = Vector3.zero; nextKeys.Clear(); keys.Clear(); }
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Only button 0 is tracked, so any other button always reads as not held in this stub,
        /// unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
        public static bool GetMouseButtonUp(int button) => button == 0 && !held && wasHeld;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    }

    public class Sprite : Object { }
    public class Material : Object { }
    public class AudioClip : Object { }
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Camera : Behaviour
    {
        public static Camera main => Host.all.OfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.tag == "MainCamera");
        /// <summary>
        /// This stub returns the screen point unchanged; Unity maps it into world space through the
        /// camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class Light : Behaviour { public float intensity = 1; }
    public class Canvas : Behaviour { }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        /// <summary>
        /// Reading material gives the shared material in this stub; Unity's getter instead makes
        /// and returns a copy used by this renderer alone.
        /// </summary>
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
        public int sortingOrder;
    }
    public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; }
    public class LineRenderer : Renderer { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        /// <summary>
        /// Play and PlayOneShot do nothing in this stub, whereas Unity plays the clip.
        /// </summary>
        public void Play() { }
        public void PlayOneShot(AudioClip clip) { }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }
    public class AnimationClip : Object
    {
        readonly List<AnimationEvent> list = new List<AnimationEvent>();
        public float length;
        internal IEnumerable<AnimationEvent> events => list;
        public void AddEvent(AnimationEvent e) { list.Add(e); list.Sort((a, b) => a.time.CompareTo(b.time)); }
    }
    public class Animator : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        AnimationClip current;
        float t;
        bool fresh;
        int plays;
        public void Play(string stateName)
        {
            current = clips.FirstOrDefault(c => c.name == stateName);
            if (current == null) { Console.Error.WriteLine("Animator.Play: state '" + stateName + "' not found on " + name); return; }
            t = 0;
            fresh = true;
            plays++;
        }
        internal void advance(float dt)
        {
            if (current == null) return;
            var clip = current; int id = plays;
            float from = t, to = Math.Min(t + dt, clip.length);
            bool first = fresh; fresh = false; t = to;
            foreach (var e in clip.events)
                if ((first ? e.time >= from : e.time > from + 1e-5f) && e.time <= to + 1e-5f)
                {
                    gameObject.SendMessage(e.functionName);
                    if (id != plays || !this) return;
                }
            if (to >= clip.length - 1e-5f) current = null;
        }
    }

    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        // how far along d the ray from p first meets the box: 0 from inside, -1 when it misses
        internal float hit(Vector2 p, Vector2 d)
        {
            Vector3 c = transform.position, s = transform.lossyScale;
            float near = 0, far = float.PositiveInfinity;
            foreach (var (o, dir, half) in new[] { (p.x - c.x, d.x, Math.Abs(size.x * s.x) / 2), (p.y - c.y, d.y, Math.Abs(size.y * s.y) / 2) })
            {
                if (dir == 0) { if (Math.Abs(o) > half) return -1; continue; }
                float t1 = (-half - o) / dir, t2 = (half - o) / dir;
                near = Math.Max(near, Math.Min(t1, t2)); far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : -1;
        }
    }
    public struct RaycastHit2D
    {
        public Collider2D collider;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }
    public static class Physics2D
    {
        // a ray of unlimited length from origin along direction, nearest first; with a zero direction, the boxes at origin
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) =>
            Host.all.OfType<BoxCollider2D>().Reverse().Where(b => b.isActiveAndEnabled).Select(b => (b, at: b.hit(origin, direction)))
                .Where(h => h.at >= 0).OrderBy(h => h.at).Select(h => new RaycastHit2D { collider = h.b }).ToArray();
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) =>
            RaycastAll(origin, direction).FirstOrDefault();
    }

    public static class Application
    {
        static string persistent;
        public static int targetFrameRate = -1;
        public static string dataPath { get; set; } = "";
        public static string persistentDataPath { get => persistent; set { persistent = value; PlayerPrefs.data = null; } }
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static void Quit() => Host.quitRequested = true;
        public static void LoadLevel(string name) => Host.requestLoad(name);
        public static string loadedLevelName => Host.scene;
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, string[]> data;
        static string file => Application.persistentDataPath == null ? null : Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, string[]> d
        {
            get
            {
                if (data == null)
                    data = file != null && File.Exists(file) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(file)) : new Dictionary<string, string[]>();
                return data;
            }
        }
        /// <summary>
        /// Every set writes the whole file straight away in this stub; Unity keeps changes in
        /// memory until Save is called or the application quits.
        /// </summary>
        static void set(string key, string type, string value) { d[key] = new[] { type, value }; Save(); }
        static string get(string key, string type) => d.TryGetValue(key, out var v) && v[0] == type ? v[1] : null;
        public static void SetInt(string key, int value) => set(key, "i", value.ToString());
        public static void SetString(string key, string value) => set(key, "s", value);
        public static int GetInt(string key, int defaultValue = 0) => get(key, "i") is string s ? int.Parse(s) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => get(key, "s") ?? defaultValue;
        public static void DeleteKey(string key) { if (d.Remove(key)) Save(); }
        public static void Save()
        {
            if (file == null) return;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(file, JsonSerializer.Serialize(d));
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            // Only .txt files under Resources load in this stub, as TextAsset, so any other asset
            // type gives null; Unity loads assets of every kind.
            var f = Path.Combine(Application.dataPath ?? "", "Resources", path + ".txt");
            return File.Exists(f) ? new TextAsset(File.ReadAllText(f)) { name = Path.GetFileName(path) } as T : null;
        }
    }

    // Unity's remote settings arrive once a start: here, on the first frame after a handler subscribes, from
    // RemoteSettings.txt (one key=value a line) beside the saved data, which stands in for the settings server.
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();
        public static event UpdatedEventHandler Updated;
        static bool arrived;
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) ? v : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
        internal static void arrive()
        {
            if (arrived || Updated == null) return;
            arrived = true;
            var f = Path.Combine(Application.persistentDataPath ?? "", "RemoteSettings.txt");
            if (File.Exists(f))
                foreach (var line in File.ReadAllLines(f))
                    if (line.IndexOf('=') is int i && i > 0) values[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
            Updated();
        }
        internal static void reset() { values.Clear(); Updated = null; arrived = false; }
    }
}

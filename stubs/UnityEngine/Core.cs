// Stand-in for Unity's engine (UnityEngine): objects, hierarchy, behaviours, coroutines and the frame loop that Paper Lotus uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string _name = "";
        public virtual string name { get => _name; set => _name = value; }

        static bool dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => dead(a) || dead(b) ? dead(a) && dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public static implicit operator bool(Object o) => !dead(o);
        public override string ToString() => name + " (" + GetType().Name + ")";

        public static T Instantiate<T>(T original) where T : Object => Host.instantiate(original, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Host.instantiate(original, parent, null);
        /// <summary>
        /// The rotation argument is ignored because this stub's Transform has no rotation; Unity
        /// applies it to the clone.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Host.instantiate(original, null, position);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Host.instantiate(original, parent, position);

        public static void Destroy(Object obj, float t = 0f) { if (!dead(obj)) Host.destroys.Add((obj, Time.time + t)); }
        /// <summary>
        /// Only components are searched, so asking for GameObject finds nothing here, while Unity
        /// returns the active GameObjects.
        /// </summary>
        public static T[] FindObjectsOfType<T>() where T : Object => Host.all.OfType<T>().Where(c => ((Component)(Object)c).gameObject.activeInHierarchy).ToArray();
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // The topmost ancestor is kept across scene loads here; Unity only honours root
            // objects and warns when given a child.
            for (var t = go?.transform; t != null; t = t.parent) if (t.parent == null) t.gameObject.keep = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool self = true, keep;
        /// <summary>
        /// Any string is accepted here, unlike Unity, which throws for a tag not defined in the
        /// project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            Host.objects.Add(this);
            // Every object gets a RectTransform here; Unity gives a plain Transform unless a UI
            // component needs a RectTransform.
            attach(new RectTransform());
        }

        public Transform transform => (Transform)comps[0];
        public GameObject gameObject => this;
        public bool activeSelf => self;
        public bool activeInHierarchy => !destroyed && self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool active => activeInHierarchy;

        public void SetActive(bool value)
        {
            if (self == value || destroyed) return;
            bool was = activeInHierarchy;
            self = value;
            if (was != activeInHierarchy) Host.activation(this, !was);
        }

        internal Component attach(Component c)
        {
            c.go = this;
            comps.Add(c);
            if (c is Transform) return c;
            Host.all.Add(c);
            if (c is MonoBehaviour mb && activeInHierarchy && Host.defer == 0) Host.wake(mb);
            return c;
        }

        public T AddComponent<T>() where T : Component => transform as T ?? (T)attach((Component)Activator.CreateInstance(typeof(T), true));

        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => !activeInHierarchy ? default
            : comps.OfType<T>().Concat(transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).Where(r => r != null)).FirstOrDefault();

        public static GameObject Find(string name)
        {
            var parts = name.Split('/', 2);
            foreach (var g in Host.objects)
                if (g.name == parts[0] && g.activeInHierarchy)
                {
                    if (parts.Length == 1) return g;
                    var t = g.transform.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            return null;
        }

        public void SendMessage(string methodName, object value = null)
        {
            bool found = false;
            // Messages reach inactive objects here, whereas Unity does not send them to inactive
            // objects.
            foreach (var mb in comps.OfType<MonoBehaviour>().ToList())
                for (var ty = mb.GetType(); ty != typeof(MonoBehaviour); ty = ty.BaseType)
                {
                    var m = ty.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == methodName && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length == (value == null ? 0 : 1) ? 0 : 1).FirstOrDefault();
                    if (m == null) continue;
                    var ps = m.GetParameters();
                    try { m.Invoke(mb, ps.Length == 0 ? null : new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) }); }
                    catch (TargetInvocationException e) { Host.fail(e); }
                    found = true;
                    break;
                }
            if (!found) Console.Error.WriteLine("SendMessage " + methodName + " has no receiver! (" + name + ")");
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This stub has no enabled flag, so a behaviour counts as active and enabled whenever its
        /// object is active in the hierarchy, unlike Unity's Behaviour.enabled.
        /// </summary>
        public bool isActiveAndEnabled => go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Host.routines.Add(c);
            if (!go.activeInHierarchy) Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
            c.step();
            return c;
        }
        public void StopCoroutine(Coroutine routine) => routine.done = true;
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            for (var t = p; t != null; t = t._parent) if (t == this) return;
            Vector3 pos = position; Vector3 scale = lossyScale;
            bool was = go.activeInHierarchy;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (worldPositionStays) { position = pos; localScale = div(scale, p == null ? Vector3.one : p.lossyScale); }
            if (was != go.activeInHierarchy) Host.activation(go, !was);
        }

        static float d(float a, float b) => b == 0 ? 0 : a / b;
        static Vector3 div(Vector3 a, Vector3 b) => new Vector3(d(a.x, b.x), d(a.y, b.y), d(a.z, b.z));
        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition);
            set => localPosition = _parent == null ? value : div(value - _parent.position, _parent.lossyScale);
        }
        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        public int childCount => children.Count;
        public int GetChildCount() => children.Count;
        public Transform GetChild(int i) => children[i];
        public int GetSiblingIndex() => _parent.children.IndexOf(this);
        public void SetSiblingIndex(int i)
        {
            _parent.children.Remove(this);
            _parent.children.Insert(Math.Clamp(i, 0, _parent.children.Count), this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done, endOfFrame;
        internal int frame;
        internal float until;

        internal bool ready => !done && !endOfFrame && Host.frame >= frame && Time.time >= until - 1e-4f;

        internal void step()
        {
            endOfFrame = false; until = 0; frame = Host.frame + 1;
            if (!owner || !owner.go.activeInHierarchy) { done = true; return; }
            try { done = !routine.MoveNext(); }
            catch (Exception e) { Host.fail(e); done = true; return; }
            if (routine.Current is WaitForSeconds w) until = Time.time + w.seconds;
            else if (routine.Current is WaitForEndOfFrame) endOfFrame = true;
        }
    }

    public static class Host
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> all = new List<Component>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int frame, defer;
        internal static string scene = "", pendingScene;
        public static bool quitRequested;

        public static void registerScene(string name, Action builder) => scenes[name] = builder;

        public static void reset()
        {
            foreach (var g in objects.ToList()) if (g.transform.parent == null) destroyNow(g);
            objects.Clear(); all.Clear(); routines.Clear(); destroys.Clear();
            frame = 0; defer = 0; scene = ""; pendingScene = null; quitRequested = false;
            Input.reset(); RemoteSettings.reset(); PlayerPrefs.data = null; Random.InitState(0);
            Application.targetFrameRate = -1; Application.systemLanguage = SystemLanguage.English;
        }

        public static void loadScene(string name)
        {
            if (!scenes.TryGetValue(name, out var builder)) { Console.Error.WriteLine("Scene '" + name + "' couldn't be loaded: not registered"); return; }
            foreach (var g in objects.ToList()) if (g.transform.parent == null && !g.keep) destroyNow(g);
            scene = scenes.Keys.First(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
            defer++;
            try { builder(); } finally { defer--; }
            wakeAll();
        }
        internal static void requestLoad(string name) => pendingScene = name;

        public static void runSeconds(float s) => runFrames((int)Math.Ceiling(s * 60 - 1e-3));
        public static void runFrames(int n) { for (int i = 0; i < n; i++) runFrame(); }

        static void runFrame()
        {
            frame++;
            Input.next();
            RemoteSettings.arrive();
            // Only Awake, OnEnable, Start and Update are called by this stub; Unity also calls
            // FixedUpdate, LateUpdate, OnDisable and OnDestroy.
            foreach (var mb in behaviours())
                if (!mb.started && mb.awake && mb.isActiveAndEnabled && !mb.destroyed)
                {
                    mb.started = true;
                    if (call(mb, "Start") is IEnumerator e) mb.StartCoroutine(e);
                }
            foreach (var mb in behaviours())
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) call(mb, "Update");
            foreach (var c in routines.ToList()) if (c.ready) c.step();
            foreach (var a in all.OfType<Animator>().ToList()) if (!a.destroyed && a.isActiveAndEnabled) a.advance(Time.deltaTime);
            foreach (var c in routines.ToList()) if (!c.done && c.endOfFrame) c.step();
            routines.RemoveAll(c => c.done);
            foreach (var d in destroys.ToList())
                if (d.at <= Time.time + 1e-4f) { destroys.Remove(d); destroyNow(d.obj); }
            if (pendingScene != null) { var s = pendingScene; pendingScene = null; loadScene(s); }
        }

        public static void setMouse(bool held, Vector3 worldPoint) { Input.nextHeld = held; Input.nextPos = worldPoint; }
        public static void pressKey(KeyCode k) => Input.nextKeys.Add(k);
        public static List<GameObject> roots() => objects.Where(g => g.transform.parent == null && !g.destroyed).ToList();

        static List<MonoBehaviour> behaviours() => all.OfType<MonoBehaviour>().ToList();

        internal static object call(MonoBehaviour mb, string name)
        {
            var t = mb.GetType();
            if (!methods.TryGetValue((t, name), out var m))
            {
                for (var ty = t; ty != typeof(MonoBehaviour) && m == null; ty = ty.BaseType)
                    m = ty.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(t, name)] = m;
            }
            try { return m?.Invoke(mb, null); }
            catch (TargetInvocationException e) { fail(e); return null; }
        }
        internal static void fail(Exception e) => Console.Error.WriteLine(e.InnerException ?? e);

        internal static void wake(MonoBehaviour mb)
        {
            if (mb.awake || mb.destroyed) return;
            mb.awake = true;
            call(mb, "Awake");
            if (mb.isActiveAndEnabled) call(mb, "OnEnable");
        }
        static void wakeAll() { foreach (var mb in behaviours()) if (!mb.awake && mb.go.activeInHierarchy) wake(mb); }

        internal static void activation(GameObject g, bool on)
        {
            var list = new List<MonoBehaviour>();
            void walk(Transform t) { list.AddRange(t.gameObject.comps.OfType<MonoBehaviour>()); foreach (var c in t.children) if (c.gameObject.self) walk(c); }
            walk(g.transform);
            // Deactivation here only stops coroutines; Unity also calls OnDisable.
            if (!on)
            {
                foreach (var c in routines) if (list.Contains(c.owner)) c.done = true;
                return;
            }
            if (defer > 0) return;
            foreach (var mb in list)
                if (!mb.awake) wake(mb);
                else call(mb, "OnEnable");
        }

        internal static void destroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject g)
            {
                // No OnDisable or OnDestroy is called when an object is destroyed here, unlike
                // Unity.
                if (g.activeInHierarchy) activation(g, false);
                var tr = g.transform;
                tr._parent?.children.Remove(tr);
                tr._parent = null;
                void kill(Transform t)
                {
                    foreach (var c in t.children.ToList()) kill(c);
                    foreach (var c in t.gameObject.comps.ToList()) destroyComp(c);
                    t.gameObject.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                kill(tr);
            }
            else if (o is Component c && !(c is Transform))
            {
                destroyComp(c);
                c.go.comps.Remove(c);
            }
            else o.destroyed = true;
        }
        static void destroyComp(Component c)
        {
            if (c is MonoBehaviour mb) foreach (var r in routines) if (r.owner == mb) r.done = true;
            c.destroyed = true;
            all.Remove(c);
        }

        internal static T instantiate<T>(T original, Transform parent, Vector3? pos) where T : Object
        {
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) return (T)clone(original, new Dictionary<Object, Object>());
            var map = new Dictionary<Object, Object>();
            defer++;
            GameObject copy;
            try
            {
                copy = cloneTree(src, map);
                copy.name = src.name + "(Clone)";
                // Game types have only their public, non-readonly fields copied, so private
                // [SerializeField] fields keep their initial values; Unity copies those too.
                foreach (var kv in map) if (kv.Key is Component c && !(c is Transform)) copyFields(c, (Component)kv.Value, map);
                var t = copy.transform;
                if (parent != null) t.SetParent(parent, false);
                else t.localPosition = src.transform.position;
                if (pos != null) t.position = pos.Value;
            }
            finally { defer--; }
            if (copy.activeInHierarchy) activation(copy, true);
            return (T)map[original];
        }

        static GameObject cloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name) { self = src.self, tag = src.tag };
            map[src] = g;
            var st = src.transform;
            var t = g.transform;
            ((RectTransform)t).sizeDelta = ((RectTransform)st).sizeDelta;
            t.localPosition = st.localPosition; t.localScale = st.localScale;
            map[st] = t;
            foreach (var c in src.comps.Skip(1)) map[c] = g.attach((Component)Activator.CreateInstance(c.GetType(), true));
            foreach (var ch in st.children)
            {
                var cg = cloneTree(ch.gameObject, map);
                cg.transform._parent = t;
                t.children.Add(cg.transform);
            }
            return g;
        }

        static void copyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (var ty = from.GetType(); ty != null && ty != typeof(Object) && ty != typeof(Component) && ty != typeof(Behaviour) && ty != typeof(MonoBehaviour) && ty != typeof(object); ty = ty.BaseType)
            {
                bool engine = ty.Namespace?.StartsWith("UnityEngine") == true;
                foreach (var f in ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (engine || (f.IsPublic && !f.IsInitOnly))
                    {
                        var v = remap(f.GetValue(from), map);
                        if (v != skip) f.SetValue(to, v);
                    }
            }
        }

        static readonly object skip = new object();
        static object remap(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var c) ? c : o;
                case string _: return v;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(keep(a.GetValue(i), map), i);
                    return na;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l) nl.Add(keep(e, map));
                    return nl;
            }
            var ty = v.GetType();
            if (ty.IsValueType) return v;
            if (typeof(Delegate).IsAssignableFrom(ty) || ty.Assembly == typeof(object).Assembly || !ty.IsDefined(typeof(SerializableAttribute))) return skip;
            return clone(v, map);
        }
        static object keep(object v, Dictionary<Object, Object> map) { var r = remap(v, map); return r == skip ? v : r; }

        static object clone(object v, Dictionary<Object, Object> map)
        {
            var n = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType());
            for (var ty = v.GetType(); ty != null && ty != typeof(object); ty = ty.BaseType)
                foreach (var f in ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.Name != nameof(Object.destroyed)) f.SetValue(n, keep(f.GetValue(v), map));
            return n;
        }
    }
}

// Stand-in for the Unity engine: the player loop that wakes objects, runs their messages and
// coroutines frame by frame, destroys objects and loads scenes. The host's part (not Unity's API)
// is the public members: register scenes, start one, run frames, press a key, reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>
        /// Every frame advances unscaled time by exactly 0.02 s, and FixedUpdate with one physics
        /// step runs once per frame, only while timeScale &gt; 0. Unity instead measures frame time
        /// from real time and runs FixedUpdate zero or more times per frame at fixedDeltaTime.
        /// </summary>
        public const float FrameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysPressed = new HashSet<KeyCode>();
        internal static Scene activeScene = new Scene { name = "", buildIndex = -1 };
        internal static AsyncOperation pendingLoad;
        internal static int frame;
        static double scaledTime, unscaledTime;
        // Waits end within this margin, so that a wait of whole frames takes exactly those frames.
        const float Margin = 1e-4f;
        static List<GameObject> building;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Registers a scene; scenes take build indices in the order they are added.</summary>
        public static void AddScene(string name, Action build) { scenes.Add((name, build)); }

        /// <summary>Loads a registered scene at once, as the player does on start.</summary>
        public static void Start(string sceneName)
        {
            var op = SceneManager.Request(scenes.FindIndex(s => s.name == sceneName));
            if (op != null) { pendingLoad = null; Load(op); }
        }

        /// <summary>Builds objects as a scene does: they wake (Awake of all, then OnEnable) only when the build is done.</summary>
        public static void Build(Action build)
        {
            var made = building = new List<GameObject>();
            try { build(); } finally { building = null; }
            foreach (var g in made.Where(g => g.activeInHierarchy))
                foreach (var b in g.GetComponents<MonoBehaviour>())
                    if (!b.awoken) { b.awoken = true; Call(b, "Awake", null); }
            foreach (var g in made) Sync(g);
        }

        /// <summary>The key counts as pressed (Input.GetKeyDown) during the next frame.</summary>
        public static void Press(KeyCode key) { keysPressed.Add(key); }

        public static void Run(float seconds) { for (int i = 0, n = (int)Math.Round(seconds / FrameTime); i < n; i++) Frame(); }

        public static void Frame()
        {
            frame++;
            keysDown.Clear(); keysDown.UnionWith(keysPressed); keysPressed.Clear();
            Time.deltaTime = FrameTime * Time.timeScale;
            scaledTime += (double)FrameTime * Time.timeScale;
            unscaledTime += FrameTime;
            Time.time = (float)scaledTime;
            Time.unscaledTime = (float)unscaledTime;

            foreach (var b in Behaviours().Where(b => !b.started)) { b.started = true; Call(b, "Start", null); }
            if (Time.timeScale > 0)
            {
                foreach (var b in Behaviours().Where(b => b.started)) Call(b, "FixedUpdate", null);
                Physics.Step(FrameTime * Time.timeScale);
            }
            foreach (var b in Behaviours().Where(b => b.started)) Call(b, "Update", null);
            // Only a yield of null, WaitForSeconds or WaitForEndOfFrame is ever resumed here. In
            // Unity, yielding 0 or another object waits one frame, WaitForFixedUpdate resumes
            // after FixedUpdate, and a yielded Coroutine or AsyncOperation resumes when it ends.
            // In this host, such a coroutine stays waiting for good.
            foreach (var c in coroutines.Where(c => c.frame < frame && (c.waitFor == null || (c.waitFor is WaitForSeconds && Time.time + Margin >= c.until))).ToList()) Resume(c);
            foreach (var b in Behaviours().Where(b => b.started)) Call(b, "LateUpdate", null);
            foreach (var c in coroutines.Where(c => c.waitFor is WaitForEndOfFrame).ToList()) Resume(c);

            foreach (var d in destroyQueue.Where(d => d.at <= Time.time + Margin).ToList()) { destroyQueue.Remove(d); DestroyNow(d.obj); }
            // An async load reports 0.9 at the end of the frame it was asked in and happens a frame later.
            if (pendingLoad != null && pendingLoad.async && pendingLoad.progress < 0.9f) pendingLoad.progress = 0.9f;
            else if (pendingLoad != null) { var op = pendingLoad; pendingLoad = null; Load(op); }
        }

        /// <summary>Clears the whole engine state between runs.</summary>
        public static void Reset()
        {
            foreach (var g in objects) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
            objects.Clear(); coroutines.Clear(); destroyQueue.Clear(); scenes.Clear(); keysDown.Clear(); keysPressed.Clear();
            activeScene = new Scene { name = "", buildIndex = -1 };
            pendingLoad = null; building = null; frame = 0; scaledTime = unscaledTime = 0;
            Time.time = Time.unscaledTime = Time.deltaTime = 0f; Time.timeScale = 1f;
            PlayerPrefs.DeleteAll(); Physics.Clear(); Gizmos.Clear(); Application.lastURL = null; Random.InitState(0);
        }

        static void Load(AsyncOperation op)
        {
            foreach (var g in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(g);
            destroyQueue.Clear();
            activeScene = new Scene { name = scenes[op.sceneIndex].name, buildIndex = op.sceneIndex };
            Build(scenes[op.sceneIndex].build);
            op.progress = 1f;
        }

        internal static void Register(GameObject g) { objects.Add(g); building?.Add(g); }

        static List<MonoBehaviour> Behaviours() { return objects.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => b.on && !b.destroyed).ToList(); }

        /// <summary>Brings the object's behaviours (and its children's) in line with its activity: Awake, OnEnable, OnDisable.</summary>
        internal static void Sync(GameObject g)
        {
            if (building != null && building.Contains(g) || g.destroyed) return;
            foreach (var b in g.GetComponents<MonoBehaviour>()) Sync(b);
            foreach (var child in g.transform.children.ToList()) Sync(child.gameObject);
        }

        internal static void Sync(MonoBehaviour b)
        {
            var g = b.gameObject;
            if (building != null && building.Contains(g) || b.destroyed) return;
            bool active = g.activeInHierarchy;
            if (active && !b.awoken) { b.awoken = true; Call(b, "Awake", null); }
            if (!active) coroutines.RemoveAll(c => c.owner == b);
            bool on = active && b.enabled && !b.destroyed;
            if (on && !b.on) { b.on = true; Call(b, "OnEnable", null); }
            else if (!on && b.on) { b.on = false; Call(b, "OnDisable", null); }
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return methods[(type, name)] = m;
        }

        /// <summary>Calls a message on a behaviour as the engine does; an exception is logged, not thrown.</summary>
        internal static bool Call(MonoBehaviour b, string name, object arg)
        {
            var m = Method(b.GetType(), name);
            if (m == null) return false;
            try
            {
                var result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator e) StartCoroutine(b, e, null);
            }
            catch (TargetInvocationException ex) { Debug.LogError(ex.InnerException); }
            return true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + owner.gameObject.name + "' is inactive!"); return null; }
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        static void Resume(Coroutine c)
        {
            if (!coroutines.Contains(c)) return;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception ex) { Debug.LogError(ex); more = false; }
            if (!more) { coroutines.Remove(c); return; }
            c.waitFor = c.routine.Current;
            c.frame = frame;
            if (c.waitFor is WaitForSeconds w) c.until = Time.time + w.seconds;
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject g)
            {
                g.transform.parent?.children.Remove(g.transform);
                Retire(g);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour b) Retire(b);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        static void Retire(GameObject g)
        {
            foreach (var b in g.GetComponents<MonoBehaviour>()) Retire(b);
            foreach (var child in g.transform.children.ToList()) Retire(child.gameObject);
            g.destroyed = true;
            foreach (var c in g.components) c.destroyed = true;
            objects.Remove(g);
        }

        static void Retire(MonoBehaviour b)
        {
            if (b.on) { b.on = false; Call(b, "OnDisable", null); }
            if (b.awoken) Call(b, "OnDestroy", null);
            coroutines.RemoveAll(x => x.owner == b);
        }

        /// <summary>Gives a new script's serialized fields the values the engine's serializer gives them:
        /// empty arrays, lists and strings, and new instances of serializable classes.</summary>
        internal static void Serialize(Component c)
        {
            if (c.GetType().Assembly == typeof(Object).Assembly) return;
            for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.GetValue(c) != null || !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    var ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) || Attribute.IsDefined(ft, typeof(SerializableAttribute)) && ft.IsClass && !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                        f.SetValue(c, Activator.CreateInstance(ft));
                }
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            var source = original is Component oc ? oc.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            var copy = Copy(source, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                CopyFields(pair.Key, pair.Value, map);
            copy.transform.localPosition = position ?? source.transform.position;
            copy.transform.localRotation = rotation ?? source.transform.rotation;
            Sync(copy);
            return original is Component ? map[original] : copy;
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name + (map.Count == 0 ? "(Clone)" : "")) { tag = source.tag, layer = source.layer };
            copy.activeSelfValue = source.activeSelfValue;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localScale = source.transform.localScale;
            foreach (var c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType());
                cc.name = copy.name;
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (var child in source.transform.children)
            {
                var cg = Copy(child.gameObject, map);
                cg.transform.SetParentLocal(copy.transform, child);
            }
            return copy;
        }

        // Copies what the engine serializes: public and [SerializeField] fields of scripts, every field of engine components.
        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour fb) ((Behaviour)to).SetEnabledSilently(fb.enabled);
            bool engine = from.GetType().Assembly == typeof(Object).Assembly;
            for (var t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    object v = f.GetValue(from);
                    if (v is Object o) v = map.TryGetValue(o, out var m) ? m : o;
                    else if (v is Array a) { var na = (Array)a.Clone(); for (int i = 0; i < na.Length; i++) if (na.GetValue(i) is Object e && map.TryGetValue(e, out var me)) na.SetValue(me, i); v = na; }
                    else if (v is IList l && v.GetType().IsGenericType) { var nl = (IList)Activator.CreateInstance(v.GetType()); foreach (var e in l) nl.Add(e is Object eo && map.TryGetValue(eo, out var me) ? me : e); v = nl; }
                    else if (v != null && !v.GetType().IsValueType && !(v is string)) continue;
                    f.SetValue(to, v);
                }
        }
    }
}

// Stand-in for the Unity engine: the host program's side, which plays Unity's part (not the real engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host program's side: plays Unity's part (player loop, scenes, resources, messages).</summary>
    public static class Host
    {
        /// <summary>Length of one frame of unscaled time.</summary>
        public static float FrameTime = 1f / 30f;
        /// <summary>Debug.Log* write to the console only when set.</summary>
        public static bool Verbose;
        /// <summary>Overrides SystemInfo.deviceUniqueIdentifier when set.</summary>
        public static string DeviceId;
        /// <summary>Exceptions thrown by messages, coroutines and clip events (Unity logs them and goes on).</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<AsyncOperation> sceneLoads = new List<AsyncOperation>();
        internal static readonly Dictionary<string, Func<Object>> resources = new Dictionary<string, Func<Object>>();
        internal static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        internal static readonly Dictionary<string, List<(float time, string method)>> clipEvents = new Dictionary<string, List<(float, string)>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, Type), MethodInfo> methods = new Dictionary<(Type, string, Type), MethodInfo>();
        internal static List<Component> held;   // created inside Build, waiting for Awake
        internal static string sceneName = "";
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        static bool endOfFrame;

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void RegisterResource(string path, Func<Object> factory) { resources[path] = factory; loaded.Remove(path); }
        public static void RegisterClipEvent(string stateName, float time, string methodName)
        {
            if (!clipEvents.TryGetValue(stateName, out var list)) clipEvents[stateName] = list = new List<(float, string)>();
            list.Add((time, methodName));
        }

        /// <summary>Key is down (Input.GetKeyDown) during the next frame.</summary>
        public static void PressKey(KeyCode key) { pressed.Add(key); }

        public static void Build(Action build) { Build<object>(() => { build(); return null; }); }

        /// <summary>Awake/OnEnable of the components created inside run at the end, in creation order.</summary>
        public static T Build<T>(Func<T> build)
        {
            bool outer = held == null;
            if (outer) held = new List<Component>();
            try { return build(); }
            finally
            {
                if (outer)
                {
                    var list = held;
                    held = null;
                    foreach (var c in list) c.held = false;
                    foreach (var c in list) Refresh(c);
                }
            }
        }

        /// <summary>Destroys every root not kept by DontDestroyOnLoad, then builds the registered scene.</summary>
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out var build)) throw new ArgumentException("Scene '" + name + "' is not registered (Host.RegisterScene).");
            foreach (var go in objects.ToArray())
                if (go.transform.parent == null && !go.kept && !go.asset) DestroyNow(go);
            sceneName = name;
            Build(build);
        }

        internal static void CheckScene(string name)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered (Host.RegisterScene).");
        }

        public static void ApplicationPause(bool pause) { foreach (var c in Live().Where(c => c.on)) Send(c, "OnApplicationPause", typeof(bool), pause); }
        public static void ApplicationQuit() { foreach (var c in Live().Where(c => c.on)) Send(c, "OnApplicationQuit"); }
        public static void TriggerEnter(GameObject target, Collider other)
        {
            if (target.activeInHierarchy) foreach (var c in target.components.ToArray()) if (c.awoken) Send(c, "OnTriggerEnter", typeof(Collider), other);
        }

        public static void Tick(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds / FrameTime - 1e-3); n > 0; n--) Frame();
        }

        /// <summary>One frame: scene loads, Start, FixedUpdate steps, Update, coroutines, animator events, end of frame, destroys.</summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.unscaledDelta = FrameTime;
            Time.realtime += FrameTime;
            Time.delta = FrameTime * Time.timeScale;
            Time.now += Time.delta;
            keys = pressed;
            pressed = new HashSet<KeyCode>();

            foreach (var op in sceneLoads.ToArray())
            {
                if (op.progress < 0.9f) op.progress = 0.9f;
                else if (op.allowSceneActivation) { sceneLoads.Remove(op); LoadScene(op.scene); op.progress = 1; op.isDone = true; }
            }
            foreach (var c in Live()) if (c.on && !c.started && c is MonoBehaviour) { c.started = true; Send(c, "Start"); }
            Time.inFixed = true;
            while (Time.fixedNow + Time.fixedDeltaTime <= Time.now)
            {
                Time.fixedNow += Time.fixedDeltaTime;
                foreach (var c in Live()) if (c.on && c.started && !Pending(c)) Send(c, "FixedUpdate");
                foreach (var body in Live().OfType<Rigidbody>()) body.Fall(Time.fixedDeltaTime);
            }
            Time.inFixed = false;
            // Unity also sends LateUpdate each frame, after Update and the animation step; this
            // stub never sends LateUpdate, so that method never runs here.
            foreach (var c in Live()) if (c.on && c.started && !Pending(c)) Send(c, "Update");
            RunCoroutines(false);
            foreach (var a in Live().OfType<Animator>()) if (a.on) a.Advance(Time.delta);
            RunCoroutines(true);
            while (toDestroy.Count > 0)
            {
                var list = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            keys = new HashSet<KeyCode>();
        }

        /// <summary>Destroys every object now and clears registries, coroutines, time, settings and PlayerPrefs in memory.</summary>
        public static void Reset()
        {
            held = null;
            for (int i = 0; i < 5 && objects.Count > 0; i++)
                foreach (var go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            foreach (var go in objects) go.destroyed = true;
            foreach (var c in components) c.destroyed = true;
            objects.Clear(); components.Clear(); coroutines.Clear(); toDestroy.Clear(); sceneLoads.Clear();
            resources.Clear(); loaded.Clear(); clipEvents.Clear(); scenes.Clear(); Errors.Clear();
            keys.Clear(); pressed.Clear();
            sceneName = "";
            DeviceId = null;
            Time.Reset();
            Application.Reset();
            Screen.width = 1280; Screen.height = 720;
            PlayerPrefs.store = null;
        }

        // Destroy was called on the component or its object this frame: it gets no further message.
        static bool Pending(Component c) => toDestroy.Contains(c) || toDestroy.Contains(c.gameObject);

        // Live, active-in-hierarchy components of scene objects (not assets), in creation order.
        internal static List<Component> Live() => components.Where(c => !c.destroyed && c.gameObject.activeInHierarchy).ToList();

        // Brings Awake/OnEnable/OnDisable in line with the component's state, like Unity does.
        internal static void Refresh(Component c)
        {
            if (c.destroyed || c.held) return;
            bool active = c.gameObject.activeInHierarchy;
            if (active && !c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
                active = c.gameObject.activeInHierarchy;
            }
            if (!active && c is MonoBehaviour m) m.StopAllCoroutines();
            bool on = active && c.awoken && !c.destroyed && (!(c is Behaviour b) || b.enabled);
            if (on == c.on) return;
            c.on = on;
            if (on && c is Animator a && a.defaultState != null) a.Enter(a.defaultState);
            Send(c, on ? "OnEnable" : "OnDisable");
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (var c in go.Tree().SelectMany(g => g.components).ToArray()) Refresh(c);
        }

        internal static void DestroyNow(Object o)
        {
            if (!o) return;
            // Unity logs an error when asked to destroy a Transform; this stub ignores the request
            // silently.
            if (o is Transform) return;
            var go = o as GameObject;
            var tree = go != null ? go.Tree().ToArray() : new GameObject[0];
            var comps = go != null ? tree.SelectMany(g => g.components).ToArray() : new[] { o as Component };
            if (comps[0] == null) { o.destroyed = true; return; }   // a plain asset (texture, clip...)
            foreach (var c in comps)
            {
                if (c is MonoBehaviour m) m.StopAllCoroutines();
                if (c.on) { c.on = false; Send(c, "OnDisable"); }
            }
            foreach (var c in comps) if (c.awoken) Send(c, "OnDestroy");
            foreach (var c in comps)
            {
                c.destroyed = true;
                components.Remove(c);
                if (go == null) c.gameObject.components.Remove(c);
            }
            if (go != null) go.transform.Detach();
            foreach (var g in tree) { g.destroyed = true; objects.Remove(g); }
        }

        // Unity's inspector defaults: null strings become "", Lists empty, [Serializable] classes new.
        internal static void InitFields(object o, int depth)
        {
            if (depth > 7) return;
            for (var t = o.GetType(); t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var ft = f.FieldType;
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || ft.IsValueType || f.GetValue(o) != null) continue;
                    object v = null;
                    // Unity's serializer gives a null public or [SerializeField] array an empty
                    // array; this stub leaves array fields null because arrays fall through every
                    // branch below.
                    if (ft == typeof(string)) v = "";
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
                    else if (ft.IsClass && !ft.IsAbstract && !ft.IsArray && ft.IsDefined(typeof(SerializableAttribute), false)
                        && !typeof(Object).IsAssignableFrom(ft) && !(ft.Namespace ?? "").StartsWith("System") && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        v = Activator.CreateInstance(ft);
                        InitFields(v, depth + 1);
                    }
                    if (v != null) f.SetValue(o, v);
                }
        }

        // A message method by name on the class hierarchy, private ones too (the most derived declaration).
        internal static MethodInfo Method(Type type, string name, Type arg = null)
        {
            if (methods.TryGetValue((type, name, arg), out var m)) return m;
            var types = arg == null ? Type.EmptyTypes : new[] { arg };
            if (typeof(MonoBehaviour).IsAssignableFrom(type))
                for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, types, null);
            return methods[(type, name, arg)] = m;
        }

        internal static void Send(Component c, string name, Type arg = null, object value = null)
        {
            var m = Method(c.GetType(), name, arg);
            if (m == null) return;
            try
            {
                if (m.Invoke(c, arg == null ? null : new[] { value }) is IEnumerator e) ((MonoBehaviour)c).StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Error(e.InnerException); }
        }

        internal static void Error(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine(Verbose ? e.ToString() : "[Unity stand-in] " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
        }

        // Advances a coroutine to its next yield.
        internal static void Step(Coroutine co)
        {
            object cur;
            try
            {
                if (!co.routine.MoveNext()) { Finish(co); return; }
                cur = co.routine.Current;
            }
            catch (Exception e) { Error(e); Finish(co); return; }
            co.frame = Time.frameCount;
            co.endOfFrame = endOfFrame;
            if (cur is IEnumerator nested) cur = co.owner.StartCoroutine(nested);
            co.wait = cur;
            if (cur is WaitForSeconds s) co.until = Time.now + s.seconds;
            if (cur is WaitForSecondsRealtime r) co.until = Time.realtime + r.time;
        }

        static void Finish(Coroutine co) { co.done = true; coroutines.Remove(co); }

        internal static void Stop(Predicate<Coroutine> match)
        {
            foreach (var co in coroutines.FindAll(match)) Finish(co);
        }

        static bool Ready(Coroutine co)
        {
            if (co.wait is WaitForEndOfFrame) return endOfFrame && !(co.frame == Time.frameCount && co.endOfFrame);
            if (endOfFrame || co.frame >= Time.frameCount) return false;
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.now >= co.until;
                case WaitForSecondsRealtime _: return Time.realtime >= co.until;
                case Coroutine nested: return nested.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        static void RunCoroutines(bool atEndOfFrame)
        {
            endOfFrame = atEndOfFrame;
            for (bool moved = true; moved;)
            {
                moved = false;
                foreach (var co in coroutines.ToArray())
                    if (!co.done && Ready(co)) { Step(co); moved = true; }
            }
            endOfFrame = false;
        }
    }
}

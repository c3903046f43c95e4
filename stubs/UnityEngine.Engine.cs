// Stand-in for the Unity player loop: scenes, the object lifecycle (Awake, OnEnable, Start, FixedUpdate,
// Update, LateUpdate, OnDisable, OnDestroy), coroutines, Invoke, Destroy, Instantiate, time and input.
// The host registers a builder for each scene and calls Frame() for each frame (1/60 s of game time).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float at, float repeat)> invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<(string name, AsyncOperation op)> pendingLoads = new List<(string, AsyncOperation)>();
        static List<Behaviour> building;
        static float fixedAccumulator;
        static readonly MainThreadScheduler scheduler = new MainThreadScheduler();
        internal static readonly HashSet<string> pressed = new HashSet<string>();
        static readonly HashSet<string> nextPressed = new HashSet<string>();
        internal static bool mouseNow, mousePrev, mouseNext;
        internal static Vector3 mousePos;

        public static string ActiveScene { get; private set; } = "";
        public static int FrameCount { get; private set; }

        public static void RegisterScene(string name, Action builder) => builders[name] = builder;

        /// <summary>Marks an object (and what is under it) as an asset: out of the scene, only cloned by Instantiate.</summary>
        public static GameObject MakePrefab(GameObject go) { go.isAsset = true; return go; }

        public static void PressKey(string name) { lock (nextPressed) nextPressed.Add(name); }
        public static void SetMouse(Vector3 position, bool down) { mousePos = position; mouseNext = down; }

        public static void LoadScene(string name, AsyncOperation op)
        {
            if (!builders.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' is not registered");
            pendingLoads.Add((name, op));
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

        public static void Frame()
        {
            var task = new Task(FrameBody);
            task.RunSynchronously(scheduler);   // scripts' task continuations come back to this loop
            if (task.IsFaulted) throw task.Exception.InnerException;
        }

        static void FrameBody()
        {
            foreach (var load in pendingLoads.ToList())
            {
                pendingLoads.Remove(load);
                LoadNow(load.name);
                if (load.op != null) load.op.isDone = true;
            }
            scheduler.RunQueued();

            FrameCount++;
            lock (nextPressed) { pressed.Clear(); pressed.UnionWith(nextPressed); nextPressed.Clear(); }
            mousePrev = mouseNow; mouseNow = mouseNext;
            Time.unscaledDeltaTime = FrameTime;
            // realtimeSinceStartup goes up by FrameTime per frame here, so it counts frames, while
            // Unity's follows the real clock.
            Time.realtimeSinceStartup += FrameTime;
            // deltaTime is always 1/60 times timeScale here; in Unity it is the measured length of
            // the frame.
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;

            foreach (var b in Live()) if (!b.started) { b.started = true; StartBehaviour(b); }

            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                foreach (var b in Live()) if (b.started) Call(b, "FixedUpdate", null);
                Physics2D.Step(Time.fixedDeltaTime);
            }

            foreach (var b in Live()) if (b.started) Call(b, "Update", null);
            RunInvokes();
            RunCoroutines(false);
            Animator.UpdateAll(Time.unscaledDeltaTime);
            foreach (var b in Live()) if (b.started) Call(b, "LateUpdate", null);
            RunCoroutines(true);
            foreach (var d in destroys.ToList())
                if (d.at <= Time.time) { destroys.Remove(d); DestroyNow(d.obj); }
        }

        static List<Behaviour> Live() => behaviours.Where(b => b.live && !b.isDestroyed).ToList();

        static void StartBehaviour(Behaviour b)
        {
            var m = FindMethod(b.GetType(), "Start", 0);
            if (m == null) return;
            if (m.ReturnType == typeof(IEnumerator) && b is MonoBehaviour mb)
                StartCoroutine(mb, (IEnumerator)Call(b, "Start", null), "Start");
            else Call(b, "Start", null);
        }

        // ---------- messages ----------
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        static MethodInfo FindMethod(Type type, string name, int args)
        {
            var key = (type, name, args);
            if (methodCache.TryGetValue(key, out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length >= args && x.GetParameters().Skip(args).All(p => p.HasDefaultValue))
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methodCache[key] = m;
        }

        // the method a message calls: one that takes the argument, else one that needs none (it then has no parameters)
        static MethodInfo Receiver(Type type, string name, bool withArg)
            => (withArg ? FindMethod(type, name, 1) : null) ?? FindMethod(type, name, 0);

        /// <summary>Calls a message on a script as Unity does; an exception is logged, not thrown.</summary>
        public static object Call(Component target, string name, object arg, bool withArg = false)
        {
            var m = Receiver(target.GetType(), name, withArg);
            if (m == null) return null;
            try
            {
                var ps = m.GetParameters();
                object[] args = null;
                if (ps.Length > 0) args = ps.Select((p, i) => withArg && i == 0 ? Convert(arg, p.ParameterType) : p.DefaultValue).ToArray();
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
        }

        static object Convert(object arg, Type t)
        {
            if (arg == null || t.IsInstanceOfType(arg)) return arg;
            if (arg is GameObject go && typeof(Component).IsAssignableFrom(t)) return go.GetComponent(t);
            if (t.IsEnum) return Enum.Parse(t, arg.ToString());
            return System.Convert.ChangeType(arg, t, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static void LogException(Exception e) => Debug.LogError("Exception: " + e);

        /// <summary>Calls the message on each script of the object; false when none has it.</summary>
        internal static bool SendMessage(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (var c in go.components.ToList())
                if (c is MonoBehaviour && !c.isDestroyed && Receiver(c.GetType(), name, value != null) != null)
                {
                    received = true;
                    Call(c, name, value, value != null);
                }
            return received;
        }

        // ---------- lifecycle ----------
        internal static void Register(GameObject go) => objects.Add(go);

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.isDestroyed && !g.IsAsset).ToList();

        internal static void AddBehaviour(Behaviour b)
        {
            behaviours.Add(b);
            if (building != null && !b.gameObject.IsAsset) building.Add(b);
            else Refresh(b);
        }

        static int suspended;
        internal static void Refresh(Behaviour b)
        {
            if (suspended > 0 || b.isDestroyed || (building != null && building.Contains(b))) return;
            bool active = b.gameObject.activeInHierarchy;
            if (active && !b.awoken) { b.awoken = true; Call(b, "Awake", null); }
            if (b.isDestroyed) return;
            bool wantLive = b.gameObject.activeInHierarchy && b.enabled;
            if (wantLive && !b.live) { b.live = true; Call(b, "OnEnable", null); }
            else if (!wantLive && b.live) { b.live = false; Call(b, "OnDisable", null); }
            if (!b.gameObject.activeInHierarchy) StopCoroutines(b as MonoBehaviour, c => true);
        }

        internal static void RefreshHierarchy(GameObject go)
        {
            foreach (var b in go.GetComponentsInChildren<Behaviour>(true)) Refresh(b);
        }

        static void LoadNow(string name)
        {
            foreach (var go in SceneObjects().Where(g => g.transform.parent == null && !g.dontDestroy)) DestroyNow(go);
            ActiveScene = name;
            building = new List<Behaviour>();
            try { builders[name](); }
            finally
            {
                var built = building;
                building = null;
                foreach (var b in built) Refresh(b);
            }
        }

        /// <summary>Quits as the player does: OnApplicationQuit to every live script, then every object is destroyed.</summary>
        public static void Quit()
        {
            foreach (var b in Live()) Call(b, "OnApplicationQuit", null);
            PlayerPrefs.Save();
            foreach (var go in SceneObjects().Where(g => g.transform.parent == null)) DestroyNow(go);
        }

        internal static void DontDestroyOnLoad(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroy = true;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null)) return;
            destroys.Add((obj, t > 0 ? Time.time + t : float.MinValue));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.isDestroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) DestroyNow(c);
                go.transform.SetParent(null, false);
                go.isDestroyed = true;
                objects.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { c.isDestroyed = true; return; }
                if (c is Behaviour b)
                {
                    if (b.live) { b.live = false; Call(b, "OnDisable", null); }
                    if (b.awoken) Call(b, "OnDestroy", null);
                    StopCoroutines(b as MonoBehaviour, x => true);
                    CancelInvoke(b as MonoBehaviour, null);
                    behaviours.Remove(b);
                }
                c.gameObject.components.Remove(c);
                c.isDestroyed = true;
            }
            else obj.isDestroyed = true;
        }

        // ---------- Instantiate ----------
        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            // An original that is neither a GameObject nor a Component comes back itself,
            // uncopied, while Unity's Instantiate returns a new copy of any Object, such as a
            // Material.
            if (srcGo == null) return original;
            var map = new Dictionary<Object, Object>();
            suspended++;
            var created = new List<Behaviour>();
            GameObject Clone(GameObject src, Transform p)
            {
                var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeField = src.activeField };
                if (src.transform is RectTransform) go.AddComponent<RectTransform>();
                go.transform.CopyFrom(src.transform);
                map[src] = go; map[src.transform] = go.transform;
                if (p != null) go.transform.SetParent(p, false);
                foreach (var c in src.components.Where(c => !(c is Transform)))
                {
                    var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    go.Attach(copy);
                    map[c] = copy;
                    if (copy is Behaviour b) { b.enabledField = ((Behaviour)c).enabledField; behaviours.Add(b); created.Add(b); }
                }
                foreach (var child in src.transform.children) Clone(child.gameObject, go.transform);
                return go;
            }
            var root = Clone(srcGo, parent);
            root.name = srcGo.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component src && !(src is Transform)) CopyFields(src, pair.Value, map);
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            suspended--;
            if (building != null && !root.IsAsset) building.AddRange(created);
            else foreach (var b in created) Refresh(b);
            return map[original];
        }

        static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour) };
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    bool engineType = t.Assembly == typeof(Engine).Assembly;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!engineType && (f.FieldType.IsInterface || (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(Dictionary<,>)))) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array a)
            {
                var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map), i);
                return r;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var r = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in list) r.Add(CopyValue(x, map));
                return r;
            }
            if (v.GetType().IsSerializable && !(v is Delegate))
            {
                var r = v.GetType().IsValueType ? v : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(v.GetType());
                for (var t = v.GetType(); t != null; t = t.BaseType) // a base class's private fields too
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(r, CopyValue(f.GetValue(v), map));
                return r;
            }
            return v;
        }

        // ---------- Find ----------
        internal static GameObject Find(string path)
        {
            bool rooted = path.StartsWith("/");
            var parts = path.Trim('/').Split('/');
            foreach (var go in SceneObjects().Where(g => g.name == parts[0] && g.activeInHierarchy && (!rooted || g.transform.parent == null)))
            {
                var t = go.transform;
                foreach (var part in parts.Skip(1))
                {
                    t = t?.children.FirstOrDefault(c => c.gameObject.name == part && c.gameObject.activeInHierarchy);
                }
                if (t != null) return t.gameObject;
            }
            return null;
        }

        /// <summary>The object at a /-path, active or not (the host's commands and tests use it).</summary>
        public static GameObject FindAny(string path)
        {
            var parts = path.Trim('/').Split('/');
            foreach (var go in SceneObjects().Where(g => g.transform.parent == null && g.name == parts[0]))
            {
                var t = parts.Length == 1 ? go.transform : go.transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null) return t.gameObject;
            }
            return null;
        }

        // ---------- coroutines and Invoke ----------
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, root = routine, methodName = methodName };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.waitFor = null;
            while (!c.done)
            {
                if (c.stack.Count == 0) { c.done = true; break; }
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogException(e); c.done = true; break; }
                if (c.done) break;
                if (!moved) { c.stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator inner) { c.stack.Push(inner); continue; }
                c.waitFor = y ?? (object)0;
                c.yieldedFrame = FrameCount;
                if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                break;
            }
            if (c.done) coroutines.Remove(c);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done) continue;
                if (c.owner.isDestroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
                bool ready = c.waitFor switch
                {
                    WaitForEndOfFrame _ => endOfFrame,
                    WaitForSeconds _ => !endOfFrame && Time.time >= c.resumeAt,
                    Coroutine other => !endOfFrame && other.done,
                    AsyncOperation op => !endOfFrame && op.isDone,
                    _ => !endOfFrame && FrameCount > c.yieldedFrame,
                };
                if (ready) Step(c);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            if (owner == null) return;
            foreach (var c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToList()) { c.done = true; coroutines.Remove(c); }
        }

        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
            => invokes.Add((owner, method, Time.time + time, repeat));

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            if (owner == null) return;
            invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (var inv in invokes.OrderBy(i => i.at).ToList())
            {
                if (!invokes.Contains(inv) || inv.at > Time.time) continue;
                invokes.Remove(inv);
                if (inv.owner.isDestroyed) continue;
                if (inv.repeat > 0) invokes.Add((inv.owner, inv.method, inv.at + inv.repeat, inv.repeat));
                if (inv.owner.gameObject.activeInHierarchy) Call(inv.owner, inv.method, null);
            }
        }

        // Runs task continuations that the scripts schedule (ContinueWith) on the player loop, as the main thread.
        sealed class MainThreadScheduler : TaskScheduler
        {
            readonly Queue<Task> queue = new Queue<Task>();
            protected override void QueueTask(Task task) { lock (queue) queue.Enqueue(task); }
            protected override bool TryExecuteTaskInline(Task task, bool previouslyQueued) => !previouslyQueued && TryExecuteTask(task);
            protected override IEnumerable<Task> GetScheduledTasks() { lock (queue) return queue.ToArray(); }
            public void RunQueued()
            {
                while (true)
                {
                    Task t;
                    lock (queue) { if (queue.Count == 0) return; t = queue.Dequeue(); }
                    TryExecuteTask(t);
                }
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        /// <summary>
        /// Read-only 0.02 in this stub; Unity's fixedDeltaTime defaults to 0.02 but can be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        public static float timeScale { get; set; } = 1f;
    }
}

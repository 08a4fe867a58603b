// Stand-in for Unity's engine core (objects, components, transforms, messages, frame loop, time, logs, scenes); Unity is not here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        internal bool destroyed;
        string objName = "";
        public virtual string name { get => objName; set => objName = value; }
        public int GetInstanceID() => id;

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object u ? this == u : o is null && destroyed;
        public override int GetHashCode() => id;
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Clone(original, parent, true, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Clone(original, null, false, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Engine.Clone(original, parent, false, position, rotation);
        public static void Destroy(Object obj, float t = 0) => Engine.pendingDestroys.Add((obj, t));
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        /// <summary>
        /// Keeps the whole hierarchy above target; Unity applies DontDestroyOnLoad only to root
        /// objects and warns for others.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => Engine.GoOf(target).transform.root.gameObject.keep = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true, wasActive, keep;
        public int layer;
        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name = "New Game Object") : this(name, true) { }
        internal GameObject(string name, bool active)
        {
            this.name = name;
            selfActive = active;
            transform = new Transform();
            transform.go = this;
            components.Add(transform);
            Engine.objects.Add(this);
            wasActive = active;
        }

        public bool activeSelf => selfActive;
        public bool activeInHierarchy => !destroyed && selfActive && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            selfActive = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type) == null) AddComponent(r.m_Type);
            var c = Engine.Attach(this, type);
            if (activeInHierarchy) Engine.Wake(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            void Walk(GameObject g)
            {
                if (!includeInactive && !g.activeInHierarchy) return;
                list.AddRange(g.components.OfType<T>());
                foreach (var child in g.transform.children) Walk(child.go);
            }
            Walk(this);
            return list.ToArray();
        }

        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed) Engine.Send(mb, methodName, value);
        }

        /// <summary>
        /// Matches the object name only; Unity's Find also takes a slash-separated path through the
        /// hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        /// <summary>
        /// An unknown tag gives null here; Unity throws when the tag is not defined.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public bool TryGetComponent<T>(out T component) => go.TryGetComponent(out component);
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;
        internal bool awoken, started;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && go.activeInHierarchy && this is MonoBehaviour mb) Engine.Send(mb, value ? "OnEnable" : "OnDisable", null);
            }
        }
        public bool isActiveAndEnabled => isEnabled && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// On an inactive object the first Step drops the coroutine without a message; Unity logs
        /// an error and does not start it.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(co);
            Engine.Step(co);
            return co;
        }
        public void StopCoroutine(Coroutine routine) => Engine.coroutines.Remove(routine);
        public void StopAllCoroutines() => Engine.coroutines.RemoveAll(c => c.owner == this);
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float wait;
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        /// <summary>
        /// Rotation has no parent part: local and world rotation are the same value, where Unity
        /// composes them with the parent's rotation.
        /// </summary>
        public Quaternion localRotation { get => rotation; set => rotation = value; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// World position is the parent's position plus the local one, ignoring parent rotation and
        /// scale, which Unity applies.
        /// </summary>
        public Vector3 position
        {
            get => parentT is null ? localPosition : parentT.position + localPosition;
            set => localPosition = parentT is null ? value : value - parentT.position;
        }
        public Transform parent { get => parentT; set => SetParent(value); }
        public Transform root => parentT is null ? this : parentT.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            var world = position;
            parentT?.children.Remove(this);
            parentT = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays) position = world;
            Engine.Refresh(go);
        }
        public void Translate(Vector3 translation) => position += rotation * translation;
        /// <summary>
        /// Adds Euler angles, where Unity's default Space.Self multiplies the current rotation by
        /// the new one on the right, so combined rotations differ.
        /// </summary>
        public void Rotate(Vector3 eulers) => rotation = Quaternion.Euler(rotation.eulerAngles + eulers);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
    }

    public static class Engine
    {
        /// <summary>
        /// Each frame lasts exactly this many unscaled seconds; Unity measures the real time
        /// between frames.
        /// </summary>
        public const float dt = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, float t)> pendingDestroys = new List<(Object, float)>();
        static readonly List<Func<bool>> waits = new List<Func<bool>>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        public static event Action OnReset;

        public static void AddWait(Func<bool> poll) => waits.Add(poll);

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / dt); i > 0; i--) Frame();
        }

        public static void Frame()
        {
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += dt;
            Time.frameCount++;
            InputSystem.Keyboard.Update();
            // Physics2D.Step is called once per frame before Update, and no FixedUpdate or
            // LateUpdate is sent; Unity steps physics by fixedDeltaTime with FixedUpdate and sends
            // LateUpdate after Update.
            Physics2D.Step();
            var live = Behaviours().ToList();
            foreach (var mb in live)
                if (!mb.started && mb.isActiveAndEnabled && !mb.destroyed) { mb.started = true; Send(mb, "Start", null); }
            foreach (var mb in live)
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Send(mb, "Update", null);
            foreach (var co in coroutines.ToArray())
            {
                if (!coroutines.Contains(co)) continue;
                if ((co.wait -= Time.deltaTime) <= 0) Step(co);
            }
            foreach (var poll in waits.ToArray())
                if (poll()) waits.Remove(poll);
            for (int i = 0; i < pendingDestroys.Count; i++)
            {
                var (obj, t) = pendingDestroys[i];
                if (t > 0) { pendingDestroys[i] = (obj, t - Time.deltaTime); continue; }
                pendingDestroys.RemoveAt(i--);
                DestroyNow(obj);
            }
        }

        public static void Reset()
        {
            foreach (var g in objects.ToArray()) if (g.transform.parent is null) DestroyNow(g);
            coroutines.Clear();
            waits.Clear();
            pendingDestroys.Clear();
            Time.time = Time.unscaledTime = 0;
            Time.timeScale = 1;
            Time.frameCount = 0;
            OnReset?.Invoke();
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>());

        internal static GameObject GoOf(Object o) => o as GameObject ?? (o as Component)?.go;

        internal static void Step(Coroutine co)
        {
            if (co.owner == null || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); return; }
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { coroutines.Remove(co); return; }
            // Only WaitForSeconds pauses for time; any other yielded value, including a nested
            // Coroutine or IEnumerator, resumes next frame, where Unity waits for the nested
            // routine to finish.
            co.wait = co.routine.Current is WaitForSeconds w ? w.seconds : 0;
        }

        internal static void Send(MonoBehaviour target, string method, object arg)
        {
            var type = target.GetType();
            if (!methodCache.TryGetValue((type, method), out var found))
            {
                found = null;
                for (var t = type; t != null && found == null; t = t.BaseType)
                {
                    var ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == method && m.GetParameters().Length <= 1).ToArray();
                    if (ms.Length > 0) found = ms;
                }
                methodCache[(type, method)] = found;
            }
            // A missing method is skipped silently, which for SendMessage differs from Unity,
            // whose default RequireReceiver option logs an error.
            if (found == null) return;
            var mi = found.FirstOrDefault(m => m.GetParameters().Length == (arg == null ? 0 : 1)) ?? found[0];
            try { mi.Invoke(target, mi.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Wake(Component c)
        {
            if (c is not MonoBehaviour mb || c.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake", null); }
            if (mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable", null);
        }

        // Sends Awake/OnEnable or OnDisable to every object under root whose activeInHierarchy changed.
        internal static void Refresh(GameObject root)
        {
            bool now = root.activeInHierarchy;
            if (now != root.wasActive)
            {
                root.wasActive = now;
                foreach (var c in root.components.ToArray())
                {
                    if (now) Wake(c);
                    else if (c is MonoBehaviour mb && mb.awoken && mb.enabled)
                    {
                        coroutines.RemoveAll(co => co.owner == mb);
                        Send(mb, "OnDisable", null);
                    }
                }
            }
            foreach (var child in root.transform.children.ToArray()) Refresh(child.go);
        }

        internal static Component Attach(GameObject g, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = g;
            foreach (var f in SerializedFields(type))
                if (f.GetValue(c) == null && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
            g.components.Add(c);
            return c;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        yield return f;
        }

        static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabled && c.go.activeInHierarchy) Send(mb, "OnDisable", null);
                    Send(mb, "OnDestroy", null);
                }
                c.go.components.Remove(c);
                c.destroyed = true;
                return;
            }
            if (obj is not GameObject g)
            {
                obj.destroyed = true;
                return;
            }
            if (g.activeInHierarchy) { g.selfActive = false; Refresh(g); }
            Kill(g);
            g.transform.parentT?.children.Remove(g.transform);
        }

        static void Kill(GameObject g)
        {
            foreach (var child in g.transform.children.ToArray()) Kill(child.go);
            foreach (var c in g.components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy", null);
                c.destroyed = true;
            }
            g.destroyed = true;
            objects.Remove(g);
        }

        internal static void UnloadScene()
        {
            foreach (var g in objects.ToArray()) if (g.transform.parent is null && !g.keep) DestroyNow(g);
        }

        internal static T Clone<T>(T original, Transform parent, bool keepLocal, Vector3? position, Quaternion? rotation) where T : Object
        {
            var src = GoOf(original);
            var map = new Dictionary<Object, Object>();
            GameObject Copy(GameObject s, bool isRoot)
            {
                var d = new GameObject(isRoot ? s.name + "(Clone)" : s.name, false) { layer = s.layer, tag = s.tag };
                map[s] = d;
                map[s.transform] = d.transform;
                d.transform.localPosition = s.transform.localPosition;
                d.transform.rotation = s.transform.rotation;
                d.transform.localScale = s.transform.localScale;
                foreach (var c in s.components.Skip(1)) map[c] = Attach(d, c.GetType());
                foreach (var child in s.transform.children)
                {
                    var dc = Copy(child.go, false);
                    dc.transform.parentT = d.transform;
                    d.transform.children.Add(dc.transform);
                    dc.selfActive = child.go.selfActive;
                }
                return d;
            }
            var root = Copy(src, true);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component sc && sc is not Transform)
                {
                    foreach (var f in SerializedFields(sc.GetType())) f.SetValue(pair.Value, CopyValue(f.GetValue(sc), map));
                    if (sc is Behaviour sb) ((Behaviour)pair.Value).isEnabled = sb.isEnabled;
                }
            var world = src.transform.position;
            root.transform.SetParent(parent, false);
            root.transform.position = position ?? (keepLocal ? root.transform.position : world);
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            root.selfActive = src.selfActive;
            Refresh(root);
            return (T)map[original];
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList list:
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in list) copy.Add(CopyValue(item, map));
                    return copy;
            }
            var type = v.GetType();
            // Objects of classes without [Serializable] are shared with the original; Unity does
            // not copy such fields, so its clone keeps the values its own constructor set.
            if (type.IsPrimitive || type.IsEnum || type.IsClass && !type.IsDefined(typeof(SerializableAttribute))) return v;
            var result = type.IsValueType ? v : Activator.CreateInstance(type, true);
            foreach (var f in SerializedFields(type)) f.SetValue(result, CopyValue(f.GetValue(v), map));
            return result;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        static void Write(string text, LogType type)
        {
            Console.WriteLine(type == LogType.Log ? text : $"[{type}] {text}");
            Application.Raise(text, type);
        }
        public static void Log(object message) => Write(message?.ToString(), LogType.Log);
        public static void LogWarning(object message) => Write(message?.ToString(), LogType.Warning);
        public static void LogError(object message) => Write(message?.ToString(), LogType.Error);
        public static void LogException(Exception exception) => Write(exception.ToString(), LogType.Exception);
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        /// <summary>
        /// The stack trace is always empty here; Unity passes the captured trace.
        /// </summary>
        internal static void Raise(string text, LogType type) => logMessageReceived?.Invoke(text, "", type);
        /// <summary>
        /// Settable and under the program folder; Unity's is read-only and set per platform.
        /// </summary>
        public static string persistentDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "save");
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        /// <summary>
        /// Only printed; Unity hands the URL to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        public static void Register(string name, Action build) => builders[name] = build;
        public static void LoadScene(string sceneName)
        {
            if (!builders.TryGetValue(sceneName, out var build))
            {
                Debug.LogError($"Scene '{sceneName}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            // Unloads and builds at once; Unity finishes LoadScene in the next frame.
            Engine.UnloadScene();
            build();
        }
    }
}

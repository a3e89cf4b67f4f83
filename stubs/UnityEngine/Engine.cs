// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform and
// MonoBehaviour, with Unity's life cycle (Awake, OnEnable, Start, Update, OnDisable,
// OnApplicationQuit), coroutines, Instantiate that clones a hierarchy, serialized-field defaults and
// a frame loop that the host drives (Engine). Unity does not run here; this plays its part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || (!a && !b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !this; }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public static T Instantiate<T>(T original) where T : Object { return Engine.Clone(original); }
        /// <summary>
        /// position and rotation are ignored; the copy is the same as with Instantiate(original).
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return Engine.Clone(original); }
        public static void Destroy(Object obj, float t = 0) { Engine.pending.Add(Tuple.Create(obj, Time.time + t)); }
        /// <summary>
        /// Does nothing; in Unity it keeps the object through scene loads, and here no scene is
        /// ever unloaded.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        public Transform transform { get; private set; }

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(transform);
            Engine.objects.Add(this);
            foreach (Type type in components.Where(t => t != typeof(RectTransform))) AddComponent(type);
        }

        public bool activeSelf { get { return activeSelfValue; } }
        public bool activeInHierarchy { get { return activeSelfValue && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            activeSelfValue = value;
            if (was != activeInHierarchy) Engine.Activate(this, value);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            Attach(c);
            Engine.ApplyDefaults(c, 0);
            if (activeInHierarchy) Engine.Awaken(c);
            return c;
        }
        internal void Attach(Component c) { c.gameObject = this; components.Add(c); }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
        /// <summary>
        /// Also finds components on inactive children, which Unity's GetComponentInChildren skips
        /// by default.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T own = GetComponent<T>();
            return own != null ? own : transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
    }

    public class Transform : Component
    {
        Transform parentValue;
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get { return parentValue; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        /// <summary>
        /// The transform keeps no position, so worldPositionStays has no effect here.
        /// </summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            bool was = gameObject.activeInHierarchy;
            Link(newParent);
            if (was != gameObject.activeInHierarchy) Engine.Activate(gameObject, !was);
        }
        internal void Link(Transform newParent)
        {
            if (parentValue != null) parentValue.children.Remove(this);
            parentValue = newParent;
            if (newParent != null) newParent.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;
    }

    /// <summary>
    /// The host's side of the engine: Frame runs one frame, Quit ends the application, Reset clears
    /// the world (and the plug-in stand-ins) for a new start.
    /// </summary>
    public static class Engine
    {
        public const float step = 0.1f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Tuple<Object, float>> pending = new List<Tuple<Object, float>>();
        static readonly List<Coroutine> routines = new List<Coroutine>();

        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) Kill(g);
            objects.Clear();
            pending.Clear();
            routines.Clear();
            Time.time = 0;
            Time.frameCount = 0;
            Application.platform = RuntimePlatform.LinuxPlayer;
            SystemInfo.deviceType = DeviceType.Desktop;
            Advertisement.Reset();
            MobileAds.Reset();
            ChartboostSDK.Chartboost.Reset();
            Heyzap.HeyzapAds.Reset();
            OnePF.OpenIAB.Reset();
            AndroidPermissionsManager.Reset();
        }

        public static void Frame()
        {
            Time.frameCount++;
            Time.time += Time.deltaTime;
            // There is no enabled flag, so every MonoBehaviour on an active object gets Start and
            // Update.
            foreach (MonoBehaviour b in Live().Where(b => !b.started)) { b.started = true; Call(b, "Start"); }
            foreach (MonoBehaviour b in Live().Where(b => b.started)) Call(b, "Update");
            foreach (Coroutine r in routines.ToArray().Where(Ready)) Step(r);
            routines.RemoveAll(r => r.done);
            foreach (Tuple<Object, float> d in pending.Where(p => p.Item2 <= Time.time).ToArray())
            {
                pending.Remove(d);
                Kill(d.Item1);
            }
        }

        /// <summary>Runs frames until done() holds, at most maxFrames; says whether it holds.</summary>
        public static bool RunUntil(Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames && !done(); i++) Frame();
            return done();
        }

        /// <summary>OnApplicationQuit, then frames until the requests it started are answered.</summary>
        public static void Quit()
        {
            // Only OnApplicationQuit is sent, while Unity also sends OnDisable and OnDestroy as it
            // closes; the frames that follow let coroutines waiting on a WWW resume.
            foreach (MonoBehaviour b in Live()) Call(b, "OnApplicationQuit");
            RunUntil(() => !routines.Any(r => r.wait is WWW), 100);
        }

        static List<MonoBehaviour> Live()
        {
            return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b).ToList();
        }

        static void Call(object target, string method)
        {
            for (Type t = target.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                try
                {
                    IEnumerator routine = m.Invoke(target, null) as IEnumerator;
                    if (routine != null) ((MonoBehaviour)target).StartCoroutine(routine);
                }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                return;
            }
        }

        internal static void Awaken(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b == null) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            if (b) Call(b, "OnEnable");
        }

        internal static void Activate(GameObject g, bool active)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (active) Awaken(c);
                else if (c is MonoBehaviour && ((MonoBehaviour)c).awoken) Call(c, "OnDisable");
            }
            foreach (Transform child in g.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activate(child.gameObject, active);
        }

        static void Kill(Object obj)
        {
            if (!obj) return;
            GameObject g = obj as GameObject;
            if (g == null)
            {
                if (!(obj is Component)) { obj.destroyed = true; return; }
                Component c = (Component)obj;
                // Destroying sends only OnDisable; Unity also sends OnDestroy, which no object
                // receives here.
                if (c is MonoBehaviour && c.gameObject.activeInHierarchy) Call(c, "OnDisable");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            if (g.activeInHierarchy) Activate(g, false);
            g.transform.Link(null);
            Bury(g);
        }

        static void Bury(GameObject g)
        {
            g.destroyed = true;
            objects.Remove(g);
            foreach (Component c in g.components) c.destroyed = true;
            foreach (Transform child in g.transform.children) Bury(child.gameObject);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine r = new Coroutine { owner = owner };
            r.stack.Push(routine);
            routines.Add(r);
            Step(r);
            return r;
        }

        static bool Ready(Coroutine r)
        {
            if (r.done) return false;
            if (!r.owner || !r.owner.gameObject.activeInHierarchy) { r.done = true; return false; }
            if (r.wait is WaitForSeconds) return Time.time >= r.until;
            if (r.wait is WWW) return ((WWW)r.wait).isDone;
            if (r.wait is AsyncOperation) return ((AsyncOperation)r.wait).isDone;
            return Time.frameCount > r.frame;
        }

        static void Step(Coroutine r)
        {
            try
            {
                while (r.stack.Count > 0)
                {
                    IEnumerator top = r.stack.Peek();
                    if (!top.MoveNext()) { r.stack.Pop(); continue; }
                    if (top.Current is IEnumerator) { r.stack.Push((IEnumerator)top.Current); continue; }
                    r.wait = top.Current;
                    r.frame = Time.frameCount;
                    if (r.wait is WaitForSeconds) r.until = Time.time + ((WaitForSeconds)r.wait).seconds;
                    return;
                }
            }
            catch (Exception e) { Debug.LogException(e); }
            r.done = true;
        }

        // Unity's serialization: public or [SerializeField] instance fields that are not delegates.
        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsNotSerialized && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        yield return f;
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !typeof(Object).IsAssignableFrom(t) && (t.Attributes & TypeAttributes.Serializable) != 0 && t.GetConstructor(Type.EmptyTypes) != null;
        }

        /// <summary>A null serialized string, array, list or [Serializable] class gets an empty value.</summary>
        internal static void ApplyDefaults(object target, int depth)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Type t = f.FieldType;
                object value = f.GetValue(target);
                if (value == null)
                {
                    if (t == typeof(string)) value = "";
                    else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) value = Activator.CreateInstance(t);
                    else if (IsSerializableClass(t) && depth < 7) value = Activator.CreateInstance(t);
                    f.SetValue(target, value);
                }
                if (value != null && IsSerializableClass(value.GetType()) && depth < 7) ApplyDefaults(value, depth + 1);
            }
        }

        internal static T Clone<T>(T original) where T : Object
        {
            GameObject source = original is Component ? ((Component)(Object)original).gameObject : (GameObject)(Object)original;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            foreach (KeyValuePair<object, object> pair in map.ToArray())
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            copy.name = source.name + "(Clone)";
            if (copy.activeInHierarchy) Activate(copy, true);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.activeSelfValue = source.activeSelfValue;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components.Where(c => c != source.transform))
            {
                Component n = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children) CopyTree(child.gameObject, map).transform.Link(copy.transform);
            return copy;
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(source.GetType())) f.SetValue(target, Remap(f.GetValue(source), map));
        }

        // References into the cloned hierarchy point at the clone; lists and [Serializable] classes are copied.
        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            object mapped;
            if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
            if (value is Array)
            {
                Array a = (Array)value, n = Array.CreateInstance(value.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            if (value is IList)
            {
                IList n = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value) n.Add(Remap(item, map));
                return n;
            }
            if (!IsSerializableClass(value.GetType())) return value;
            object copy = Activator.CreateInstance(value.GetType());
            CopyFields(value, copy, map);
            return copy;
        }
    }
}

// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour (lifecycle messages, coroutines, Invoke) and Transform. Not a game engine:
// it keeps the objects of the running scene and calls the scripts as Unity would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; } = "";
        internal bool destroyed;

        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object ob ? this == ob : o == null && !this;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public static T Instantiate<T>(T original) where T : Object =>
            (T)Copier.Instantiate(original, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Copier.Instantiate(original, position, rotation);

        public static void Destroy(Object obj) => Destroy(obj, 0);

        /// <summary>Destroyed at the end of the frame in which the delay has passed.</summary>
        public static void Destroy(Object obj, float t)
        {
            if (obj) PlayerLoop.destroyQueue.Add((obj, Time.timeAsDouble + t));
        }

        /// <summary>The objects and components of the active objects of the scene.</summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in GameObject.scene.ToList())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                else found.AddRange(go.components.Where(c => type.IsInstanceOfType(c)));
            }
            var arr = Array.CreateInstance(type, found.Count);
            for (int i = 0; i < found.Count; i++) arr.SetValue(found[i], i);
            return (Object[])arr;
        }

        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
    }

    public class GameObject : Object
    {
        /// <summary>Every object of the running scene, active or not; prefabs are kept out.</summary>
        internal static readonly List<GameObject> scene = new List<GameObject>();

        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; private set; }
        public GameObject gameObject => this;

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            scene.Add(this);
            foreach (var t in components.Where(t => t != typeof(RectTransform))) AddComponent(t);
        }

        /// <summary>Takes the object and its children out of the scene, as an asset that Instantiate copies.</summary>
        public GameObject MakePrefab()
        {
            foreach (var t in transform.Tree()) scene.Remove(t.gameObject);
            return this;
        }

        internal bool inScene => scene.Contains(transform.root.gameObject);

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            // Here a destroyed object is silently left as it is, while Unity throws a
            // MissingReferenceException for it.
            if (active == value || destroyed) return;
            bool was = activeInHierarchy;
            active = value;
            bool now = activeInHierarchy;
            if (was != now && inScene && !PlayerLoop.loading) PlayerLoop.ActiveChanged(this, now);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb && inScene && activeInHierarchy && !PlayerLoop.loading) PlayerLoop.Awaken(mb);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        /// <summary>
        /// Here the result also holds components on inactive children, while Unity's
        /// GetComponentsInChildren&lt;T&gt;() leaves inactive objects out unless told to include
        /// them.
        /// </summary>
        public T[] GetComponentsInChildren<T>() =>
            transform.Tree().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();

        public bool CompareTag(string t) => tag == t;

        /// <summary>Active objects only, as in Unity.</summary>
        public static GameObject Find(string name) =>
            scene.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);

        /// <summary>
        /// Here a tag that is not defined gives null, and an empty array below, while Unity throws
        /// a UnityException for an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            scene.Where(g => !g.destroyed && g.tag == tag && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject { get => go; internal set => go = value; }
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public new string name { get => go.name; set => go.name = value; }

        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public bool CompareTag(string t) => go.CompareTag(t);
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && mb.awoken && go.activeInHierarchy && go.inScene)
                    PlayerLoop.Send(mb, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled => isEnabled && go.activeInHierarchy;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal double resumeAt;
        internal int resumeFrame;
        internal bool endOfFrame;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);

        public Coroutine StartCoroutine(string methodName)
        {
            var m = PlayerLoop.FindMethod(GetType(), methodName, 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return StartCoroutine((IEnumerator)m.Invoke(this, null), methodName);
        }

        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + go.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, routine = routine, methodName = methodName };
            PlayerLoop.coroutines.Add(c);
            PlayerLoop.Advance(c);
            return c;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in PlayerLoop.coroutines.Where(c => c.owner == this && c.routine == routine)) c.done = true;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var c in PlayerLoop.coroutines.Where(c => c.owner == this && c.methodName == methodName)) c.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in PlayerLoop.coroutines.Where(c => c.owner == this)) c.done = true;
        }

        public void Invoke(string methodName, float time) =>
            PlayerLoop.invokes.Add((this, methodName, Time.timeAsDouble + time));
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
        }

        public Transform root => parentTransform == null ? this : parentTransform.root;
        /// <summary>
        /// Here only a direct child with exactly that name is matched, so a path such as "a/b"
        /// finds nothing, while Unity's Transform.Find walks such a path down the hierarchy.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();

        internal IEnumerable<Transform> Tree()
        {
            yield return this;
            foreach (var c in children.ToList())
                foreach (var t in c.Tree()) yield return t;
        }

        public Vector3 position
        {
            // Transforms here have no scale, so positions work as if every scale were one, while
            // Unity's position also applies the parents' scale.
            get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
            set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
        public void Translate(Vector3 translation) => position += rotation * translation;
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position, Vector3.up);
    }

    /// <summary>Copies an object tree for Instantiate; references inside the tree point at the copies.</summary>
    static class Copier
    {
        public static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            // Here only a GameObject can be copied, and a component throws InvalidCastException,
            // while Unity's Instantiate also takes a component, copies its whole object and
            // returns the matching component of the copy.
            var source = (GameObject)original;
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(source.transform, null, map);
            copy.gameObject.name = source.name + "(Clone)";
            var fields = new List<(Component from, Component to)>();
            foreach (var pair in map)
            {
                if (!(pair.Key is Component from) || from is Transform) continue;
                var to = (Component)Activator.CreateInstance(from.GetType(), true);
                ((GameObject)map[from.gameObject]).Attach(to);
                fields.Add((from, to));
            }
            foreach (var (from, to) in fields) map[from] = to;
            // Here every instance field of the component and its base classes up to Component is
            // copied, private ones included, and only [NonSerialized] or readonly fields are
            // skipped, while Unity's Instantiate copies only serialized fields and leaves private
            // fields without [SerializeField] as the new instance's initializers set them.
            foreach (var (from, to) in fields)
                for (var t = from.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsNotSerialized && !f.IsInitOnly) f.SetValue(to, Remap(f.GetValue(from), map));
            foreach (var go in copy.Tree()) GameObject.scene.Add(go.gameObject);
            if (position.HasValue) copy.position = position.Value;
            if (rotation.HasValue) copy.rotation = rotation.Value;
            if (copy.gameObject.activeInHierarchy) PlayerLoop.ActiveChanged(copy.gameObject, true);
            return copy.gameObject;
        }

        static Transform CopyTree(Transform source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            GameObject.scene.Remove(go);
            go.tag = source.gameObject.tag;
            go.layer = source.gameObject.layer;
            if (!source.gameObject.activeSelf) go.SetActive(false);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = source.localPosition;
            go.transform.localRotation = source.localRotation;
            map[source.gameObject] = go;
            map[source] = go.transform;
            foreach (var comp in source.gameObject.components.Where(x => !(x is Transform) && !x.destroyed)) map[comp] = null;
            foreach (var child in source.children) CopyTree(child, go.transform, map);
            return go.transform;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var m) && m != null ? m : o;
            if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                var n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) n.Add(Remap(item, map));
                return n;
            }
            // Here an object of a plain class, or an array whose elements are not Objects, ends up
            // as the same instance in both the original and the copy, while Unity's serialization
            // gives the copy its own arrays and its own instance of a [Serializable] class.
            return value;
        }
    }
}

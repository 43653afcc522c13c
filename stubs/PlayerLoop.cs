// Stand-in for the Unity engine's player loop, Time and Debug: the frame loop that the host steps
// at a fixed step, calling the scripts' lifecycle messages (found by reflection, private ones and
// those of base classes too), running coroutines and Invoke, and simulating physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => (float)timeAsDouble;
        public static double timeAsDouble { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class PlayerLoop
    {
        /// <summary>While set, new objects are part of a scene being built and get no messages yet.</summary>
        public static bool loading;

        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string name, double at)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<(Object obj, double at)> destroyQueue = new List<(Object, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return methods[(type, name)] = found;
        }

        /// <summary>Calls a message on a script; an exception is logged, as Unity does, and the loop goes on.</summary>
        internal static void Send(MonoBehaviour mb, string message, object arg = null)
        {
            var m = FindMethod(mb.GetType(), message, arg == null ? 0 : 1);
            if (m == null) return;
            // A Start or other message that returns IEnumerator is invoked, but its iterator is
            // dropped, so its body never runs. Unity starts such a method as a coroutine.
            try { m.Invoke(mb, arg == null ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) Send(mb, "OnEnable");
        }

        static IEnumerable<MonoBehaviour> Scripts(GameObject go) =>
            go.transform.Tree().SelectMany(t => t.gameObject.components.OfType<MonoBehaviour>()).ToList();

        static bool ActiveBelow(Transform t, GameObject top) =>
            t.gameObject == top || t.gameObject.activeSelf && ActiveBelow(t.parent, top);

        internal static void ActiveChanged(GameObject go, bool active)
        {
            foreach (var mb in Scripts(go))
            {
                if (mb.destroyed || !ActiveBelow(mb.transform, go)) continue;
                if (active && mb.gameObject.activeInHierarchy) Awaken(mb);
                else if (!active)
                {
                    if (mb.awoken && mb.enabled) Send(mb, "OnDisable");
                    mb.StopAllCoroutines();
                }
            }
            if (!active) Physics.Forget();
        }

        /// <summary>Sends Awake and OnEnable to the scene just built.</summary>
        public static void Awaken()
        {
            loading = false;
            foreach (var go in GameObject.scene.Where(g => g.transform.parent == null && g.activeInHierarchy).ToList())
                ActiveChanged(go, true);
        }

        /// <summary>Destroys every object of the running scene, as a scene change does.</summary>
        public static void Unload()
        {
            foreach (var go in GameObject.scene.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            GameObject.scene.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            // No OnDestroy is sent to destroyed scripts here, unlike Unity.
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy && go.inScene) ActiveChanged(go, false);
                foreach (var t in go.transform.Tree())
                {
                    foreach (var c in t.gameObject.components) c.destroyed = true;
                    t.gameObject.destroyed = true;
                    GameObject.scene.Remove(t.gameObject);
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy) Send(mb, "OnDisable");
                    mb.StopAllCoroutines();
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        /// <summary>Runs a coroutine up to its next yield.</summary>
        internal static void Advance(Coroutine c)
        {
            c.endOfFrame = false;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e)
            {
                Debug.LogError(e);
                more = false;
            }
            if (!more || c.done)
            {
                c.done = true;
                return;
            }
            switch (c.routine.Current)
            {
                case WaitForSeconds w: c.resumeAt = Time.timeAsDouble + w.seconds; c.resumeFrame = Time.frameCount + 1; break;
                case WaitForEndOfFrame _: c.endOfFrame = true; c.resumeAt = Time.timeAsDouble; c.resumeFrame = Time.frameCount; break;
                // Any other yielded value, such as a Coroutine from StartCoroutine, resumes on the
                // next frame, whereas Unity waits until that coroutine finishes.
                default: c.resumeAt = Time.timeAsDouble; c.resumeFrame = Time.frameCount + 1; break;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.done || c.endOfFrame != endOfFrame || c.resumeFrame > Time.frameCount || c.resumeAt > Time.timeAsDouble) continue;
                if (!c.owner) c.done = true;
                else Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void Each(List<MonoBehaviour> scripts, string message)
        {
            foreach (var mb in scripts)
                if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Send(mb, message);
        }

        /// <summary>One frame of dt seconds: Start, FixedUpdate and physics, Update, Invoke and coroutines, LateUpdate.</summary>
        public static void Step(float dt)
        {
            SceneManagement.SceneManager.LoadPending();
            Time.frameCount++;
            Time.deltaTime = dt * Time.timeScale;
            Time.timeAsDouble += Time.deltaTime;
            var scripts = GameObject.scene.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var mb in scripts)
                if (!mb.destroyed && !mb.started && mb.isActiveAndEnabled && mb.awoken)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            // FixedUpdate and physics run once per Step with the scaled frame time, whereas Unity
            // runs them zero or more times per frame at fixedDeltaTime.
            Each(scripts, "FixedUpdate");
            Physics.Simulate(Time.deltaTime);
            Each(scripts, "Update");
            foreach (var inv in invokes.Where(i => i.at <= Time.timeAsDouble).ToList())
            {
                invokes.Remove(inv);
                if (!inv.owner) continue;
                if (FindMethod(inv.owner.GetType(), inv.name, 0) == null)
                    Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.name + " couldn't be called.");
                else Send(inv.owner, inv.name);
            }
            RunCoroutines(false);
            Each(scripts, "LateUpdate");
            RunCoroutines(true);
            foreach (var d in destroyQueue.Where(d => d.at <= Time.timeAsDouble).ToList())
            {
                destroyQueue.Remove(d);
                DestroyNow(d.obj);
            }
        }
    }
}

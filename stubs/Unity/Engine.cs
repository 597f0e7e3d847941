// Stand-in for Unity's player loop: scenes, lifecycle messages, frame loop on simulated time, coroutines, Invoke, Time, SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float Dt = 0.02f;
        public static Action<string> Log = Console.WriteLine;
        public static int ActiveScene { get; private set; } = -1;

        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        static readonly List<MonoBehaviour> starts = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int pendingScene = -1;
        static bool building;
        internal static int frame;
        internal static double now;

        enum Hook { Awake, OnEnable, OnDisable, Start, FixedUpdate, Update, LateUpdate, OnTriggerEnter }

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
            public float rate;
            public bool done;
        }

        public static void RegisterScene(int buildIndex, Action builder) { scenes[buildIndex] = builder; }

        public static void LoadScene(int buildIndex)
        {
            if (!scenes.TryGetValue(buildIndex, out Action builder)) throw new ArgumentException("Scene " + buildIndex + " is not registered");
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent is null && !go.kept) DestroyNow(go);
            Prune();
            ActiveScene = buildIndex;
            building = true;
            try
            {
                builder();
            }
            finally
            {
                building = false;
            }
            foreach (MonoBehaviour mb in behaviours.ToArray()) Sync(mb);
        }

        internal static void RequestScene(int buildIndex) { pendingScene = buildIndex; }

        // A prefab stays out of the scene (never woken) and, like any root not kept, is destroyed by the next scene load.
        public static GameObject MakePrefab(GameObject go)
        {
            go.prefab = true;
            return go;
        }

        public static List<GameObject> SceneObjects() => objects.Where(InScene).ToList();

        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / Dt - 1e-4);
            for (int i = 0; i < n; i++) Step();
        }

        public static void Step()
        {
            Input.NextFrame();
            frame++;
            now = frame * (double)Dt;
            RunStarts();
            // Exactly one FixedUpdate and one physics step run per frame; Unity runs as many fixed
            // steps as the elapsed time calls for, which can be zero or several in one frame.
            Message(Hook.FixedUpdate);
            Physics.Step();
            RunStarts();
            Message(Hook.Update);
            foreach (Coroutine c in routines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || c.gen != c.owner.generation) c.done = true;
                else if (c.frame < frame && c.Ready()) Advance(c);
            }
            routines.RemoveAll(c => c.done);
            foreach (Invocation inv in invokes.ToArray())
            {
                if (inv.done) continue;
                if (inv.owner.destroyed) inv.done = true;
                if (inv.done || now < inv.due - 1e-6) continue;
                if (inv.rate > 0) inv.due += inv.rate;
                else inv.done = true;
                MethodInfo m = Find(inv.owner.GetType(), inv.method, 0);
                if (m == null) Log("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                else Call(inv.owner, m);
            }
            invokes.RemoveAll(i => i.done);
            DG.Tweening.DOTween.Step(Dt);
            Message(Hook.LateUpdate);
            for (int i = 0; i < destroys.Count; i++)
            {
                if (destroys[i].due > now + 1e-6) continue;
                Object o = destroys[i].obj;
                destroys.RemoveAt(i--);
                DestroyNow(o);
            }
            Prune();
            if (pendingScene >= 0)
            {
                int s = pendingScene;
                pendingScene = -1;
                LoadScene(s);
            }
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent is null) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); colliders.Clear(); starts.Clear(); routines.Clear(); invokes.Clear(); destroys.Clear(); scenes.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            Physics.Clear();
            Input.NextFrame();
            Input.NextFrame();
            pendingScene = -1;
            ActiveScene = -1;
            Debug.isDebugBuild = false;
            frame = 0;
            now = 0;
            AudioListener.volume = 1;
            Application.openedURL = null;
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (c is Collider col) colliders.Add(col);
        }

        static GameObject Root(GameObject go) => go.transform is null ? go : go.transform.root.gameObject;
        internal static bool InScene(GameObject go) => !go.destroyed && !Root(go).prefab;

        internal static List<GameObject> Subtree(GameObject go)
        {
            var list = new List<GameObject> { go };
            for (int i = 0; i < list.Count; i++)
                foreach (Transform t in list[i].transform.children) list.Add(t.gameObject);
            return list;
        }

        // Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object's state.
        internal static void Sync(MonoBehaviour mb)
        {
            if (mb.destroyed || building || !InScene(mb.gameObject)) return;
            if (!mb.awoken && mb.gameObject.activeInHierarchy)
            {
                mb.awoken = true;
                Call(mb, Hook.Awake);
                if (mb.destroyed) return;
            }
            bool on = mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;
            if (on == mb.isOn) return;
            mb.isOn = on;
            if (!on)
            {
                Call(mb, Hook.OnDisable);
                return;
            }
            Call(mb, Hook.OnEnable);
            if (!mb.started && !starts.Contains(mb)) starts.Add(mb);
        }

        internal static void ChangeActive(GameObject go, Action change)
        {
            bool was = go.activeInHierarchy;
            change();
            if (was == go.activeInHierarchy) return;
            foreach (GameObject g in Subtree(go))
                foreach (Component c in g.Components.ToArray())
                    if (c is MonoBehaviour mb)
                    {
                        if (!g.activeInHierarchy) mb.generation++;
                        Sync(mb);
                    }
        }

        internal static GameObject Clone(GameObject original, (Vector3, Quaternion)? pose)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject copy = Cloner.Clone(original, out List<GameObject> made);
            Transform src = original.transform, t = copy.transform;
            (t.position, t.rotation) = pose ?? (src.position, src.rotation);
            foreach (GameObject g in made)
                foreach (Component c in g.Components.ToArray())
                    if (c is MonoBehaviour mb) Sync(mb);
            return copy;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj is not null) destroys.Add((obj, now + t));
        }

        static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is Transform) return;
            List<GameObject> all = o is GameObject go ? Subtree(go) : new List<GameObject>();
            var comps = o is Component oc ? new List<Component> { oc } : all.SelectMany(g => g.Components).ToList();
            foreach (Component c in comps)
                if (c is MonoBehaviour mb && mb.isOn)
                {
                    mb.isOn = false;
                    Call(mb, Hook.OnDisable);
                }
            foreach (Component c in comps)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb) mb.generation++;
            }
            foreach (GameObject g in all) g.destroyed = true;
            if (o is Component cc) cc.gameObject.Components.Remove(cc);
            if (o is GameObject root) root.transform.parentField?.children.Remove(root.transform);
            o.destroyed = true;
        }

        static void Prune()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(o => o.destroyed);
            colliders.RemoveAll(o => o.destroyed);
        }

        static void RunStarts()
        {
            while (starts.Count > 0)
            {
                MonoBehaviour[] list = starts.ToArray();
                starts.Clear();
                foreach (MonoBehaviour mb in list)
                {
                    if (!mb.isOn || mb.started || mb.destroyed) continue;
                    mb.started = true;
                    if (Call(mb, Hook.Start) is IEnumerator e) StartCoroutine(mb, e);
                }
            }
        }

        static void Message(Hook name)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.isOn && mb.started && !mb.destroyed) Call(mb, name);
        }

        internal static void Trigger(GameObject go, Collider other)
        {
            foreach (Component c in go.Components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, Hook.OnTriggerEnter, other);
        }

        static MethodInfo Find(Type type, string name, int argc)
        {
            if (methods.TryGetValue((type, name, argc), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
            return methods[(type, name, argc)] = m;
        }

        static object Call(MonoBehaviour mb, Hook h, params object[] args)
        {
            MethodInfo m = Find(mb.GetType(), h.ToString(), args.Length);
            return m == null ? null : Call(mb, m, args);
        }

        static object Call(MonoBehaviour mb, MethodInfo m, params object[] args)
        {
            try
            {
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        internal static void LogException(Exception e) { Log("Exception: " + e); }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (!mb.gameObject.activeInHierarchy)
            {
                Log("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, gen = mb.generation, it = routine };
            routines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.it.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                more = false;
            }
            if (!more)
            {
                c.done = true;
                return;
            }
            c.frame = frame;
            c.wait = c.it.Current;
            // Any other yielded value, such as null, a nested Coroutine or WaitForFixedUpdate,
            // resumes on the next frame after Update; Unity would wait for a nested Coroutine to
            // finish and resume WaitForFixedUpdate after the physics step.
            c.until = now + (c.wait is WaitForSeconds w ? w.seconds : c.wait is WaitForSecondsRealtime r ? r.waitTime : 0);
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
        {
            invokes.Add(new Invocation { owner = mb, method = method, due = now + time, rate = rate });
        }
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly Dt here, so deltaTime always equals fixedDeltaTime; in Unity
        /// deltaTime is the measured length of the previous frame.
        /// </summary>
        public static float deltaTime => Engine.Dt;
        public static float fixedDeltaTime => Engine.Dt;
        public static float time => (float)Engine.now;
        /// <summary>
        /// Equals simulated game time here; in Unity it is real elapsed time and does not follow
        /// the frame count.
        /// </summary>
        public static float realtimeSinceStartup => (float)Engine.now;
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal int gen, frame;
        internal IEnumerator it;
        internal object wait;
        internal double until;
        internal bool done;

        internal bool Ready() => Engine.now >= until - 1e-6;
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        public float waitTime;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex);
    }
}

// Stand-in for the Unity player loop: messages, activation, destroy, Instantiate, coroutines and scene loads, one fixed step per frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public static event Action BeforeUpdate;
        public static event Action AfterUpdate;
        // Plugin stand-ins clear their own state here when the host resets the engine.
        public static event Action AfterReset;
        public static bool quitRequested;

        /// <summary>
        /// Every frame advances game time by exactly this step, 1/30 s, whatever the wall clock
        /// does, while Unity measures each frame's real duration.
        /// </summary>
        internal const float Step = 1f / 30;
        internal static int frame;
        private static int loading;
        private static bool inEndOfFrame;
        private static readonly List<GameObject> all = new List<GameObject>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<Behaviour> startQueue = new List<Behaviour>();
        private static readonly List<Coroutine> running = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Dictionary<Type, FieldInfo[]> copiedFields = new Dictionary<Type, FieldInfo[]>();

        internal static double Now
        {
            // Game time in seconds derived from the frame count: after 45 frames Now is 1.5.
            get { return frame * (double)Step; }
        }

        public static IEnumerable<GameObject> Objects
        {
            get { return all.Where(g => !g.destroyed && !g.transform.Root.gameObject.asset).ToList(); }
        }

        public static void RunFrame()
        {
            frame++;
            Input.NextFrame();
            RunStarts();
            // Exactly one FixedUpdate per frame, unlike Unity, which runs it zero or more times a
            // frame to keep its own fixed timestep.
            SendAll("FixedUpdate");
            Raise(BeforeUpdate);
            SendAll("Update");
            RunCoroutines(false);
            SendAll("LateUpdate");
            Raise(AfterUpdate);
            inEndOfFrame = true;
            RunCoroutines(true);
            inEndOfFrame = false;
            // Destroys queued this frame take effect only after the end-of-frame coroutines,
            // whereas Unity carries them out before rendering and so before WaitForEndOfFrame
            // resumes.
            ProcessDestroys();
            SceneManagement.SceneManager.LoadPending();
            // A second pass handles destroys queued during the scene load, for instance by
            // OnDestroy handlers of the unloaded objects.
            ProcessDestroys();
            Input.EndFrame();
        }

        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Round(seconds / Step);
            for (int i = 0; i < frames; i++)
                RunFrame();
        }

        // Marks a tree as an asset: it gets no messages, is not in Objects and survives scene loads.
        public static GameObject Prefab(GameObject root)
        {
            root.asset = true;
            foreach (GameObject g in Tree(root))
                g.wasActive = false;
            return root;
        }

        // Runs build with Awake/OnEnable of the objects it makes held back until it returns.
        public static void Build(Action build)
        {
            loading++;
            try
            {
                build();
            }
            catch (Exception e)
            {
                LogException(e);
            }
            finally
            {
                loading--;
            }
            if (loading == 0)
                foreach (GameObject g in all.ToArray())
                    SyncObject(g);
        }

        public static void Reset()
        {
            foreach (GameObject g in all.ToArray())
                if (g.transform.parentT == null)
                    DestroyNow(g);
            foreach (GameObject g in all)
                g.destroyed = true;
            all.Clear();
            destroyQueue.Clear();
            startQueue.Clear();
            running.Clear();
            loading = 0;
            frame = 0;
            quitRequested = false;
            Input.EndFrame();
            SceneManagement.SceneManager.Clear();
            Resources.prefabs.Clear();
            Raise(AfterReset);
        }

        internal static void Register(GameObject g)
        {
            all.Add(g);
        }

        internal static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            MethodBase at = new System.Diagnostics.StackTrace(e).GetFrame(0)?.GetMethod();
            Console.WriteLine("{0}: {1}{2}", e.GetType().Name, e.Message, at == null ? "" : " (at " + at.DeclaringType?.Name + "." + at.Name + ")");
            Console.Error.WriteLine(e.StackTrace);
        }

        private static void Raise(Action handlers)
        {
            if (handlers == null)
                return;
            foreach (Action h in handlers.GetInvocationList())
            {
                try
                {
                    h();
                }
                catch (Exception e)
                {
                    LogException(e);
                }
            }
        }

        // ---- messages and activation ----

        private static void Send(Behaviour b, string message)
        {
            if (!(b is MonoBehaviour))
                return;
            Type type = b.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo m))
            {
                // The lookup walks from the concrete type up to, but not including, MonoBehaviour,
                // takes private methods too and only ones without parameters; a miss is cached as
                // null.
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, message)] = m;
            }
            if (m == null)
                return;
            try
            {
                // Any message method returning an IEnumerator is run as a coroutine here, Awake
                // and Update included, while Unity does this for Start but not for Awake or
                // Update.
                if (m.Invoke(b, null) is IEnumerator routine)
                    StartCoroutine((MonoBehaviour)b, routine);
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        private static void SendAll(string message)
        {
            foreach (GameObject g in all.ToArray())
            {
                if (!g.wasActive || g.destroyed)
                    continue;
                for (int i = 0; i < g.components.Count; i++)
                    if (g.components[i] is MonoBehaviour b && b.live && b.started && !b.destroyed && g.wasActive)
                        Send(b, message);
            }
        }

        private static void RunStarts()
        {
            Behaviour[] due = startQueue.ToArray();
            startQueue.Clear();
            foreach (Behaviour b in due)
            {
                if (b.destroyed || !b.live || b.started)
                    continue;
                b.started = true;
                Send(b, "Start");
            }
        }

        internal static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToArray())
                foreach (GameObject g in Tree(child.go))
                    yield return g;
        }

        // Brings an object tree's messages up to date with its active state (held back while loading).
        internal static void Sync(GameObject root)
        {
            if (loading > 0)
                return;
            foreach (GameObject g in Tree(root).ToList())
                SyncObject(g);
        }

        private static void SyncObject(GameObject g)
        {
            if (g.activeInHierarchy)
            {
                g.wasActive = true;
                for (int i = 0; i < g.components.Count; i++)
                {
                    if (!(g.components[i] is Behaviour b) || b.destroyed)
                        continue;
                    if (!b.awakened)
                    {
                        b.awakened = true;
                        Send(b, "Awake");
                    }
                    // If Awake or OnEnable deactivated or destroyed the object, the pass stops
                    // here, leaving later components without Awake or OnEnable until the object is
                    // next synced active.
                    if (!g.wasActive || g.destroyed)
                        return;
                    if (b.enabled && !b.live)
                    {
                        b.live = true;
                        Send(b, "OnEnable");
                        if (!b.started)
                            startQueue.Add(b);
                    }
                    else if (!b.enabled && b.live)
                    {
                        b.live = false;
                        Send(b, "OnDisable");
                    }
                    if (!g.wasActive || g.destroyed)
                        return;
                }
            }
            else if (g.wasActive)
            {
                g.wasActive = false;
                foreach (Component c in g.components.ToArray())
                {
                    if (!(c is Behaviour b))
                        continue;
                    if (b.live)
                    {
                        b.live = false;
                        Send(b, "OnDisable");
                    }
                    if (b is MonoBehaviour mb)
                        StopCoroutines(mb, null);
                }
            }
        }

        // ---- destroy ----

        internal static void Destroy(Object obj)
        {
            if (obj != null && !destroyQueue.Contains(obj))
                destroyQueue.Add(obj);
        }

        private static void ProcessDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                Object[] due = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object obj in due)
                    DestroyNow(obj);
            }
            all.RemoveAll(g => g.destroyed);
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is Transform t)
                obj = t.go;
            if (obj is GameObject root)
            {
                List<GameObject> tree = Tree(root).ToList();
                foreach (GameObject g in tree)
                {
                    g.active = false;
                    SyncObject(g);
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                        DestroyComponent(c);
                    g.destroyed = true;
                }
                root.transform.parentT?.children.Remove(root.transform);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.live)
                {
                    b.live = false;
                    Send(b, "OnDisable");
                }
                DestroyComponent(c);
                c.go?.components.Remove(c);
            }
            else
                obj.destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c is Behaviour b && b.awakened)
                Send(b, "OnDestroy");
            if (c is MonoBehaviour mb)
                StopCoroutines(mb, null);
            c.destroyed = true;
        }

        // Scene load: every object not kept by DontDestroyOnLoad (and not an asset) goes at once.
        internal static void UnloadScene()
        {
            foreach (GameObject g in all.ToArray())
                if (!g.destroyed && g.transform.parentT == null && !g.keep && !g.asset)
                    DestroyNow(g);
            all.RemoveAll(g => g.destroyed);
        }

        // ---- Instantiate ----

        internal static T Instantiate<T>(T original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            loading++;
            GameObject clone;
            try
            {
                clone = CloneTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map.ToList())
                    if (pair.Key is Component)
                        CopyFields(pair.Key, pair.Value, map);
                clone.name = source.name + "(Clone)";
                Transform from = source.transform, to = clone.transform;
                if (position.HasValue)
                {
                    to.localPosition = position.Value;
                    to.rotation = rotation.Value;
                }
                else if (parent != null)
                {
                    to.parentT = parent;
                    parent.children.Add(to);
                    if (worldPositionStays)
                    {
                        to.position = from.position;
                        // Local scale is the source's world scale divided by the parent's: a
                        // source at world scale (2,2,2) under a parent at (4,4,4) gets
                        // (0.5,0.5,0.5).
                        to.localScale = Vector3.Divide(from.LossyScale, parent.LossyScale);
                        to.EulerAngles = from.EulerAngles;
                    }
                }
                else
                {
                    to.position = from.position;
                    to.localScale = from.LossyScale;
                    to.EulerAngles = from.EulerAngles;
                }
            }
            finally
            {
                loading--;
            }
            Sync(clone);
            return (T)(original is GameObject ? clone : map[original]);
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(source.name) { active = source.active, tag = source.tag, placeholder = source.placeholder };
            if (source.transform is RectTransform)
                g.transform.BecomeRect();
            map[source] = g;
            map[source.transform] = g.transform;
            foreach (Component c in source.components.Skip(1))
            {
                if (c.destroyed)
                    continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = g;
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childClone = CloneTree(child.go, map);
                childClone.transform.parentT = g.transform;
                g.transform.children.Add(childClone.transform);
            }
            return g;
        }

        // Copies what Unity would serialize (public or [SerializeField]; every field of engine and plugin
        // stand-ins), with lists and arrays copied and references into the source tree pointed at the clone.
        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in FieldsOf(from.GetType()))
                f.SetValue(to, CloneValue(f.GetValue(from), map));
        }

        private static object CloneValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case Events.UnityEvent e:
                    return e.Clone();
                case Array a:
                    Array array = (Array)a.Clone();
                    for (int i = 0; i < array.Length; i++)
                        array.SetValue(CloneValue(array.GetValue(i), map), i);
                    return array;
                case IList list when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    IList copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list)
                        copy.Add(CloneValue(item, map));
                    return copy;
                default:
                    // Other reference values are shared, not copied, so an instance of a plain
                    // [Serializable] class ends up in both original and clone, whereas Unity gives
                    // the clone its own copy.
                    return value;
            }
        }

        private static FieldInfo[] FieldsOf(Type type)
        {
            if (copiedFields.TryGetValue(type, out FieldInfo[] cached))
                return cached;
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = type; t != typeof(Object); t = t.BaseType)
            {
                bool standIn = t.Assembly == typeof(Object).Assembly || t.Assembly.GetName().Name == "Plugins";
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly)
                        continue;
                    Type ft = f.FieldType;
                    bool serializable = (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        && !typeof(Delegate).IsAssignableFrom(ft) && !ft.IsInterface
                        && (!ft.IsGenericType || ft.GetGenericTypeDefinition() == typeof(List<>));
                    if (standIn || serializable)
                        fields.Add(f);
                }
            }
            return copiedFields[type] = fields.ToArray();
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner.gameObject == null || !owner.gameObject.activeInHierarchy)
            {
                Console.WriteLine("Coroutine couldn't be started because the game object '{0}' is inactive!", owner.name);
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, root = routine };
            c.stack.Push(routine);
            running.Add(c);
            Resume(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in running)
                if (c.owner == (object)owner && (routine == null || c.root == routine))
                    c.done = true;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in running.ToArray())
                if (!c.done && c.Ready(endOfFrame))
                    Resume(c);
            running.RemoveAll(c => c.done);
        }

        private static void Resume(Coroutine c)
        {
            c.Clear();
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    c.done = true;
                    return;
                }
                if (c.done)
                    return;
                if (!moved)
                {
                    c.stack.Pop();
                    c.done = c.stack.Count == 0;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.resumeFrame = frame + 1;
                if (current is WaitForSeconds wait)
                    c.resumeTime = Now + wait.seconds - 1e-6;
                else if (current is WaitForEndOfFrame)
                {
                    c.endOfFrame = true;
                    // Yielded before the end-of-frame phase it resumes in that same frame's phase;
                    // yielded during it, it waits for the next frame's.
                    c.resumeFrame = inEndOfFrame ? frame + 1 : frame;
                }
                else if (current is Coroutine other)
                    c.waitFor = other;
                else if (current is AsyncOperation op)
                    c.waitOp = op;
                return;
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, endOfFrame;
        internal int resumeFrame;
        internal double resumeTime;
        internal Coroutine waitFor;
        internal AsyncOperation waitOp;

        internal void Clear()
        {
            endOfFrame = false;
            resumeTime = 0;
            waitFor = null;
            waitOp = null;
        }

        internal bool Ready(bool endOfFramePhase)
        {
            return endOfFrame == endOfFramePhase && EngineLoop.frame >= resumeFrame && EngineLoop.Now >= resumeTime
                && (waitFor == null || waitFor.done) && (waitOp == null || waitOp.isDone);
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}

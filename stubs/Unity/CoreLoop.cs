// Stands in for the Unity player loop (driven by the host through Player), Time, Debug, Input and the coroutine yield types.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Player
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeCall> s_Invokes = new List<InvokeCall>();
        static readonly List<Object> s_Destroys = new List<Object>();
        static readonly Queue<Action> s_Posted = new Queue<Action>();
        static readonly List<Task> s_Tracked = new List<Task>();
        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_Methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        static readonly TimeSpan TrackTimeout = TimeSpan.FromSeconds(30);

        class InvokeCall
        {
            public MonoBehaviour Owner;
            public string Method;
            public double Due;
        }

        public static event Action Tick;

        public static IReadOnlyList<GameObject> Roots => s_Objects.FindAll(g => g.transform.m_Parent is null);

        public static void Post(Action a)
        {
            lock (s_Posted) s_Posted.Enqueue(a);
        }

        public static void Track(Task t)
        {
            lock (s_Tracked) s_Tracked.Add(t);
        }

        public static void Frame(float deltaTime)
        {
            Task[] tracked;
            lock (s_Tracked) tracked = s_Tracked.ToArray();
            try { Task.WaitAll(tracked, TrackTimeout); } catch (AggregateException) { }
            lock (s_Tracked) s_Tracked.RemoveAll(t => t.IsCompleted);

            Time.Advance(deltaTime);
            Input.BeginFrame();

            int n;
            lock (s_Posted) n = s_Posted.Count;
            for (int i = 0; i < n; i++)
            {
                Action a;
                lock (s_Posted) a = s_Posted.Dequeue();
                Guard(a);
            }

            foreach (Component c in LiveComponents())
                if (!c.m_Started && c.m_Live)
                {
                    c.m_Started = true;
                    if (Send(c, "Start") is IEnumerator e && c is MonoBehaviour mb) Guard(() => mb.StartCoroutine(e));
                }
            // Each message goes out exactly once per frame. FixedUpdate runs once per Frame
            // whatever the deltaTime, unlike Unity, which calls it zero or more times per frame on
            // a fixed timestep. LateUpdate is never sent, though Unity sends it after Update.
            foreach (string message in new[] { "FixedUpdate", "Update" })
                foreach (Component c in LiveComponents())
                    if (c.m_Started && c.m_Live) Send(c, message);

            foreach (Coroutine co in s_Coroutines.ToArray())
                if (!co.m_Done && co.Ready()) Step(co);
            RunInvokes();
            Guard(() => Tick?.Invoke());

            Object[] doomed = s_Destroys.ToArray();
            s_Destroys.Clear();
            foreach (Object o in doomed) DestroyNow(o);
        }

        // Stand-in for quitting the app: OnApplicationQuit to every component of an active object.
        public static void Quit()
        {
            foreach (Component c in LiveComponents())
                if (c.gameObject.activeInHierarchy) Send(c, "OnApplicationQuit");
        }

        public static void Reset()
        {
            foreach (GameObject go in Roots) DestroyNow(go);
            foreach (GameObject go in s_Objects.ToArray()) go.m_Destroyed = true;
            s_Objects.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            lock (s_Posted) s_Posted.Clear();
            lock (s_Tracked) s_Tracked.Clear();
            Time.Restart();
            Input.Restart();
        }

        static IEnumerable<Component> LiveComponents()
        {
            foreach (GameObject go in s_Objects.ToArray())
                foreach (Component c in go.m_Components.ToArray())
                    if (!c.m_Destroyed && !(c is Transform)) yield return c;
        }

        internal static void Register(GameObject go) => s_Objects.Add(go);

        internal static IEnumerable<Object> Find(Type type, bool includeInactive)
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || (!includeInactive && !go.activeInHierarchy)) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.m_Components.ToArray())
                    if (type.IsInstanceOfType(c)) yield return c;
            }
        }

        // Messages: the method of that name declared lowest in the class chain, whatever its visibility.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            var key = new KeyValuePair<Type, string>(type, name);
            if (s_Methods.TryGetValue(key, out MethodInfo m)) return m;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
            return s_Methods[key] = m;
        }

        internal static object Send(Component c, string message)
        {
            MethodInfo m = FindMethod(c.GetType(), message);
            if (m == null) return null;
            try { return m.Invoke(c, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return null;
        }

        static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // Awake the first time the component's object is active, then OnEnable/OnDisable as it comes and goes.
        internal static void Refresh(Component c)
        {
            if (c is Transform) return;
            GameObject go = c.m_GameObject;
            if (!c.m_Destroyed && go.activeInHierarchy && !c.m_Awoken)
            {
                c.m_Awoken = true;
                Send(c, "Awake");
            }
            bool live = !c.m_Destroyed && c.m_Awoken && go.activeInHierarchy && (!(c is Behaviour b) || b.m_Enabled);
            if (live == c.m_Live) return;
            c.m_Live = live;
            Send(c, live ? "OnEnable" : "OnDisable");
        }

        // An object's activity in the hierarchy changed: each component below hears of it; inactive objects lose their coroutines.
        internal static void Activation(GameObject go)
        {
            bool active = go.activeInHierarchy;
            foreach (Component c in go.m_Components.ToArray())
            {
                Refresh(c);
                if (!active && c is MonoBehaviour mb) StopCoroutines(mb, r => true);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                if (child.gameObject.m_ActiveSelf) Activation(child.gameObject);
        }

        internal static void QueueDestroy(Object obj) => s_Destroys.Add(obj);

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                return;
            }
            var gone = new List<Component>();
            if (obj is GameObject go) gone.AddRange(go.GetComponentsInChildren<Component>(true));
            else gone.Add((Component)obj);
            foreach (Component c in gone)
                if (c.m_Live)
                {
                    c.m_Live = false;
                    Send(c, "OnDisable");
                }
            foreach (Component c in gone)
                if (c.m_Awoken) Send(c, "OnDestroy");
            foreach (Component c in gone)
            {
                c.m_Destroyed = true;
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, r => true);
                    CancelInvoke(mb);
                }
                if (c is Transform t)
                {
                    t.gameObject.m_Destroyed = true;
                    s_Objects.Remove(t.gameObject);
                }
                else if (!(obj is GameObject)) c.m_GameObject.m_Components.Remove(c);
            }
            if (obj is GameObject g) g.transform.m_Parent?.m_Children.Remove(g.transform);
            obj.m_Destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
                if (ReferenceEquals(co.m_Owner, owner) && which(co)) Finish(co);
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            s_Coroutines.Remove(co);
        }

        // Runs a coroutine up to its next wait; a yielded IEnumerator (or CustomYieldInstruction) runs nested in place.
        static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) Finish(co);
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is Coroutine))
                {
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.Wait(y);
                return;
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time) =>
            s_Invokes.Add(new InvokeCall { Owner = owner, Method = method, Due = Time.s_Time + time });

        internal static void CancelInvoke(MonoBehaviour owner) => s_Invokes.RemoveAll(i => ReferenceEquals(i.Owner, owner));

        static void RunInvokes()
        {
            foreach (InvokeCall call in s_Invokes.ToArray())
            {
                if (call.Due > Time.s_Time || !s_Invokes.Contains(call)) continue;
                s_Invokes.Remove(call);
                if (call.Owner.m_Destroyed) continue;
                MethodInfo m = FindMethod(call.Owner.GetType(), call.Method);
                if (m == null) Debug.LogError("Trying to Invoke method: " + call.Owner.GetType().Name + "." + call.Method + " couldn't be called.");
                else Send(call.Owner, call.Method);
            }
        }
    }

    public static class Time
    {
        internal static double s_Time, s_Unscaled;

        public static float time => (float)s_Time;
        public static float deltaTime { get; private set; }
        public static float unscaledTime => (float)s_Unscaled;
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            s_Unscaled += dt;
            s_Time += deltaTime;
            frameCount++;
        }

        internal static void Restart()
        {
            s_Time = s_Unscaled = 0;
            deltaTime = unscaledDeltaTime = 0f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static event Action<LogType, string> Logged;

        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Out.WriteLine("[" + type + "] " + text);
            Logged?.Invoke(type, text);
        }
    }

    /// <summary>
    /// Only None and A exist in this stub, while Unity's KeyCode has a member for every key. A has
    /// the same value here as in Unity.
    /// </summary>
    public enum KeyCode { None = 0, A = 97 }

    // Fed by the host: Click puts mouse button 0 down for the next frame and up for the one after; Press a key for one frame.
    public static class Input
    {
        static bool s_ClickQueued, s_Down, s_Held, s_Up;
        static readonly HashSet<KeyCode> s_Queued = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();

        public static void Click() => s_ClickQueued = true;
        public static void Press(KeyCode key) => s_Queued.Add(key);

        /// <summary>
        /// Only button 0 ever reads as pressed in this stub, while Unity also reports buttons 1 and
        /// 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && s_Down;
        public static bool GetMouseButton(int button) => button == 0 && s_Held;
        public static bool GetMouseButtonUp(int button) => button == 0 && s_Up;
        /// <summary>
        /// The fake click counts as one touch while it is held and on its release frame. In Unity,
        /// the mouse does not add to touchCount.
        /// </summary>
        public static int touchCount => s_Held || s_Up ? 1 : 0;
        public static bool GetKeyDown(KeyCode key) => s_Keys.Contains(key);

        internal static void BeginFrame()
        {
            s_Up = s_Held && !s_ClickQueued;
            s_Down = s_Held = s_ClickQueued;
            s_ClickQueued = false;
            s_Keys.Clear();
            s_Keys.UnionWith(s_Queued);
            s_Queued.Clear();
        }

        internal static void Restart()
        {
            s_ClickQueued = s_Down = s_Held = s_Up = false;
            s_Queued.Clear();
            s_Keys.Clear();
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting => !m_Predicate();
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        object m_Wait;
        double m_Until;
        int m_Frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Stack.Push(routine);
        }

        // What the coroutine yielded; it resumes no earlier than the next frame.
        internal void Wait(object y)
        {
            m_Wait = y;
            m_Frame = Time.frameCount + 1;
            m_Until = y is WaitForSeconds w ? Time.s_Time + w.m_Seconds : 0;
        }

        internal bool Ready()
        {
            if (Time.frameCount < m_Frame) return false;
            if (m_Wait is WaitForSeconds) return Time.s_Time >= m_Until;
            if (m_Wait is Coroutine c) return c.m_Done;
            if (m_Wait is AsyncOperation op) return op.isDone;
            return true;
        }
    }
}

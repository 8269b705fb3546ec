// Stand-in for the Unity engine's player loop: lifecycle and focus messages, frames, fixed steps,
// coroutines, Invoke and Destroy. The host calls Frame() once per 1/60 s and Reset() before building a scene.
// Task continuations that the game attaches during a frame run off the main thread before the next frame.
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

        internal struct PendingInvoke
        {
            public MonoBehaviour target;
            public string method;
            public float time;
        }

        internal static List<GameObject> s_Roots = new List<GameObject>();
        internal static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static List<Collider2D> s_Colliders = new List<Collider2D>();
        internal static List<Rigidbody2D> s_Bodies = new List<Rigidbody2D>();
        internal static List<Camera> s_Cameras = new List<Camera>();
        internal static List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static List<PendingInvoke> s_Invokes = new List<PendingInvoke>();
        static List<Object> s_DestroyQueue = new List<Object>();
        static Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static long s_Tick;
        static double s_FixedAccumulator;
        static TaskQueue s_Tasks = new TaskQueue();

        public static IReadOnlyList<GameObject> Roots { get { return s_Roots; } }

        public static void Reset()
        {
            foreach (GameObject root in s_Roots.ToArray())
                MarkDestroyed(root);
            s_Roots.Clear();
            s_Behaviours.Clear();
            s_Colliders.Clear();
            s_Bodies.Clear();
            s_Cameras.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_DestroyQueue.Clear();
            s_FixedAccumulator = 0;
            s_Tasks = new TaskQueue();
            Time.Reset();
            Input.Reset();
            AudioSource.Played.Clear();
            Application.Reset();
            PlayerPrefs.Reload();
        }

        public static void Frame()
        {
            RunOnScheduler(FrameBody);
        }

        public static void Focus(bool hasFocus)
        {
            RunOnScheduler(() => Broadcast("OnApplicationFocus", hasFocus));
        }

        static void RunOnScheduler(Action body)
        {
            Task task = new Task(body);
            task.RunSynchronously(s_Tasks);
            task.GetAwaiter().GetResult();
        }

        static void FrameBody()
        {
            Time.BeginFrame();
            s_Tasks.RunQueued();
            RunStarts();
            s_FixedAccumulator += Time.deltaTime;
            while (s_FixedAccumulator >= Time.fixedDeltaTime - 1e-6)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                FixedStep();
            }
            RunStarts();
            s_Tick++;
            Broadcast("Update");
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Tick >= s_Tick || c.m_Done)
                    continue;
                if (c.m_Wait == Coroutine.Wait.Frame
                    || (c.m_Wait == Coroutine.Wait.Seconds && Time.time >= c.m_ResumeAt)
                    || (c.m_Wait == Coroutine.Wait.Other && c.m_Other.m_Done))
                    c.Step();
            }
            foreach (PendingInvoke invoke in s_Invokes.ToArray())
            {
                if (invoke.time > Time.time)
                    continue;
                s_Invokes.Remove(invoke);
                if (invoke.target)
                    Call(invoke.target, invoke.method, Array.Empty<object>());
            }
            // OnGUI is sent once per frame here, while Unity calls it at least twice, for the
            // layout and the repaint event, and again for input events; LateUpdate is never sent,
            // though Unity sends it after Update and the coroutines.
            Broadcast("OnGUI");
            GUILayout.s_Pressed = null;
            ResumeAll(Coroutine.Wait.EndOfFrame);
            foreach (Object obj in s_DestroyQueue.ToArray())
                DestroyNow(obj);
            s_DestroyQueue.Clear();
            Input.EndFrame();
            // Save is called at the end of every frame here; Unity saves preferences only when the
            // game calls Save or when it quits.
            PlayerPrefs.Save();
        }

        sealed class TaskQueue : TaskScheduler
        {
            readonly Queue<Task> m_Tasks = new Queue<Task>();

            public void RunQueued()
            {
                while (true)
                {
                    Task task;
                    lock (m_Tasks)
                    {
                        if (m_Tasks.Count == 0)
                            return;
                        task = m_Tasks.Dequeue();
                    }
                    // Queued continuations run one at a time on pool threads while the frame waits
                    // for each; in Unity, an await begun on the main thread resumes there through
                    // its synchronization context.
                    Task run = Task.Run(() => TryExecuteTask(task));
                    ((IAsyncResult)run).AsyncWaitHandle.WaitOne();
                }
            }

            protected override void QueueTask(Task task)
            {
                lock (m_Tasks)
                    m_Tasks.Enqueue(task);
            }

            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
            {
                return !taskWasPreviouslyQueued && TryExecuteTask(task);
            }

            protected override IEnumerable<Task> GetScheduledTasks()
            {
                lock (m_Tasks)
                    return m_Tasks.ToArray();
            }
        }

        static void FixedStep()
        {
            // During FixedUpdate, Time.deltaTime and Time.time still hold the frame's values here,
            // whereas Unity returns fixedDeltaTime and fixedTime while FixedUpdate runs.
            Broadcast("FixedUpdate");
            Physics2D.Step(Time.fixedDeltaTime);
            ResumeAll(Coroutine.Wait.Fixed);
        }

        static void ResumeAll(Coroutine.Wait wait)
        {
            foreach (Coroutine c in s_Coroutines.Where(c => c.m_Wait == wait).ToArray())
            {
                if (!c.m_Done)
                    c.Step();
            }
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                if (!b.m_Started && b.isActiveAndEnabled)
                {
                    b.m_Started = true;
                    Send(b, "Start");
                }
            }
        }

        static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                if (b.m_Started && b.isActiveAndEnabled)
                    Send(b, message, args);
            }
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour b)
                s_Behaviours.Add(b);
            else if (c is Collider2D col)
                s_Colliders.Add(col);
            else if (c is Rigidbody2D body)
                s_Bodies.Add(body);
            else if (c is Camera cam)
                s_Cameras.Add(cam);
        }

        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b) || !c.IsAlive)
                return;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.m_OnEnableCalled && b.isActiveAndEnabled)
            {
                b.m_OnEnableCalled = true;
                Send(b, "OnEnable");
            }
        }

        internal static void Sleep(Behaviour b)
        {
            if (!b.m_OnEnableCalled)
                return;
            b.m_OnEnableCalled = false;
            Send(b, "OnDisable");
        }

        internal static void OnActiveChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now)
                return;
            List<GameObject> tree = new List<GameObject>();
            Walk(go, tree);
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (g.activeInHierarchy != now)
                        break;
                    if (now)
                        Wake(c);
                    else if (c is Behaviour b)
                    {
                        Sleep(b);
                        if (b is MonoBehaviour mb)
                            StopCoroutines(mb, null);
                    }
                }
            }
        }

        static void Walk(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (Transform child in go.transform.m_Children)
            {
                if (child.m_GameObject.m_ActiveSelf)
                    Walk(child.m_GameObject, into);
            }
        }

        internal static void Destroy(Object obj)
        {
            if ((object)obj != null && !s_DestroyQueue.Contains(obj))
                s_DestroyQueue.Add(obj);
        }

        /// <summary>
        /// No OnDestroy message is sent here; Unity sends it to each script of a destroyed object
        /// that had awoken.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
                return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = (Component)obj;
                if (c is Behaviour b && c.IsAlive)
                    Sleep(b);
                c.m_GameObject.m_Components.Remove(c);
                c.m_Destroyed = true;
                return;
            }
            go.SetActive(false);
            go.transform.SetParent(null, true);
            s_Roots.Remove(go);
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components)
            {
                c.m_Destroyed = true;
                if (c is MonoBehaviour b)
                {
                    s_Behaviours.Remove(b);
                    StopCoroutines(b, null);
                }
            }
            foreach (Transform child in go.transform.m_Children)
                MarkDestroyed(child.m_GameObject);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { m_Owner = owner, m_MethodName = methodName };
            c.m_Stack.Push(routine);
            s_Coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Owner == (object)owner && (methodName == null || c.m_MethodName == methodName))
                {
                    c.m_Done = true;
                    s_Coroutines.Remove(c);
                }
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (s_Methods.TryGetValue(key, out MethodInfo found))
                return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                if (found != null)
                    break;
            }
            s_Methods[key] = found;
            return found;
        }

        internal static void Send(Behaviour b, string message, params object[] args)
        {
            if (FindMethod(b.GetType(), message, args.Length) != null)
                Call(b, message, args);
        }

        internal static object Call(object target, string method, object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), method, args.Length);
            if (m == null)
            {
                Debug.LogError("Method " + method + " not found on " + target.GetType().Name);
                return null;
            }
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
    }

    public static class Time
    {
        static float s_TimeScale = 1f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        /// <summary>
        /// Fixed at 0.02 s with no setter; in Unity the game may set it.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value; }
        }

        internal static void BeginFrame()
        {
            deltaTime = Engine.FrameTime * s_TimeScale;
            time += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            s_TimeScale = 1f;
            time = 0f;
            deltaTime = 0f;
            frameCount = 0;
        }
    }

    public static class Debug
    {
        public static readonly List<string> Errors = new List<string>();

        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("warning: " + message);
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogError(object message)
        {
            lock (Errors)
                Errors.Add(message.ToString());
            Console.Error.WriteLine("error: " + message);
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        public static void LogException(Exception exception)
        {
            LogError(exception.ToString());
        }
    }
}

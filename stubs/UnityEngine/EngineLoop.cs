// The frame loop of the engine stand-in (the Unity engine is not available here). Not a Unity
// API: the start program and the tests step frames with it, register scenes, resources and
// layers, and end a launch. It calls the messages (Awake, OnEnable, Start, FixedUpdate, Update,
// LateUpdate, OnDisable, OnDestroy, OnApplicationPause, OnApplicationQuit) by name, runs
// coroutines, InvokeRepeating, deferred destroys and a SynchronizationContext for async code.
// The start paces frames to real time (realTime); the tests run them at once.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>Seconds of real time a frame stands for; fixed, so that runs are repeatable.</summary>
        public static float frameTime = 1f / 60f;
        /// <summary>Frames keep pace with real time, as on the phone, for the game's real-time clocks; set by the start, off in the tests.</summary>
        public static bool realTime;
        /// <summary>Set by Application.Quit.</summary>
        public static bool quitRequested;

        /// <summary>Ticks for the plug-in stand-ins, run after the game's own messages of that phase, and their reset for a new launch.</summary>
        internal static event Action onFixedUpdate, onUpdate, onLateUpdate, onReset;

        internal static bool buildingAsset;
        internal static bool deferAwake;
        static readonly List<Component> deferred = new List<Component>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        static readonly List<(Object obj, double time)> timedDestroys = new List<(Object, double)>();
        static readonly List<Object> pendingDestroys = new List<Object>();
        static readonly LoopContext context = new LoopContext();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        class InvokeCall
        {
            public MonoBehaviour owner;
            public MethodInfo method;
            public double next;
            public float rate;
        }

        /// <summary>
        /// Runs posted continuations (async methods awaiting Task.Delay) on the loop's thread. While
        /// an async void method is running, frames keep pace with real time, so its real-time
        /// delays end after as many frames as they last.
        /// </summary>
        class LoopContext : SynchronizationContext
        {
            readonly Queue<(SendOrPostCallback, object)> queue = new Queue<(SendOrPostCallback, object)>();
            int operations;

            public bool Busy { get { return operations > 0; } }
            public override void OperationStarted() { Interlocked.Increment(ref operations); }
            public override void OperationCompleted() { Interlocked.Decrement(ref operations); }
            public override SynchronizationContext CreateCopy() { return this; }

            public override void Post(SendOrPostCallback d, object state)
            {
                lock (queue) queue.Enqueue((d, state));
            }

            public void Drain()
            {
                while (true)
                {
                    (SendOrPostCallback d, object state) item;
                    lock (queue)
                    {
                        if (queue.Count == 0) return;
                        item = queue.Dequeue();
                    }
                    try { item.d(item.state); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }

            public void Clear()
            {
                lock (queue) queue.Clear();
                operations = 0;
            }
        }

        // ---- host API ----

        /// <summary>Registers the builder of a scene: it creates the scene's objects when the scene loads.</summary>
        public static void AddScene(int buildIndex, string name, Action build)
        {
            SceneManager.buildScenes[buildIndex] = (name, build);
        }

        /// <summary>Registers an asset under a path of Resources.</summary>
        public static void AddResource(string path, Object asset)
        {
            Resources.registry.Add((path, asset));
        }

        /// <summary>Builds a prefab: its objects are assets, never awoken nor updated, kept across scenes.</summary>
        public static GameObject Prefab(Func<GameObject> build)
        {
            bool was = buildingAsset;
            buildingAsset = true;
            try { return build(); }
            finally { buildingAsset = was; }
        }

        public static void SetLayerName(int layer, string name)
        {
            LayerMask.layerNames[layer] = name;
        }

        /// <summary>Runs frames until the given seconds of real (unscaled) time have passed.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, (int)Math.Round(seconds / frameTime));
            for (int i = 0; i < frames && !quitRequested; i++)
                Step();
        }

        /// <summary>One frame: loads, Start, fixed steps, Update, coroutines, LateUpdate, end of frame, destroys.</summary>
        public static void Step()
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            long started = Environment.TickCount64;
            try
            {
                Time.BeginFrame(frameTime);
                Input.BeginFrame();
                SceneManager.ProcessLoads();
                RunStarts();
                while (Time.NextFixedStep())
                {
                    foreach (var b in Alive())
                        if (b.started) SendMessage(b, "FixedUpdate");
                    onFixedUpdate?.Invoke();
                    Time.EndFixedStep();
                }
                foreach (var b in Alive())
                    if (b.started) SendMessage(b, "Update");
                onUpdate?.Invoke();
                context.Drain();
                RunInvokes();
                ResumeCoroutines(false);
                foreach (var b in Alive())
                    if (b.started) SendMessage(b, "LateUpdate");
                onLateUpdate?.Invoke();
                ResumeCoroutines(true);
                ProcessDestroys();
                if (context.Busy || realTime)
                    Thread.Sleep(Math.Max(0, (int)(frameTime * 1000) - (int)(Environment.TickCount64 - started)));
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        /// <summary>
        /// Makes the loop's context the calling thread's, so async code the start or a test calls
        /// between frames comes back on the loop; hands back the context it replaces.
        /// </summary>
        public static SynchronizationContext UseLoopContext()
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            return previous;
        }

        /// <summary>As the phone going to the background or coming back.</summary>
        public static void Pause(bool paused)
        {
            foreach (var b in Alive())
                SendMessage(b, "OnApplicationPause", paused);
        }

        /// <summary>Ends the launch as the engine does on quit: OnApplicationQuit, then the prefs are saved.</summary>
        public static void Quit()
        {
            foreach (var b in Alive())
                SendMessage(b, "OnApplicationQuit");
            PlayerPrefs.Save();
            quitRequested = true;
        }

        /// <summary>A new launch: every object, scene, resource, timer and unsaved pref of the last one is gone.</summary>
        public static void Reset()
        {
            foreach (var o in Object.live.ToArray())
                o.isDestroyed = true;
            Object.live.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            timedDestroys.Clear();
            pendingDestroys.Clear();
            deferred.Clear();
            context.Clear();
            deferAwake = buildingAsset = quitRequested = false;
            Resources.registry.Clear();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            Application.SetSystemLanguage(SystemLanguage.English);
            SceneManager.Reset();
            Array.Clear(LayerMask.layerNames, 0, LayerMask.layerNames.Length);
            LayerMask.SetBuiltinLayers();
            onReset?.Invoke();
        }

        // ---- objects and messages ----

        internal static int CurrentSceneHandle
        {
            get { return buildingAsset ? SceneManager.assetHandle : SceneManager.buildingHandle ?? SceneManager.activeHandle; }
        }

        /// <summary>Makes an engine object as the engine does: fields initialised, constructor run, serialized fields given their empty values.</summary>
        internal static Object Construct(Type type, GameObject go)
        {
            var obj = (Object)RuntimeHelpers.GetUninitializedObject(type);
            if (obj is Component c) c.m_GameObject = go;
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor == null) throw new MissingMethodException(type.FullName + " has no parameterless constructor");
            try { ctor.Invoke(obj, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            Serializer.FillDefaults(obj);
            return obj;
        }

        internal static Component CreateComponent(GameObject go, Type type)
        {
            var c = (Component)Construct(type, go);
            go.components.Add(c);
            return c;
        }

        static int ExecutionOrder(Type t)
        {
            var attr = (DefaultExecutionOrder)t.GetCustomAttribute(typeof(DefaultExecutionOrder), true);
            return attr == null ? 0 : attr.order;
        }

        /// <summary>Awake, then OnEnable if enabled; during a scene build, once the build is done.</summary>
        internal static void Awaken(Component c)
        {
            if (c.awoken || c.isDestroyed || c.gameObject.isAsset) return;
            if (deferAwake)
            {
                if (!deferred.Contains(c)) deferred.Add(c);
                return;
            }
            c.awoken = true;
            if (c is MonoBehaviour mb)
            {
                int order = ExecutionOrder(mb.GetType());
                int i = behaviours.Count;
                while (i > 0 && ExecutionOrder(behaviours[i - 1].GetType()) > order) i--;
                behaviours.Insert(i, mb);
            }
            SendMessage(c, "Awake");
            if (c is Behaviour b && b.enabled && !c.isDestroyed && c.gameObject.activeInHierarchy)
                SendMessage(c, "OnEnable");
        }

        internal static void AwakenDeferred()
        {
            var list = deferred.Select((c, i) => (c, i)).OrderBy(p => ExecutionOrder(p.c.GetType())).ThenBy(p => p.i).Select(p => p.c).ToList();
            deferred.Clear();
            foreach (var c in list)
                if (!c.isDestroyed && c.gameObject.activeInHierarchy) Awaken(c);
        }

        /// <summary>The GameObjects under root (root first) that share its activation: children switched off themselves are left out.</summary>
        static List<GameObject> ActiveBranch(GameObject root)
        {
            var result = new List<GameObject>();
            void Walk(GameObject go)
            {
                result.Add(go);
                foreach (var child in go.transform.children.ToArray())
                    if (child.gameObject.m_ActiveSelf) Walk(child.gameObject);
            }
            Walk(root);
            return result;
        }

        internal static void HierarchyActivationChanged(GameObject go, bool active)
        {
            if (go.isAsset) return;
            foreach (var g in ActiveBranch(go))
            {
                foreach (var c in g.components.ToArray())
                {
                    if (c.isDestroyed) continue;
                    if (active)
                    {
                        if (!g.activeInHierarchy) break;
                        if (!c.awoken) Awaken(c);
                        else if (c is Behaviour b && b.enabled) SendMessage(c, "OnEnable");
                    }
                    else if (c.awoken)
                    {
                        if (c is Behaviour b && b.enabled) SendMessage(c, "OnDisable");
                        if (c is MonoBehaviour mb) StopCoroutines(mb, r => true);
                    }
                }
            }
        }

        static IEnumerable<MonoBehaviour> Alive()
        {
            foreach (var b in behaviours.ToArray())
                if (!b.isDestroyed && b.enabled && b.gameObject.activeInHierarchy) yield return b;
        }

        static void RunStarts()
        {
            foreach (var b in Alive())
            {
                if (b.started) continue;
                b.started = true;
                if (SendMessage(b, "Start") is IEnumerator routine)
                    StartCoroutine(b, routine, null);
            }
        }

        /// <summary>The instance method of that name and parameter count, whatever its access, the most derived first.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters && !m.IsGenericMethodDefinition);
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a message if the object has it; an exception is logged as the engine does, and the loop goes on.</summary>
        internal static object SendMessage(Object target, string name, params object[] args)
        {
            var method = FindMethod(target.GetType(), name, args.Length);
            if (method == null) return null;
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target);
                return null;
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (t > 0f) timedDestroys.Add((obj, Time.timeAsDouble + t));
            else if (!obj.destroyPending)
            {
                obj.destroyPending = true;
                pendingDestroys.Add(obj);
            }
        }

        static void ProcessDestroys()
        {
            for (int i = timedDestroys.Count - 1; i >= 0; i--)
            {
                if (timedDestroys[i].time <= Time.timeAsDouble)
                {
                    ScheduleDestroy(timedDestroys[i].obj, 0f);
                    timedDestroys.RemoveAt(i);
                }
            }
            while (pendingDestroys.Count > 0)
            {
                var list = pendingDestroys.ToArray();
                pendingDestroys.Clear();
                foreach (var o in list)
                    DestroyNow(o);
            }
            Object.live.RemoveAll(o => o.isDestroyed);
            behaviours.RemoveAll(b => b.isDestroyed);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.isDestroyed) return;
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                void Walk(GameObject g)
                {
                    all.Add(g);
                    foreach (var child in g.transform.children.ToArray()) Walk(child.gameObject);
                }
                Walk(go);
                foreach (var g in all)
                    if (g.activeInHierarchy)
                        foreach (var c in g.components.ToArray())
                            if (c.awoken && c is Behaviour b && b.enabled && !c.isDestroyed) SendMessage(c, "OnDisable");
                foreach (var g in all)
                    foreach (var c in g.components.ToArray())
                        if (c.awoken && !c.isDestroyed) SendMessage(c, "OnDestroy");
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                foreach (var g in all)
                {
                    g.isDestroyed = true;
                    foreach (var c in g.components)
                    {
                        c.isDestroyed = true;
                        if (c is MonoBehaviour mb) StopCoroutines(mb, r => true);
                    }
                }
            }
            else if (obj is Component c)
            {
                if (c.awoken && c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) SendMessage(c, "OnDisable");
                if (c.awoken) SendMessage(c, "OnDestroy");
                c.gameObject.components.Remove(c);
                c.isDestroyed = true;
                if (c is MonoBehaviour mb) StopCoroutines(mb, r => true);
            }
            else
            {
                SendMessage(obj, "OnDisable");
                SendMessage(obj, "OnDestroy");
                obj.isDestroyed = true;
            }
        }

        // ---- coroutines and invokes ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            var c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines)
                if (c.owner == (object)owner && which(c)) c.done = true;
        }

        /// <summary>Runs the routine to its next yield and notes what it now waits for.</summary>
        static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e, c.owner);
                    c.done = true;
                    return;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.current = y;
                c.waitFrame = Time.frameCount;
                if (y is WaitForSeconds ws) c.waitUntil = Time.timeAsDouble + ws.m_Seconds;
                return;
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            switch (c.current)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case CustomYieldInstruction cy: return !endOfFrame && !cy.keepWaiting;
                case Coroutine other: return !endOfFrame && other.done;
                case AsyncOperation op: return !endOfFrame && op.isDone;
                case WaitForSeconds _: return !endOfFrame && Time.frameCount > c.waitFrame && Time.timeAsDouble >= c.waitUntil;
                default: return !endOfFrame && Time.frameCount > c.waitFrame;
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.isDestroyed) { c.done = true; continue; }
                if (Ready(c, endOfFrame)) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void AddInvoke(MonoBehaviour owner, MethodInfo method, float time, float repeatRate)
        {
            invokes.Add(new InvokeCall { owner = owner, method = method, next = Time.timeAsDouble + time, rate = repeatRate });
        }

        static void RunInvokes()
        {
            foreach (var call in invokes.ToArray())
            {
                if (call.owner.isDestroyed) { invokes.Remove(call); continue; }
                if (Time.timeAsDouble < call.next) continue;
                if (call.rate > 0f) call.next += call.rate;
                else invokes.Remove(call);
                SendMessage(call.owner, call.method.Name);
            }
        }
    }
}

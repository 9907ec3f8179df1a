// Stand-in for the Unity engine: the player loop that drives scripts (messages, coroutines, Invoke, destroys, quit).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The one entry the host uses to run the engine: set <see cref="SceneLoader"/>, call <see cref="RunInitializeHooks"/> once,
    /// SceneManager.LoadScene(first scene), then <see cref="RunFrame"/> per frame until <see cref="HasQuit"/>. Each scene load
    /// (the first one's, then the program's own) is handed to <see cref="SceneLoader"/> at the start of the next frame, after
    /// the old scene's objects are destroyed; the AfterSceneLoad hooks run after the first.
    /// </summary>
    public static class PlayerLoop
    {
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly List<Behaviour> s_Active = new List<Behaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly List<(Object obj, float time)> s_PendingDestroy = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly List<MethodInfo> s_AfterSceneLoadHooks = new List<MethodInfo>();
        static MainThreadContext s_Context;
        static string s_PendingScene;
        internal static bool s_QuitRequested;

        /// <summary>Called with a scene's name when the program loads a scene; the host builds the scene's root objects.</summary>
        public static Action<string> SceneLoader { get; set; }

        /// <summary>A prefab the scene references: an object outside the scene, never active, that Instantiate copies.</summary>
        public static GameObject CreatePrefab(string name) => GameObject.CreateAsset(name);

        /// <summary>True once Application.Quit has gone through (wantsToQuit allowed it, quitting was raised).</summary>
        public static bool HasQuit { get; private set; }

        /// <summary>The exit code given to Application.Quit.</summary>
        public static int ExitCode { get; internal set; }

        /// <summary>Runs the [RuntimeInitializeOnLoadMethod] methods of these assemblies that come before the first scene,
        /// in Unity's order (SubsystemRegistration, AfterAssembliesLoaded, BeforeSplashScreen, BeforeSceneLoad);
        /// the AfterSceneLoad ones are kept for <see cref="RunAfterSceneLoadHooks"/>.</summary>
        public static void RunInitializeHooks(IEnumerable<Assembly> assemblies)
        {
            EnsureContext();
            var hooks = new List<(RuntimeInitializeLoadType type, MethodInfo method)>();
            foreach (var asm in assemblies)
            {
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var t in types)
                    foreach (var m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>() is RuntimeInitializeOnLoadMethodAttribute a && m.GetParameters().Length == 0)
                            hooks.Add((a.loadType, m));
            }
            foreach (var order in new[] { RuntimeInitializeLoadType.SubsystemRegistration, RuntimeInitializeLoadType.AfterAssembliesLoaded,
                                          RuntimeInitializeLoadType.BeforeSplashScreen, RuntimeInitializeLoadType.BeforeSceneLoad })
                foreach (var h in hooks)
                    if (h.type == order) Call(h.method, null, null);
            s_AfterSceneLoadHooks.AddRange(hooks.Where(h => h.type == RuntimeInitializeLoadType.AfterSceneLoad).Select(h => h.method));
        }

        /// <summary>Runs the AfterSceneLoad hooks found by <see cref="RunInitializeHooks"/>; the first scene load does it itself.</summary>
        public static void RunAfterSceneLoadHooks()
        {
            var hooks = s_AfterSceneLoadHooks.ToArray();
            s_AfterSceneLoadHooks.Clear();
            foreach (var m in hooks) Call(m, null, null);
        }

        /// <summary>Runs one frame: scene load, Start, posted continuations, FixedUpdate, Update, Invoke, coroutines,
        /// LateUpdate, Canvas.willRenderCanvases, end-of-frame coroutines, pending destroys and a requested quit.</summary>
        public static void RunFrame()
        {
            if (HasQuit) return;
            EnsureContext();
            Time.BeginFrame();
            if (s_PendingScene != null) LoadPendingScene();

            foreach (var b in s_Active.ToArray())
                if (b.m_EnableCalled && !b.m_Started && b is MonoBehaviour mb)
                {
                    b.m_Started = true;
                    if (Send(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine, "Start");
                }
            s_Context.Drain();
            // FixedUpdate runs once per frame here, unlike Unity, which calls it zero or more
            // times per frame on a fixed timestep set apart from the frame rate.
            Message("FixedUpdate");
            Message("Update");
            RunInvokes();
            RunCoroutines(false);
            Message("LateUpdate");
            // Nothing is rendered after this in the stub, unlike Unity, which renders the cameras
            // after willRenderCanvases and before the end-of-frame coroutines resume.
            Canvas.RaiseWillRenderCanvases();
            RunCoroutines(true);
            RunPendingDestroys();
            if (s_QuitRequested) Quit();
        }

        static void Message(string name)
        {
            foreach (var b in s_Active.ToArray())
                if (b.m_EnableCalled && b.m_Started && b is MonoBehaviour mb) Send(mb, name);
        }

        static Thread s_LoopThread;

        // True on the thread that runs the frames (or anywhere before the first frame).
        internal static bool IsLoopThread => s_LoopThread == null || s_LoopThread == Thread.CurrentThread;

        internal static void Post(Action action)
        {
            EnsureContextCreated();
            s_Context.Post(_ => action(), null);
        }

        static void EnsureContextCreated()
        {
            if (s_Context == null) Interlocked.CompareExchange(ref s_Context, new MainThreadContext(), null);
        }

        static void EnsureContext()
        {
            EnsureContextCreated();
            s_LoopThread = Thread.CurrentThread;
            if (SynchronizationContext.Current != s_Context) SynchronizationContext.SetSynchronizationContext(s_Context);
        }

        // ---- messages ----

        internal static MethodInfo FindMethod(Type type, string name, int argCount, Type stopAt = null)
        {
            stopAt ??= typeof(MonoBehaviour);
            var key = (type, name, argCount);
            lock (s_Methods)
            {
                if (s_Methods.TryGetValue(key, out var found)) return found;
                for (var t = type; t != null && t != stopAt; t = t.BaseType)
                {
                    found = t.GetMethods(Inst).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition);
                    if (found != null) break;
                }
                s_Methods[key] = found;
                return found;
            }
        }

        /// <summary>Calls the script's method of this name (any access), logging an exception it throws.</summary>
        internal static object Send(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = arg != null ? FindMethod(b.GetType(), name, 1) : null;
            if (m != null) return Call(m, b, new[] { arg });
            m = FindMethod(b.GetType(), name, 0);
            return m == null ? null : Call(m, b, null);
        }

        internal static void Send(GameObject go, string name)
        {
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && !mb.m_Destroyed) Send(mb, name);
        }

        internal static void Broadcast(GameObject go, string name, bool recursive)
        {
            Send(go, name);
            if (recursive) foreach (var child in go.m_Transform.m_Children.ToArray()) Broadcast(child.m_GameObject, name, true);
        }

        static object Call(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, target as Object); }
            catch (Exception e) { Debug.LogException(e, target as Object); }
            return null;
        }

        // ---- lifecycle ----

        internal static Component CreateComponent(Type type, GameObject go)
        {
            if (type == null || type.IsAbstract || !typeof(Component).IsAssignableFrom(type))
                throw new ArgumentException($"Can't add component of type '{type}': it isn't a concrete Component.");
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = go;
            return c;
        }

        /// <summary>Awake then OnEnable for a component on an active object.</summary>
        internal static void Awaken(Component c)
        {
            if (!(c is Behaviour b) || b.m_Awoken || b.m_Destroyed) return;
            b.m_Awoken = true;
            if (b is MonoBehaviour mb) Send(mb, "Awake");
            if (b.m_Enabled && !b.m_Destroyed && b.m_GameObject.activeInHierarchy) Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            if (!b.m_Awoken) { Awaken(b); return; }
            if (b.m_EnableCalled || b.m_Destroyed) return;
            b.m_EnableCalled = true;
            s_Active.Add(b);
            if (b is MonoBehaviour mb) Send(mb, "OnEnable");
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.m_EnableCalled) return;
            b.m_EnableCalled = false;
            s_Active.Remove(b);
            if (b is MonoBehaviour mb) Send(mb, "OnDisable");
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            foreach (var c in go.m_Components.ToArray())
            {
                if (!(c is Behaviour b) || b.m_Destroyed) continue;
                if (active)
                {
                    if (!go.activeInHierarchy) return;
                    if (!b.m_Awoken) Awaken(b);
                    else if (b.m_Enabled) Enable(b);
                }
                else
                {
                    Disable(b);
                    if (b is MonoBehaviour mb) StopCoroutines(mb, _ => true);
                }
            }
            foreach (var child in go.m_Transform.m_Children.ToArray())
                if (child.m_GameObject.m_ActiveSelf && !child.m_GameObject.m_Destroyed) ActivationChanged(child.m_GameObject, active);
        }

        internal static void ParentChanged(Transform t, Transform oldParent, bool wasActive)
        {
            bool now = t.m_GameObject.activeInHierarchy;
            if (now != wasActive) ActivationChanged(t.m_GameObject, now);
            if (!now) return;
            Broadcast(t.m_GameObject, "OnTransformParentChanged", true);
            if (oldParent != null && oldParent.m_GameObject.activeInHierarchy) Send(oldParent.m_GameObject, "OnTransformChildrenChanged");
            if (t.m_Parent != null) Send(t.m_Parent.m_GameObject, "OnTransformChildrenChanged");
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj is null || obj.m_Destroyed) return;
            s_PendingDestroy.Add((obj, Time.time + Math.Max(0f, delay)));
        }

        static void RunPendingDestroys()
        {
            var due = s_PendingDestroy.Where(p => p.time <= Time.time).ToList();
            s_PendingDestroy.RemoveAll(p => p.time <= Time.time);
            foreach (var p in due) DestroyNow(p.obj);
        }

        /// <summary>Destroys at once: OnDisable and OnDestroy for the scripts, children first removed with their object.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.m_Destroyed) return;
            switch (obj)
            {
                case GameObject go:
                    if (go.activeInHierarchy) ActivationChanged(go, false);
                    DestroyTree(go);
                    go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
                    break;
                case Transform t:
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    return;
                case Component c:
                    if (c is Behaviour b)
                    {
                        Disable(b);
                        if (b is MonoBehaviour mb)
                        {
                            StopCoroutines(mb, _ => true);
                            CancelInvoke(mb, null);
                            if (b.m_Awoken) Send(mb, "OnDestroy");
                        }
                    }
                    c.m_GameObject?.m_Components.Remove(c);
                    c.m_Destroyed = true;
                    break;
                default:
                    obj.m_Destroyed = true;
                    break;
            }
        }

        static void DestroyTree(GameObject go)
        {
            if (go.m_Destroyed) return;
            foreach (var child in go.m_Transform.m_Children.ToArray()) DestroyTree(child.m_GameObject);
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb, _ => true);
                    CancelInvoke(mb, null);
                    if (mb.m_Awoken) Send(mb, "OnDestroy");
                }
            foreach (var c in go.m_Components) { c.m_Destroyed = true; if (c is Behaviour b) s_Active.Remove(b); }
            go.m_Destroyed = true;
            GameObject.s_All.Remove(go);
        }

        // ---- scenes and quit ----

        internal static void RequestScene(string name) => s_PendingScene = name;

        static void LoadPendingScene()
        {
            var name = s_PendingScene;
            s_PendingScene = null;
            foreach (var go in GameObject.s_All.ToArray())
                if (go.m_Transform.m_Parent == null && !go.m_DontDestroy) DestroyNow(go);
            SceneManager.SetActive(name);
            if (SceneLoader != null) SceneLoader(name);
            else Debug.LogError($"Scene '{name}' couldn't be loaded: the player has no scene loader.");
            SceneManager.RaiseLoaded(name);
            RunAfterSceneLoadHooks();
        }

        static void Quit()
        {
            s_QuitRequested = false;
            if (!Application.RaiseWantsToQuit()) return;
            foreach (var go in GameObject.s_All.ToArray())
                if (go.activeInHierarchy) Send(go, "OnApplicationQuit");
            Application.RaiseQuitting();
            HasQuit = true;
            foreach (var go in GameObject.s_All.ToArray())
                if (go.m_Transform.m_Parent == null) DestroyNow(go);
            s_Context.Drain();
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var c = new Coroutine { m_Owner = owner, m_Root = routine, m_MethodName = methodName };
            c.m_Stack.Push(routine);
            s_Coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in s_Coroutines.ToArray())
                if (c.m_Owner == (object)owner && which(c)) Finish(c);
        }

        static void Finish(Coroutine c)
        {
            c.m_Done = true;
            c.m_Stack.Clear();
            s_Coroutines.Remove(c);
        }

        static void Step(Coroutine c)
        {
            while (!c.m_Done)
            {
                if (c.m_Stack.Count == 0) { Finish(c); return; }
                var top = c.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e, c.m_Owner); Finish(c); return; }
                if (c.m_Done) return;
                if (!moved) { c.m_Stack.Pop(); continue; }
                var current = top.Current;
                if (current is IEnumerator nested) { c.m_Stack.Push(nested); continue; }
                c.m_Wait = current;
                c.m_Frame = Time.frameCount;
                if (current is WaitForSeconds w) c.m_ResumeTime = Time.time + w.m_Seconds;
                return;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in s_Coroutines.ToArray())
            {
                if (c.m_Done) continue;
                bool ready = c.m_Wait switch
                {
                    WaitForEndOfFrame _ => endOfFrame,
                    _ when endOfFrame => false,
                    WaitForSeconds _ => Time.time >= c.m_ResumeTime,
                    Coroutine other => other.m_Done,
                    AsyncOperation op => op.isDone,
                    _ => c.m_Frame < Time.frameCount,
                };
                if (ready) Step(c);
            }
        }

        // ---- Invoke ----

        sealed class InvokeEntry { public MonoBehaviour owner; public string name; public float time, repeat; }

        internal static void AddInvoke(MonoBehaviour owner, string name, float delay, float repeat)
            => s_Invokes.Add(new InvokeEntry { owner = owner, name = name, time = Time.time + delay, repeat = repeat });

        internal static void CancelInvoke(MonoBehaviour owner, string name)
            => s_Invokes.RemoveAll(e => e.owner == (object)owner && (name == null || e.name == name));

        internal static bool IsInvoking(MonoBehaviour owner, string name)
            => s_Invokes.Exists(e => e.owner == (object)owner && (name == null || e.name == name));

        static void RunInvokes()
        {
            foreach (var e in s_Invokes.ToArray())
            {
                if (e.owner.m_Destroyed) { s_Invokes.Remove(e); continue; }
                if (e.time > Time.time || !s_Invokes.Contains(e)) continue;
                if (e.repeat > 0f) e.time += e.repeat; else s_Invokes.Remove(e);
                var m = FindMethod(e.owner.GetType(), e.name, 0);
                if (m == null) Debug.LogError($"Trying to Invoke method: {e.owner.GetType().Name}.{e.name} couldn't be called.");
                else Call(m, e.owner, null);
            }
        }

        // ---- continuations of async code ----

        /// <summary>Runs continuations posted from any thread on the thread that runs the frames, as Unity does.</summary>
        sealed class MainThreadContext : SynchronizationContext
        {
            readonly ConcurrentQueue<(SendOrPostCallback, object)> m_Queue = new ConcurrentQueue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state) => m_Queue.Enqueue((d, state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (Current == this) { d(state); return; }
                using (var done = new ManualResetEventSlim())
                {
                    m_Queue.Enqueue((s => { try { d(s); } finally { done.Set(); } }, state));
                    done.Wait();
                }
            }

            public override SynchronizationContext CreateCopy() => this;

            public void Drain()
            {
                int n = m_Queue.Count;
                while (n-- > 0 && m_Queue.TryDequeue(out var item))
                {
                    try { item.Item1(item.Item2); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
        }
    }
}

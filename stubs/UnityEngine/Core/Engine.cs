// Stand-in for Unity's player loop (engine; not rebuilt): UnityEngine.Engine is the host's hook to run frames,
// pause and quit; Runtime keeps every live object and sends the lifecycle messages (Awake, OnEnable, Start,
// Update, LateUpdate, OnDisable, OnDestroy) found by name on each script; Time is the frame clock.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        // One frame of 1/60 s.
        public static void Frame()
        {
            Runtime.RunFrame();
        }

        // Frames for that many seconds.
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60.0);
            for (int i = 0; i < frames; i++)
            {
                Runtime.RunFrame();
            }
        }

        // OnApplicationPause(paused) to every script on an active object.
        public static void Pause(bool paused)
        {
            Runtime.Broadcast("OnApplicationPause", paused);
        }

        // OnApplicationQuit() to every script on an active object.
        public static void Quit()
        {
            Runtime.Broadcast("OnApplicationQuit", null);
        }

        // Destroys every object and clears scenes, time, input and the PlayerPrefs cache (for tests).
        public static void Reset()
        {
            Runtime.ResetAll();
        }
    }

    public static class Time
    {
        internal const float Step = 1f / 60f;
        internal static int s_Frame;
        internal static double s_Time;

        public static float time
        {
            get { return (float)s_Time; }
        }

        /// <summary>
        /// Fixed at 1/60 s, since each frame moves the clock by exactly that much; Unity's
        /// deltaTime is the measured frame time and varies.
        /// </summary>
        public static float deltaTime
        {
            get { return Step; }
        }

        internal static void Advance()
        {
            s_Frame++;
            s_Time = s_Frame / 60.0;
        }
    }

    internal enum FramePhase
    {
        Idle,
        Running,
        EndOfFrame
    }

    internal static class Runtime
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static SceneManagement.SceneData creationScene;
        internal static FramePhase phase = FramePhase.Idle;
        static int s_DeferDepth;
        static bool s_Dirty;
        static readonly List<(Object obj, double time)> s_DestroyQueue = new List<(Object, double)>();

        // ---- registry ----

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static void Register(Component c)
        {
            components.Add(c);
        }

        static void Compact()
        {
            if (!s_Dirty) return;
            s_Dirty = false;
            objects.RemoveAll(o => o.m_Destroyed);
            components.RemoveAll(c => c.m_Destroyed);
        }

        internal static bool IsCoreType(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(ScriptableObject) || t == typeof(Transform) || t == typeof(RectTransform) || t == typeof(GameObject);
        }

        internal static object CreateInstance(Type type)
        {
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null)
            {
                try
                {
                    return ctor.Invoke(null);
                }
                catch (TargetInvocationException e)
                {
                    Rethrow(e.InnerException);
                }
            }
            return RuntimeHelpers.GetUninitializedObject(type);
        }

        static void Rethrow(Exception e)
        {
            System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e).Throw();
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<(Type, string), MethodInfo[]> s_Named = new Dictionary<(Type, string), MethodInfo[]>();

        // All methods of that name on the type and its bases up to the engine's own classes, most-derived first.
        static MethodInfo[] MethodsNamed(Type type, string name)
        {
            if (s_Named.TryGetValue((type, name), out MethodInfo[] found)) return found;
            List<MethodInfo> list = new List<MethodInfo>();
            for (Type t = type; t != null && !IsCoreType(t) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    // An override is found once, on the most-derived type.
                    if (list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition())) continue;
                    list.Add(m);
                }
            }
            found = list.ToArray();
            s_Named[(type, name)] = found;
            return found;
        }

        // The parameterless message method, or null.
        static MethodInfo Message(Type type, string name)
        {
            if (s_Messages.TryGetValue((type, name), out MethodInfo m)) return m;
            m = null;
            foreach (MethodInfo c in MethodsNamed(type, name))
            {
                if (c.GetParameters().Length == 0)
                {
                    m = c;
                    break;
                }
            }
            s_Messages[(type, name)] = m;
            return m;
        }

        internal static void LogException(Exception e)
        {
            if (e is TargetInvocationException tie && tie.InnerException != null) e = tie.InnerException;
            Debug.LogException(e);
        }

        static object Invoke(Object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                LogException(e);
                return null;
            }
        }

        // Sends a lifecycle message; a method returning IEnumerator (IEnumerator Start) runs as a coroutine.
        internal static void SendLifecycle(Object target, string name)
        {
            MethodInfo m = Message(target.GetType(), name);
            if (m == null) return;
            object result = Invoke(target, m, null);
            if (result is IEnumerator routine && target is MonoBehaviour mb)
            {
                Coroutines.Start(mb, routine);
            }
        }

        internal static bool SendMessageTo(Object target, string name, object value)
        {
            MethodInfo[] methods = MethodsNamed(target.GetType(), name);
            MethodInfo chosen = null;
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                {
                    chosen = m;
                    break;
                }
            }
            if (chosen == null)
            {
                foreach (MethodInfo m in methods)
                {
                    if (m.GetParameters().Length == 0)
                    {
                        chosen = m;
                        break;
                    }
                }
            }
            if (chosen == null) return false;
            object result = Invoke(target, chosen, chosen.GetParameters().Length == 1 ? new[] { value } : null);
            if (result is IEnumerator routine && target is MonoBehaviour mb)
            {
                Coroutines.Start(mb, routine);
            }
            return true;
        }

        internal static IEnumerator CallCoroutineMethod(MonoBehaviour target, string name, object value)
        {
            foreach (MethodInfo m in MethodsNamed(target.GetType(), name))
            {
                if (!typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) continue;
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0 && value == null) return (IEnumerator)Invoke(target, m, null);
                if (ps.Length == 1) return (IEnumerator)Invoke(target, m, new[] { value });
            }
            Debug.LogError("Coroutine '" + name + "' couldn't be started!");
            return null;
        }

        internal static void Broadcast(string name, object value)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
                {
                    if (value == null) SendLifecycle(mb, name);
                    else SendMessageTo(mb, name, value);
                }
            }
        }

        // ---- activation ----

        internal static void BeginDefer()
        {
            s_DeferDepth++;
        }

        // While a scene is built or a prefab cloned, Awake and OnEnable wait until the whole is in place;
        // then a clone wakes alone (scope), a scene wakes every object not yet woken.
        internal static void EndDefer(GameObject scope = null)
        {
            s_DeferDepth--;
            if (s_DeferDepth > 0) return;
            if (scope is not null)
            {
                RefreshTree(scope);
                return;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.m_Destroyed) RefreshObject(go);
            }
        }

        // Brings one object's components in line with its active state: Awake once the object is active,
        // then OnEnable or OnDisable as the component's enabled flag and the object's state say.
        internal static void RefreshObject(GameObject go)
        {
            if (s_DeferDepth > 0 || go.m_Destroyed) return;
            bool active = go.activeInHierarchy;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_Destroyed || !ReferenceEquals(c.m_GameObject, go)) continue;
                bool enabled = !(c is Behaviour b) || b.m_Enabled;
                if (active && !c.m_Awoken)
                {
                    c.m_Awoken = true;
                    SendLifecycle(c, "Awake");
                    if (c.m_Destroyed || !go.activeInHierarchy) continue;
                }
                bool want = active && enabled && c.m_Awoken && go.activeInHierarchy;
                if (want && !c.m_OnEnableCalled)
                {
                    c.m_OnEnableCalled = true;
                    SendLifecycle(c, "OnEnable");
                }
                else if (!want && c.m_OnEnableCalled)
                {
                    c.m_OnEnableCalled = false;
                    SendLifecycle(c, "OnDisable");
                }
                if (!go.activeInHierarchy && c is MonoBehaviour mb) Coroutines.StopAll(mb);
            }
        }

        internal static void RefreshTree(GameObject go)
        {
            if (s_DeferDepth > 0 || go.m_Destroyed) return;
            RefreshObject(go);
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (child.m_Parent == (object)go.transform) RefreshTree(child.m_GameObject);
            }
        }

        // ---- destruction ----

        internal static void QueueDestroy(Object obj, float t)
        {
            s_DestroyQueue.Add((obj, Time.s_Time + t));
        }

        internal static void RunDestroyQueue()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                List<Object> due = new List<Object>();
                for (int i = s_DestroyQueue.Count - 1; i >= 0; i--)
                {
                    if (s_DestroyQueue[i].time <= Time.s_Time + 1e-6)
                    {
                        due.Add(s_DestroyQueue[i].obj);
                        s_DestroyQueue.RemoveAt(i);
                    }
                }
                if (due.Count == 0) break;
                due.Reverse();
                foreach (Object o in due)
                {
                    if (!o.m_Destroyed) DestroyNow(o);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            s_Dirty = true;
            if (obj is GameObject go)
            {
                DisableForDestroy(go);
                if (go.transform.m_Parent is not null) go.transform.m_Parent.m_Children.Remove(go.transform);
                go.transform.m_Parent = null;
                MarkDestroyed(go);
            }
            else if (obj is Component c)
            {
                // Unity refuses to destroy a Transform and logs an error instead; here it destroys
                // the whole GameObject.
                if (c is Transform)
                {
                    DestroyNow(c.m_GameObject);
                    return;
                }
                if (c.m_OnEnableCalled)
                {
                    c.m_OnEnableCalled = false;
                    SendLifecycle(c, "OnDisable");
                }
                if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
                c.m_Destroyed = true;
                if (c.m_Awoken) SendLifecycle(c, "OnDestroy");
                c.m_GameObject.m_Components.Remove(c);
            }
            else
            {
                obj.m_Destroyed = true;
                if (obj is ScriptableObject) SendLifecycle(obj, "OnDestroy");
            }
        }

        static void DisableForDestroy(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c.m_OnEnableCalled)
                {
                    c.m_OnEnableCalled = false;
                    SendLifecycle(c, "OnDisable");
                }
                if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                DisableForDestroy(child.m_GameObject);
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components.ToArray())
            {
                c.m_Destroyed = true;
                if (c.m_Awoken && !(c is Transform)) SendLifecycle(c, "OnDestroy");
                if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                MarkDestroyed(child.m_GameObject);
            }
        }

        // Destroys every root object of the given scene at once (scene unload).
        internal static void DestroyScene(SceneManagement.SceneData scene)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.m_Destroyed && go.transform.m_Parent is null && go.m_Scene == scene) DestroyNow(go);
            }
        }

        // ---- the frame ----

        internal static void RunFrame()
        {
            phase = FramePhase.Running;
            try
            {
                Time.Advance();
                SceneManagement.SceneManager.ProcessPending();
                RunStarts();
                // One physics step per frame, and no FixedUpdate message is ever sent; Unity runs
                // FixedUpdate and physics at their own fixed rate, zero or more times per frame.
                Physics.Simulate(Time.deltaTime);
                RunStarted(false);
                Coroutines.RunPass(false);
                RunStarted(true);
                Renderer.CheckVisibility();
                phase = FramePhase.EndOfFrame;
                Coroutines.RunPass(true);
                // Destroy requests take effect only here, after the end-of-frame coroutines. So an
                // object destroyed during Update is still seen by the visibility check, and its
                // WaitForEndOfFrame coroutines still run. Unity finishes destruction before
                // rendering.
                RunDestroyQueue();
                Input.EndFrame();
                Compact();
            }
            finally
            {
                phase = FramePhase.Idle;
            }
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                bool any = false;
                foreach (Component c in components.ToArray())
                {
                    if (c.m_Started || c.m_Destroyed || !c.m_OnEnableCalled) continue;
                    c.m_Started = true;
                    any = true;
                    SendLifecycle(c, "Start");
                }
                if (!any) break;
            }
        }

        // Update (or LateUpdate) on every started, enabled component of an active object.
        static void RunStarted(bool late)
        {
            foreach (Component c in components.ToArray())
            {
                if (!c.m_Started || c.m_Destroyed || !c.m_OnEnableCalled) continue;
                if (!c.m_MessagesFound)
                {
                    c.m_MessagesFound = true;
                    c.m_Update = Message(c.GetType(), "Update");
                    c.m_LateUpdate = Message(c.GetType(), "LateUpdate");
                }
                MethodInfo m = late ? c.m_LateUpdate : c.m_Update;
                if (m != null) Invoke(c, m, null);
            }
        }

        internal static void ResetAll()
        {
            for (int pass = 0; pass < 3; pass++)
            {
                foreach (GameObject go in objects.ToArray())
                {
                    if (!go.m_Destroyed && go.transform.m_Parent is null) DestroyNow(go);
                }
            }
            foreach (GameObject go in objects) go.m_Destroyed = true;
            foreach (Component c in components) c.m_Destroyed = true;
            objects.Clear();
            components.Clear();
            s_DestroyQueue.Clear();
            s_DeferDepth = 0;
            s_Dirty = false;
            creationScene = null;
            phase = FramePhase.Idle;
            Coroutines.Clear();
            Time.s_Frame = 0;
            Time.s_Time = 0;
            Input.Clear();
            PlayerPrefs.ClearCache();
            Resources.ClearCache();
            SystemInfo.ResetState();
            SceneManagement.SceneManager.ResetState();
            ComponentState.Reset();
        }
    }
}

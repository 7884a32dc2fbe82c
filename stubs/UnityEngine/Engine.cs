// Stand-in for the Unity engine: the player loop. It keeps the objects of the scene, wakes and
// ticks their behaviours in Unity's order, runs coroutines, destroys objects and loads scenes at
// the end of a frame. Time is virtual: each frame advances it by EngineHost.FrameTime.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Object> s_PendingDestroy = new List<Object>();
        internal static readonly List<AsyncOperation> s_Operations = new List<AsyncOperation>();
        internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        internal static string s_PendingScene;
        internal static int s_Frame;
        internal static double s_Time;

        private static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods =
            new Dictionary<(Type, string, int), MethodInfo>();

        #region objects

        /// <summary>
        /// Puts an object built off-scene (and its children) into the scene, then wakes what is
        /// active.
        /// </summary>
        internal static void MakeLive(GameObject root)
        {
            Register(root);
            Refresh(root);
        }

        private static void Register(GameObject go)
        {
            go.m_Live = true;
            s_Objects.Add(go);
            foreach (Component c in go.m_Components)
            {
                if (c is MonoBehaviour mb)
                    s_Behaviours.Add(mb);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                Register(child.m_GameObject);
        }

        internal static void AddLiveComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                s_Behaviours.Add(mb);
                RefreshBehaviour(mb);
            }
        }

        /// <summary>
        /// Brings every behaviour of the object and its children to the state its activity asks
        /// for: Awake on first activity, OnEnable and OnDisable, coroutines stopped when inactive.
        /// </summary>
        internal static void Refresh(GameObject go)
        {
            if (go.m_Destroyed || !go.m_Live)
                return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb)
                    RefreshBehaviour(mb);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
                Refresh(child.m_GameObject);
        }

        internal static void RefreshBehaviour(MonoBehaviour mb)
        {
            if (mb.m_Destroyed || !mb.m_GameObject.m_Live)
                return;
            if (!mb.m_Awoken && mb.m_GameObject.activeInHierarchy)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
            }
            bool active = !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy;
            bool enable = active && mb.m_Awoken && mb.m_Enabled;
            if (enable && !mb.m_EnableCalled)
            {
                mb.m_EnableCalled = true;
                Call(mb, "OnEnable");
            }
            else if (!enable && mb.m_EnableCalled)
            {
                mb.m_EnableCalled = false;
                Call(mb, "OnDisable");
            }
            if (!active)
                StopCoroutines(mb);
        }

        internal static void Destroy(Object obj)
        {
            if (Object.IsNull(obj))
                return;
            GameObject go = obj as GameObject ?? (obj as Component)?.m_GameObject;
            if (go != null && go.m_IsAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (go == null || !go.m_Live)
            {
                obj.m_Destroyed = true;
                return;
            }
            if (!s_PendingDestroy.Contains(obj))
                s_PendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
                return;
            // A Transform that Destroy queued is dropped here with no message. Unity refuses to
            // destroy a Transform at once, with an error saying to destroy the GameObject instead.
            if (obj is GameObject go)
            {
                go.transform.Attach(null);
                DestroyTree(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                DestroyComponent(c);
                c.m_GameObject.m_Components.Remove(c);
            }
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                DestroyComponent(c);
            foreach (Transform child in go.transform.m_Children.ToArray())
                DestroyTree(child.m_GameObject);
            go.m_Destroyed = true;
            s_Objects.Remove(go);
        }

        private static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed)
                return;
            if (c is MonoBehaviour mb)
            {
                if (mb.m_EnableCalled)
                {
                    mb.m_EnableCalled = false;
                    Call(mb, "OnDisable");
                }
                if (mb.m_Awoken)
                    Call(mb, "OnDestroy");
                StopCoroutines(mb);
                s_Behaviours.Remove(mb);
            }
            c.m_Destroyed = true;
        }

        private static void ProcessDestroys()
        {
            while (s_PendingDestroy.Count > 0)
            {
                Object[] pending = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (Object obj in pending)
                    DestroyNow(obj);
            }
        }

        #endregion

        #region messages

        private static MethodInfo FindMethod(Type type, string name, int paramCount)
        {
            var key = (type, name, paramCount);
            if (s_Methods.TryGetValue(key, out MethodInfo found))
                return found;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name == name && m.GetParameters().Length == paramCount && !m.ContainsGenericParameters)
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                    break;
            }
            s_Methods[key] = found;
            return found;
        }

        /// <summary>
        /// Calls a lifecycle method if the behaviour has one; an exception is logged, as Unity
        /// does, and the frame goes on.
        /// </summary>
        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, args.Length);
            if (m != null)
                Invoke(m, mb, args);
        }

        private static object Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        /// <summary>
        /// SendMessage's call: the method taking the value if there is one, else the one taking
        /// nothing. A method that returns an IEnumerator runs as a coroutine.
        /// </summary>
        internal static bool CallMessage(MonoBehaviour mb, string name, object value)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 1);
            object[] args = new[] { value };
            if (m == null || (value != null && !m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
            {
                m = FindMethod(mb.GetType(), name, 0);
                args = new object[0];
            }
            if (m == null)
                return false;
            if (Invoke(m, mb, args) is IEnumerator routine && typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
                mb.StartCoroutine(routine);
            return true;
        }

        #endregion

        #region coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine(owner, routine);
            s_Coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Owner == owner)
                {
                    c.m_Done = true;
                    s_Coroutines.Remove(c);
                }
            }
        }

        /// <summary>
        /// Runs the coroutine to its next yield and notes what it waits for.
        /// </summary>
        private static void Advance(Coroutine c)
        {
            if (c.m_Done)
                return;
            c.m_Wait = Coroutine.Wait.NextFrame;
            c.m_Frame = s_Frame;
            bool more;
            try
            {
                more = c.m_Routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (c.m_Done)
                return;
            if (!more)
            {
                Finish(c);
                return;
            }
            object current = c.m_Routine.Current;
            switch (current)
            {
                case WaitForSeconds w:
                    c.m_Wait = Coroutine.Wait.Time;
                    c.m_ResumeAt = s_Time + w.m_Seconds;
                    break;
                case WaitForEndOfFrame _:
                    c.m_Wait = Coroutine.Wait.EndOfFrame;
                    break;
                case Coroutine child:
                    if (!child.m_Done)
                    {
                        c.m_Wait = Coroutine.Wait.Child;
                        child.m_Waiter = c;
                    }
                    break;
                case AsyncOperation op:
                    c.m_Wait = Coroutine.Wait.Operation;
                    c.m_Operation = op;
                    break;
                case IEnumerator nested:
                    Coroutine inner = new Coroutine(c.m_Owner, nested);
                    c.m_Wait = Coroutine.Wait.Child;
                    inner.m_Waiter = c;
                    s_Coroutines.Add(inner);
                    Advance(inner);
                    break;
            }
        }

        private static void Finish(Coroutine c)
        {
            c.m_Done = true;
            s_Coroutines.Remove(c);
            Coroutine waiter = c.m_Waiter;
            if (waiter != null && !waiter.m_Done && waiter.m_Wait == Coroutine.Wait.Child)
                Advance(waiter);
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done)
                    continue;
                bool resume;
                switch (c.m_Wait)
                {
                    case Coroutine.Wait.NextFrame:
                        resume = !endOfFrame && c.m_Frame < s_Frame;
                        break;
                    case Coroutine.Wait.Time:
                        resume = !endOfFrame && c.m_Frame < s_Frame && s_Time >= c.m_ResumeAt - 1e-6;
                        break;
                    case Coroutine.Wait.Operation:
                        resume = !endOfFrame && c.m_Operation.isDone;
                        break;
                    case Coroutine.Wait.EndOfFrame:
                        resume = endOfFrame;
                        break;
                    default:
                        resume = false;
                        break;
                }
                if (resume)
                    Advance(c);
            }
        }

        #endregion

        #region frame

        private static void RunStarts()
        {
            bool again = true;
            while (again)
            {
                again = false;
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (!mb.m_Started && mb.m_Awoken && !mb.m_Destroyed && mb.isActiveAndEnabled)
                    {
                        mb.m_Started = true;
                        Call(mb, "Start");
                        again = true;
                    }
                }
            }
        }

        private static void Tick(string method)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started && !mb.m_Destroyed && mb.isActiveAndEnabled)
                    Call(mb, method);
            }
        }

        /// <summary>
        /// One frame in Unity's order: Start, FixedUpdate, Update, coroutines, LateUpdate, end of
        /// frame coroutines, destroys, then a scene load that was asked for.
        /// </summary>
        internal static void Step()
        {
            s_Frame++;
            s_Time += EngineHost.FrameTime;
            Input.BeginFrame();
            RunStarts();
            // Unity runs FixedUpdate on its own fixed timestep, so a frame can get it zero or
            // several times. Here each started, active and enabled behaviour gets it exactly once
            // a frame, just before Update.
            Tick("FixedUpdate");
            Tick("Update");
            foreach (AsyncOperation op in s_Operations.ToArray())
                op.Tick();
            RunCoroutines(false);
            Tick("LateUpdate");
            RunCoroutines(true);
            ProcessDestroys();
            if (s_PendingScene != null)
            {
                string scene = s_PendingScene;
                s_PendingScene = null;
                LoadScene(scene);
            }
        }

        /// <summary>
        /// Destroys the scene's root objects but those kept with DontDestroyOnLoad, builds the
        /// named scene with the builder that the host registered, then raises sceneLoaded.
        /// </summary>
        internal static void LoadScene(string sceneName)
        {
            if (!s_Scenes.TryGetValue(sceneName, out Action build))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && go.transform.m_Parent == null && !go.m_DontDestroy)
                    DestroyNow(go);
            }
            ProcessDestroys();
            SceneManagement.SceneManager.s_ActiveScene = new SceneManagement.Scene(sceneName);
            build();
            SceneManagement.SceneManager.RaiseSceneLoaded();
        }

        /// <summary>
        /// Forgets every object, coroutine and pending work, without callbacks, as a new process
        /// would start.
        /// </summary>
        internal static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                foreach (Component c in go.m_Components)
                    c.m_Destroyed = true;
                go.m_Destroyed = true;
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_PendingDestroy.Clear();
            s_Operations.Clear();
            s_PendingScene = null;
            s_Frame = 0;
            s_Time = 0;
        }

        #endregion
    }
}

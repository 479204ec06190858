// Stand-in for Unity's player loop and object registry (internal): scene objects in creation order,
// the Awake/OnEnable/OnDisable rules, deferred destroys, and the frame loop that Host.Step drives.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static partial class Engine
    {
        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
        private static readonly List<Object> s_PendingDestroy = new List<Object>();
        private static readonly List<KeyValuePair<Object, float>> s_TimedDestroy = new List<KeyValuePair<Object, float>>();
        private static int s_Order;
        private static bool s_ObjectsDirty;
        private static bool s_BehavioursDirty;

        /// <summary>While above 0 (Host.Build, Instantiate's copy), Awake/OnEnable/OnDisable wait.</summary>
        internal static int suspend;

        /// <summary>While above 0 (inside a Host.RegisterPrefab factory), new objects are assets.</summary>
        internal static int assetDepth;

        internal static bool inFrame;
        internal static int frameCount;

        // --- Registry ---

        internal static void RegisterGameObject(GameObject go)
        {
            go.m_Order = ++s_Order;
            if (assetDepth > 0)
            {
                go.m_IsAsset = true;
                return;
            }
            s_Objects.Add(go);
        }

        /// <summary>Live scene objects (not assets) in creation order.</summary>
        internal static IEnumerable<GameObject> SceneObjects()
        {
            Compact();
            foreach (GameObject g in s_Objects.ToArray())
            {
                if (!g.m_Destroyed)
                {
                    yield return g;
                }
            }
        }

        private static void Compact()
        {
            if (s_ObjectsDirty)
            {
                s_Objects.RemoveAll(g => g.m_Destroyed);
                s_ObjectsDirty = false;
            }
            if (s_BehavioursDirty)
            {
                s_Behaviours.RemoveAll(b => b.m_Destroyed);
                s_BehavioursDirty = false;
            }
        }

        /// <summary>The object and its descendants, depth first, parents before children.</summary>
        internal static List<GameObject> Hierarchy(GameObject root)
        {
            List<GameObject> list = new List<GameObject>();
            Collect(root.transform, list);
            return list;
        }

        private static void Collect(Transform t, List<GameObject> list)
        {
            if (t == null || t.m_Destroyed)
            {
                return;
            }
            list.Add(t.m_GameObject);
            foreach (Transform c in t.m_Children.ToArray())
            {
                Collect(c, list);
            }
        }

        internal static int RootSiblingIndex(Transform t)
        {
            int i = 0;
            foreach (GameObject g in SceneObjects())
            {
                if (g.transform.m_Parent == null)
                {
                    if (g.transform == t)
                    {
                        return i;
                    }
                    i++;
                }
            }
            return 0;
        }

        // --- Components ---

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                throw new ArgumentException("AddComponent: " + type + " is not a concrete Component type.");
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform))
                {
                    return PromoteToRect(go);
                }
                return go.transform;
            }
            // DisallowMultipleComponent is not checked here, so a second instance is added; Unity
            // logs an error and returns null instead.
            foreach (RequireComponent rc in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (rc.m_Type0 != null && go.GetComponent(rc.m_Type0) == null)
                {
                    // RectTransform: replaces the plain Transform.
                    AddComponent(go, rc.m_Type0);
                }
            }
            Component c = CreateComponent(go, type);
            Serialization.FillDefaults(c);
            if (c is MonoBehaviour mb)
            {
                Refresh(mb);
            }
            return c;
        }

        /// <summary>Makes the component and attaches it, without any message.</summary>
        internal static Component CreateComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            go.AttachInternal(c);
            if (c is MonoBehaviour mb)
            {
                mb.m_Order = ++s_Order;
                if (!go.m_IsAsset)
                {
                    s_Behaviours.Add(mb);
                }
            }
            return c;
        }

        /// <summary>Replaces the object's Transform by a RectTransform with the same pose, parent and children.</summary>
        internal static RectTransform PromoteToRect(GameObject go)
        {
            if (go.transform is RectTransform existing)
            {
                return existing;
            }
            Transform old = go.transform;
            RectTransform rt = new RectTransform();
            rt.m_GameObject = go;
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null)
            {
                List<Transform> siblings = old.m_Parent.m_Children;
                siblings[siblings.IndexOf(old)] = rt;
            }
            foreach (Transform c in old.m_Children)
            {
                c.m_Parent = rt;
                rt.m_Children.Add(c);
            }
            old.m_Children.Clear();
            old.m_Parent = null;
            old.m_Destroyed = true;
            int index = go.m_Components.IndexOf(old);
            go.m_Components[index] = rt;
            go.m_Transform = rt;
            return rt;
        }

        // --- Lifecycle ---

        /// <summary>Brings a script's Awake/OnEnable/OnDisable state in line with its object's state.</summary>
        internal static void Refresh(MonoBehaviour b)
        {
            if (suspend > 0 || b.m_Destroyed)
            {
                return;
            }
            GameObject go = b.m_GameObject;
            if (go == null || go.m_IsAsset)
            {
                return;
            }
            bool active = go.activeInHierarchy;
            if (active && !b.m_Awoken)
            {
                b.m_Awoken = true;
                Messages.Call(b, "Awake");
                if (b.m_Destroyed)
                {
                    return;
                }
                active = go.activeInHierarchy;
            }
            bool shouldEnable = active && b.m_Enabled && !b.m_Destroyed;
            if (shouldEnable && !b.m_OnEnabledCalled)
            {
                b.m_OnEnabledCalled = true;
                Messages.Call(b, "OnEnable");
                if (!b.m_Started && !b.m_StartQueued)
                {
                    b.m_StartQueued = true;
                    s_StartQueue.Add(b);
                }
            }
            else if (!shouldEnable && b.m_OnEnabledCalled)
            {
                b.m_OnEnabledCalled = false;
                Messages.Call(b, "OnDisable");
            }
            if (!go.activeInHierarchy)
            {
                // Unity stops a script's coroutines when its object is deactivated (not when it is disabled).
                Coroutines.StopAll(b);
            }
        }

        internal static void RefreshHierarchy(GameObject root)
        {
            if (suspend > 0 || root.m_IsAsset)
            {
                return;
            }
            foreach (GameObject g in Hierarchy(root))
            {
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        Refresh(mb);
                    }
                }
            }
        }

        /// <summary>Refreshes every script (after a Host.Build), in creation order.</summary>
        internal static void RefreshAll()
        {
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                Refresh(b);
            }
        }

        // --- Find ---

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
        {
            foreach (GameObject g in SceneObjects())
            {
                if (!includeInactive && !g.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(g))
                {
                    yield return g;
                    continue;
                }
                foreach (Component c in g.m_Components.ToArray())
                {
                    if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                    {
                        yield return c;
                    }
                }
            }
        }

        internal static GameObject FindGameObject(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            bool fromRoot = path.StartsWith("/");
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject g in SceneObjects())
            {
                if (!g.activeInHierarchy || g.name != parts[parts.Length - 1])
                {
                    continue;
                }
                Transform t = g.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0; i--)
                {
                    t = t.m_Parent;
                    if (t == null || t.name != parts[i])
                    {
                        match = false;
                        break;
                    }
                }
                if (match && (!fromRoot || t.m_Parent == null))
                {
                    return g;
                }
            }
            return null;
        }

        // --- Destroy ---

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (!Object.IsAlive(obj))
            {
                return;
            }
            if (delay > 0f)
            {
                s_TimedDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
            }
            else if (!s_PendingDestroy.Contains(obj))
            {
                s_PendingDestroy.Add(obj);
            }
        }

        /// <summary>Runs the due destroys (end of frame).</summary>
        internal static void ProcessDestroys()
        {
            List<Object> due = new List<Object>(s_PendingDestroy);
            s_PendingDestroy.Clear();
            for (int i = 0; i < s_TimedDestroy.Count; i++)
            {
                if (s_TimedDestroy[i].Value <= Time.time + 1e-5f)
                {
                    due.Add(s_TimedDestroy[i].Key);
                    s_TimedDestroy.RemoveAt(i);
                    i--;
                }
            }
            foreach (Object o in due)
            {
                DestroyNow(o);
            }
        }

        /// <summary>OnDisable, then OnDestroy (for scripts that woke), then the object and its children are gone.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (!Object.IsAlive(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                List<GameObject> all = Hierarchy(go);
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.m_OnEnabledCalled && !mb.m_Destroyed)
                        {
                            mb.m_OnEnabledCalled = false;
                            Messages.Call(mb, "OnDisable");
                        }
                    }
                }
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.m_Components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed)
                        {
                            mb.m_Awoken = false;
                            Messages.Call(mb, "OnDestroy");
                        }
                    }
                }
                Transform t = go.transform;
                if (t.m_Parent != null)
                {
                    t.m_Parent.m_Children.Remove(t);
                    t.m_Parent = null;
                }
                foreach (GameObject g in all)
                {
                    g.m_Destroyed = true;
                    foreach (Component c in g.m_Components)
                    {
                        MarkDestroyed(c);
                    }
                }
                s_ObjectsDirty = true;
                return;
            }
            if (obj is Component comp)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Destroying the Transform component is not permitted; destroy the GameObject instead.");
                    return;
                }
                if (comp is MonoBehaviour mb)
                {
                    if (mb.m_OnEnabledCalled)
                    {
                        mb.m_OnEnabledCalled = false;
                        Messages.Call(mb, "OnDisable");
                    }
                    if (mb.m_Awoken)
                    {
                        mb.m_Awoken = false;
                        Messages.Call(mb, "OnDestroy");
                    }
                }
                comp.m_GameObject?.m_Components.Remove(comp);
                MarkDestroyed(comp);
                return;
            }
            obj.m_Destroyed = true;
        }

        private static void MarkDestroyed(Component c)
        {
            c.m_Destroyed = true;
            if (c is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
                Invokes.Cancel(mb);
                s_BehavioursDirty = true;
            }
        }

        // --- Frame loop ---

        /// <summary>One frame: time, input, Starts, Updates, coroutines, Invokes, OnFrame, LateUpdates,
        /// end-of-frame coroutines, destroys, then a pending scene load.</summary>
        internal static void Step()
        {
            inFrame = true;
            try
            {
                frameCount++;
                Time.BeginFrame();
                Input.BeginFrame();
                RunStarts();
                RunMessage("Update");
                Coroutines.RunFrame();
                Invokes.Run();
                Host.RaiseFrame();
                RunMessage("LateUpdate");
                Coroutines.RunEndOfFrame();
                ProcessDestroys();
                SceneManager.ProcessPendingLoads();
            }
            finally
            {
                inFrame = false;
            }
        }

        private static void RunStarts()
        {
            MonoBehaviour[] queue = s_StartQueue.ToArray();
            s_StartQueue.Clear();
            foreach (MonoBehaviour b in queue)
            {
                b.m_StartQueued = false;
                if (b.m_Destroyed || b.m_Started)
                {
                    continue;
                }
                if (!b.m_OnEnabledCalled)
                {
                    // Start waits until the script is enabled again (OnEnable queues it).
                    continue;
                }
                b.m_Started = true;
                MethodInfo m = Messages.Find(b.GetType(), "Start");
                if (m == null)
                {
                    continue;
                }
                object result = Messages.Call(b, m, null);
                if (result is System.Collections.IEnumerator routine && !b.m_Destroyed)
                {
                    Coroutines.Start(b, routine);
                }
            }
        }

        private static void RunMessage(string message)
        {
            Compact();
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                if (b.m_Destroyed || !b.m_OnEnabledCalled || !b.m_Started)
                {
                    continue;
                }
                MethodInfo m = Messages.Find(b.GetType(), message);
                if (m != null)
                {
                    Messages.Call(b, m, null);
                }
            }
        }

        /// <summary>OnApplicationPause(paused) on every active, enabled script.</summary>
        internal static void SendApplicationPause(bool paused)
        {
            foreach (MonoBehaviour b in s_Behaviours.ToArray())
            {
                if (!b.m_Destroyed && b.m_OnEnabledCalled)
                {
                    MethodInfo m = Messages.Find(b.GetType(), "OnApplicationPause", 1);
                    if (m != null)
                    {
                        Messages.Call(b, m, new object[] { paused });
                    }
                }
            }
        }

        /// <summary>Scene change: every scene object not marked DontDestroyOnLoad is destroyed (with messages).</summary>
        internal static void UnloadScene()
        {
            foreach (GameObject g in SceneObjects())
            {
                if (g.transform.m_Parent == null && !g.m_DontDestroyOnLoad && !g.m_Destroyed)
                {
                    DestroyNow(g);
                }
            }
        }

        /// <summary>A fresh world: everything is dropped without messages.</summary>
        internal static void Reset()
        {
            foreach (GameObject g in s_Objects)
            {
                g.m_Destroyed = true;
                foreach (Component c in g.m_Components)
                {
                    c.m_Destroyed = true;
                }
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_StartQueue.Clear();
            s_PendingDestroy.Clear();
            s_TimedDestroy.Clear();
            s_ObjectsDirty = false;
            s_BehavioursDirty = false;
            suspend = 0;
            assetDepth = 0;
            frameCount = 0;
            inFrame = false;
            Coroutines.Reset();
            Invokes.Reset();
        }
    }
}

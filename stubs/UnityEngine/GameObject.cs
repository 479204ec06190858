// Stand-in for UnityEngine's GameObject: a named node holding a Transform and components, active or not.
// A GameObject made inside a Host.RegisterPrefab factory (or a Resources placeholder) is an asset: it is not
// in the scene and its scripts get no messages. UI objects get a RectTransform: AddComponent<RectTransform>(),
// new GameObject(name, typeof(RectTransform)), Host.NewUI, or any component marked
// [RequireComponent(typeof(RectTransform))] (e.g. Canvas) replaces the plain Transform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_IsAsset;
        internal bool m_DontDestroyOnLoad;
        internal int m_Order;
        private string m_Tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            Engine.RegisterGameObject(this);
            m_Transform = new Transform();
            AttachInternal(m_Transform);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal void AttachInternal(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
        }

        public Transform transform => m_Transform;

        /// <summary>Unity allows `go.gameObject`; it is the object itself.</summary>
        public GameObject gameObject => this;

        public string tag
        {
            get { return m_Tag; }
            set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        public bool activeSelf => m_ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf)
                {
                    return false;
                }
                Transform p = m_Transform?.m_Parent;
                return p == null || p.m_GameObject.activeInHierarchy;
            }
        }

        /// <summary>Runs Awake (first time) / OnEnable or OnDisable on this object's and its descendants' scripts.</summary>
        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed)
            {
                return;
            }
            m_ActiveSelf = value;
            Engine.RefreshHierarchy(this);
        }

        // --- Components ---

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            return Engine.AddComponent(this, componentType);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T t && !c.m_Destroyed)
                {
                    return t;
                }
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in m_Components)
            {
                if (c is T t && !c.m_Destroyed)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        /// <summary>Depth-first, this object first; inactive objects are skipped unless includeInactive.</summary>
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (GameObject g in Engine.Hierarchy(this))
            {
                if (!includeInactive && !g.activeInHierarchy)
                {
                    continue;
                }
                T c = g.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            foreach (GameObject g in Engine.Hierarchy(this))
            {
                if (!includeInactive && !g.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in g.m_Components)
                {
                    if (c is T t && !c.m_Destroyed)
                    {
                        list.Add(t);
                    }
                }
            }
            return list.ToArray();
        }

        // --- Messages ---

        /// <summary>Calls the named method on every MonoBehaviour of this object (Unity's SendMessage).</summary>
        public void SendMessage(string methodName) => Messages.Send(this, methodName, null, false);

        public void SendMessage(string methodName, object value) => Messages.Send(this, methodName, value, true);

        // --- Find ---

        /// <summary>
        /// An active scene object by name; "A/B" is a path (any depth for A), "/A/B" starts at a root object.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.FindGameObject(name);
        }
    }
}
